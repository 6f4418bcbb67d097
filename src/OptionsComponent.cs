/*
 * Runs a gamepad-driven options menu on a 2D scene object. On registration it shows the options
 * GUI page, binds the player-one gamepad, and draws each menu item's slider bar or on/off
 * indicator from the saved settings. Navigation commands move a wrapping selection index across
 * objects named by the menu group name plus an index. The selected item's bar is the one the right
 * stick resizes in ProcessTick, which turns the bar's fraction of its full width back into a
 * SaveData value. Holding Start toggles a code-entry mode, in which the menu buttons append tokens
 * to GameState.CodeString instead of acting on the menu.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Storage;
using GarageGames.Torque.Platform;

namespace StarterGame2D
{
    /// <summary>
    /// The attribute lets Torque X include this component in its XML schema, so the public
    /// MenuGroupName and NumOfMenuItems properties can be set from the owning object's data.
    /// </summary>
    [TorqueXmlSchemaType]
    public class OptionsComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Assigned in _OnRegister once the owner is known to be a T2DSceneObject; the rest of the
        /// class reads SceneObject, which casts Owner on every call instead.
        /// </summary>
        private T2DSceneObject _sceneObject;

        /// <summary>
        /// Yields null for an owner that is not a T2DSceneObject, but _OnRegister refuses such
        /// owners, so after registration this is non-null.
        /// </summary>
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public OptionsComponent()
        {

        }
        /// <summary>
        /// Becomes true in _OnRegister; until then the navigation methods ignore input when not in
        /// code mode.
        /// </summary>
        private bool _playerSet;
        /// <summary>
        /// Prefix for the menu item objects, which are found by name as prefix plus index, so a
        /// prefix P with three items means objects P0, P1 and P2.
        /// </summary>
        private string _menuGroupName;
        public string MenuGroupName { get { return _menuGroupName; } set { _menuGroupName = value; } }
        /// <summary>
        /// Count of menu items and the modulus for wrapping the selection; it must be above zero,
        /// since MoveDown and MoveRight take the index modulo this value.
        /// </summary>
        private int _numOfMenuItems;
        public int NumOfMenuItems { get { return _numOfMenuItems; } set { _numOfMenuItems = value; } }

        /// <summary>
        /// Index of the highlighted item; starts at 0, which matches the item that _OnRegister
        /// highlights first.
        /// </summary>
        private int _currentMenuSelection;

        /// <summary>
        /// GameTimer value at the tick when the current Start hold began.
        /// </summary>
        private float _codeStartSeconds;
        /// <summary>
        /// True while a Start hold is being timed; cleared on release and after each mode toggle.
        /// </summary>
        private bool _codeTimerStarted;

        private float _optionDescPositionOffset = 75f;

        /// <summary>
        /// Bar of the currently selected item, resized by the right stick; null when that item has
        /// no bar, and then the stick does nothing.
        /// </summary>
        private T2DSceneObject _optBar;
        /// <summary>
        /// Full bar width used to scale every bar. It is one shared value taken from whichever
        /// bar-bearing item _OnRegister processed last, so all bars are assumed to have the same
        /// full size.
        /// </summary>
        private float _optBarSizeX;
        private float _optBarSizeY;

        /// <summary>
        /// Last menu object looked up by Select; only used there.
        /// </summary>
        private T2DSceneObject _tmpOptMenuItem;
        /// <summary>
        /// Decides which SaveData field the right stick writes, through whichever opt flag is set
        /// on it.
        /// </summary>
        private MenuButtonComponent _selectedButton;

        /// <summary>
        /// Called each tick through the callback that _OnRegister adds. Move button 0 is Start and
        /// stick 1 is the right stick's X axis, as bound in _SetupInputMap. The method times Start
        /// holds to toggle code mode, lets Game check entered codes, then resizes the selected bar
        /// and writes the matching setting.
        /// </summary>
        public virtual void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
        {
            if (move != null)
            {
                if (move.Buttons.Count > 0)
                {
                    if (move.Buttons[0].Pushed == true)
                    {
                        // The first tick of a hold records its start time, so the comparison below
                        // measures how long Start has been held.
                        if (!_codeTimerStarted)
                        {
                            _codeTimerStarted = true;
                            _codeStartSeconds = Game.Instance.GameState.GameTimer;
                            Console.WriteLine("timer started");
                        }
                        // A hold longer than 4 seconds flips code mode; for example, pressed at
                        // 10.0 the toggle happens on the first tick past 14.0.
                        if (Game.Instance.GameState.GameTimer - _codeStartSeconds > 4.0f)
                        {
                            if (Game.Instance.GameState.CodeMode == false)
                            {
                                Game.Instance.GameState.CodeMode = true;
                            }
                            else
                            {
                                Game.Instance.GameState.CodeMode = false;
                                // Leaving code mode discards any partly entered code, so the next
                                // entry starts empty.
                                Game.Instance.GameState.CodeString = "";
                            }
                            // Restarting the timer means that if Start is still held, another 4
                            // seconds must pass before the mode flips back.
                            _codeTimerStarted = false;
                        }
                    }
                    else
                    {
                        // Releasing Start cancels the hold, so the 4 seconds must be continuous.
                        _codeTimerStarted = false;
                    }

                    // Runs on every tick that carries buttons, in either mode, so codes are
                    // checked as soon as CodeString changes.
                    Game.Instance.CheckCodes();

                    if (_optBar != null)
                    {
                        // The dead zone for the right stick is the AnalogSensitivity setting
                        // itself, so adjusting that setting changes the threshold for the very
                        // next tick.
                        if (Math.Abs(move.Sticks[1].X) > Game.Instance.SaveData.AnalogSensitivity)
                        {
                            // The limit is checked before the step is added, so the width can end
                            // up to 0.75 past full; for example, a full width of 20 and a width of
                            // 19.8 grow to 20.55.
                            if (move.Sticks[1].X > 0 && _optBar.Size.X < _optBarSizeX)
                            {
                                // The step is 0.75 per tick and does not use dt, so the fill speed
                                // follows the tick rate; height is reset to the stored full height
                                // each time.
                                _optBar.Size = new Vector2(_optBar.Size.X + 0.75f, _optBarSizeY);

                                if (_selectedButton != null)
                                {
                                    if (_selectedButton.optCameraMoveSpeed)
                                    {
                                        // Maps the bar's fraction back onto the option's range:
                                        // with full width 20, width 10, min 0.5 and max 2.5, the
                                        // speed is 0.5 × 2.0 + 0.5 = 1.5.
                                        Game.Instance.SaveData.CameraMoveSpeed = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        Console.WriteLine("Move Speed>>" + Game.Instance.SaveData.CameraMoveSpeed.ToString());
                                    }
                                    else if (_selectedButton.optCannonMoveSpeed)
                                    {
                                        Game.Instance.SaveData.CannonMoveSpeed = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                    }
                                    else if (_selectedButton.optMusicVolume)
                                    {
                                        Game.Instance.SaveData.MusicVolume = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        // Keeps the stored volume at no less than zero when the
                                        // computed value falls below it.
                                        if (Game.Instance.SaveData.MusicVolume < 0)
                                        {
                                            Game.Instance.SaveData.MusicVolume = 0;
                                        }
                                        // The new volume is applied to the music player at once,
                                        // so the change is heard while the stick is held.
                                        Game.Instance.Music.SetVolume(Game.Instance.SaveData.MusicVolume);
                                    }
                                    else if (_selectedButton.optSFXVolume)
                                    {
                                        Game.Instance.SaveData.SFXVolume = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        if (Game.Instance.SaveData.SFXVolume < 0)
                                        {
                                            Game.Instance.SaveData.SFXVolume = 0;
                                        }
                                        Game.Instance.SFX.SetVolume(Game.Instance.SaveData.SFXVolume);
                                    }
                                    else if (_selectedButton.optAnalogSensitivity)
                                    {
                                        // Writing this value also moves the dead zone used in the
                                        // check above on the next tick.
                                        Game.Instance.SaveData.AnalogSensitivity = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        if (Game.Instance.SaveData.AnalogSensitivity < 0)
                                        {
                                            Game.Instance.SaveData.AnalogSensitivity = 0;
                                        }
                                    }
                                }

                            }
                            else if (move.Sticks[1].X < 0 && _optBar.Size.X > 0)
                            {
                                _optBar.Size = new Vector2(_optBar.Size.X - 0.75f, _optBarSizeY);

                                if (_selectedButton != null)
                                {
                                    if (_selectedButton.optCameraMoveSpeed)
                                    {
                                        // Same mapping as the growing branch, using the reduced
                                        // width.
                                        Game.Instance.SaveData.CameraMoveSpeed = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        Console.WriteLine("Move Speed>>" + Game.Instance.SaveData.CameraMoveSpeed.ToString());
                                    }
                                    else if (_selectedButton.optCannonMoveSpeed)
                                    {
                                        Game.Instance.SaveData.CannonMoveSpeed = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                    }
                                    else if (_selectedButton.optMusicVolume)
                                    {
                                        Game.Instance.SaveData.MusicVolume = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        if (Game.Instance.SaveData.MusicVolume < 0)
                                        {
                                            Game.Instance.SaveData.MusicVolume = 0;
                                        }
                                        Game.Instance.Music.SetVolume(Game.Instance.SaveData.MusicVolume);
                                    }
                                    else if (_selectedButton.optSFXVolume)
                                    {
                                        Game.Instance.SaveData.SFXVolume = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        if (Game.Instance.SaveData.SFXVolume < 0)
                                        {
                                            Game.Instance.SaveData.SFXVolume = 0;
                                        }
                                        Game.Instance.SFX.SetVolume(Game.Instance.SaveData.SFXVolume);
                                    }
                                    else if (_selectedButton.optAnalogSensitivity)
                                    {
                                        Game.Instance.SaveData.AnalogSensitivity = (_optBar.Size.X / _optBarSizeX) * (_selectedButton.OptionMaxValue - _selectedButton.OptionMinValue) + _selectedButton.OptionMinValue;
                                        if (Game.Instance.SaveData.AnalogSensitivity < 0)
                                        {
                                            Game.Instance.SaveData.AnalogSensitivity = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty; only present because ITickObject requires it.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {

        }
        /// <summary>
        /// Copies the menu group name and item count to the clone.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // The cast throws InvalidCastException if the target is not an OptionsComponent; only
            // the menu name and count are copied, not the runtime selection or bar state.
            OptionsComponent options = (OptionsComponent)obj;
            options.MenuGroupName = MenuGroupName;
            options.NumOfMenuItems = NumOfMenuItems;
        }

        /// <summary>
        /// Sets up the menu when the component joins its owner. It shows the options page, binds
        /// input, marks item 0 as selected, and sizes each item's bar or indicator from SaveData.
        /// It then adds the tick callback that drives ProcessTick. Registration fails, and none of
        /// this happens, when the owner is not a T2DSceneObject.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner)) return false;

            if (!(owner is T2DSceneObject)) return false;
            _sceneObject = owner as T2DSceneObject;
            _playerSet = true;

            // Replaces the canvas content with the options page while this menu is active.
            GuiOption page = new GuiOption();
            GUICanvas.Instance.SetContentControl(page);

            // Binds the gamepad before the menu loop; the bound commands only act once _playerSet
            // is true, which was set just above.
            _SetupInputMap();
            //now set up the menu
            for (int i = 0; i < _numOfMenuItems; i++)
            {
                // Each item is looked up by prefix plus index and made visible; items without a
                // MenuButtonComponent are shown but otherwise left alone.
                T2DSceneObject currentButton = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i);
                currentButton.Visible = true;
                MenuButtonComponent btn = currentButton.Components.FindComponent<MenuButtonComponent>();
                if (btn != null)
                {
                    // Item 0 starts selected, in line with _currentMenuSelection starting at 0;
                    // its bar becomes the one the stick adjusts, and its description is published
                    // to GameState.
                    if (i == 0)
                    {
                        _selectedButton = btn;
                        btn.PlaySelectedAnimation();
                        _optBar = btn.optBar;
                        Game.Instance.GameState.OptionDescription = _selectedButton.OptionDescription;
                    }

                    if (btn.optCameraMoveSpeed == true)
                    {
                        if (btn.optBar != null)
                        {
                            // The authored bar size is captured as the full size before the bar is
                            // shrunk below, because the ticks and SetUpOptions scale every width
                            // against it.
                            _optBarSizeX = btn.optBar.Size.X;
                            _optBarSizeY = btn.optBar.Size.Y;
                            // Turns the saved value into a width: with min 0, max 1, a saved value
                            // of 0.6 and a full width of 20, the bar is set to 12.
                            float width = ((Game.Instance.SaveData.CameraMoveSpeed - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optCannonMoveSpeed == true)
                    {
                        if (btn.optBar != null)
                        {
                            _optBarSizeX = btn.optBar.Size.X;
                            _optBarSizeY = btn.optBar.Size.Y;
                            float width = ((Game.Instance.SaveData.CannonMoveSpeed - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optMusicVolume == true)
                    {
                        if (btn.optBar != null)
                        {
                            _optBarSizeX = btn.optBar.Size.X;
                            _optBarSizeY = btn.optBar.Size.Y;
                            float width = ((Game.Instance.SaveData.MusicVolume - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optSFXVolume == true)
                    {
                        if (btn.optBar != null)
                        {
                            _optBarSizeX = btn.optBar.Size.X;
                            _optBarSizeY = btn.optBar.Size.Y;
                            float width = ((Game.Instance.SaveData.SFXVolume - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optAnalogSensitivity == true)
                    {
                        if (btn.optBar != null)
                        {
                            _optBarSizeX = btn.optBar.Size.X;
                            _optBarSizeY = btn.optBar.Size.Y;
                            float width = ((Game.Instance.SaveData.AnalogSensitivity - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optAutoCamera == true)
                    {
                        // Boolean options show one of two indicator objects instead of a bar; the
                        // visible one reflects the saved auto-move setting.
                        if (Game.Instance.SaveData.CameraAutoMove == true)
                        {
                            btn.BoolOffObject.Visible = false;
                            btn.BoolOnObject.Visible = true;
                        }
                        else
                        {
                            btn.BoolOffObject.Visible = true;
                            btn.BoolOnObject.Visible = false;
                        }
                    }
                }
            }

            // Register a tick callback
            ProcessList.Instance.AddTickCallback(Owner, this);

            // Reached only after the tick callback is added, so a successful registration always
            // has ProcessTick running.
            return true;
        }

        /// <summary>
        /// In code mode it appends the token "select" to the code string; otherwise it saves and
        /// leaves the menu the same way BButton does.
        /// </summary>
        private void BackButton()
        {
            if (Game.Instance.GameState.CodeMode == true)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "select";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
            else
            {
                // Outside trial mode the player returns to the current world's level select; in
                // trial mode the fixed world number 500 is passed instead.
                if (Guide.IsTrialMode == false)
                {
                    // Settings are written to storage under "playerscore" before leaving, so
                    // changes made with the stick and Select persist.
                    StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");
                    Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
                }
                else
                {
                    StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");
                    Game.Instance.GotoLevelSelect(500);
                }
            }
        }
        /// <summary>
        /// Runs when B is pressed. In code mode it adds "b" to the code string; otherwise it saves
        /// SaveData and goes to level select, using world 500 in trial mode.
        /// </summary>
        private void BButton()
        {
            if (Game.Instance.GameState.CodeMode == true)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "b";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
            else
            {
                if (Guide.IsTrialMode == false)
                {
                    StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");
                    Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
                }
                else
                {
                    StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");
                    Game.Instance.GotoLevelSelect(500);
                }
            }
        }

        /// <summary>
        /// Redraws every item's bar and indicator from the current SaveData. It is used after
        /// YButton restores defaults, and it relies on _OnRegister having already stored the full
        /// bar size.
        /// </summary>
        private void SetUpOptions()
        {
            for (int i = 0; i < _numOfMenuItems; i++)
            {
                T2DSceneObject currentButton = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i);
                currentButton.Visible = true;
                MenuButtonComponent btn = currentButton.Components.FindComponent<MenuButtonComponent>();
                if (btn != null)
                {

                    if (btn.optCameraMoveSpeed == true)
                    {
                        if (btn.optBar != null)
                        {
                            // Uses the stored full width rather than the bar's present size, since
                            // the bars have already been resized; with min 0, max 2, a value of 1
                            // and a full width of 20, the width is 10.
                            float width = ((Game.Instance.SaveData.CameraMoveSpeed - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optCannonMoveSpeed == true)
                    {
                        if (btn.optBar != null)
                        {
                            float width = ((Game.Instance.SaveData.CannonMoveSpeed - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optMusicVolume == true)
                    {
                        if (btn.optBar != null)
                        {
                            float width = ((Game.Instance.SaveData.MusicVolume - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optSFXVolume == true)
                    {
                        if (btn.optBar != null)
                        {
                            float width = ((Game.Instance.SaveData.SFXVolume - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optAnalogSensitivity == true)
                    {
                        if (btn.optBar != null)
                        {
                            float width = ((Game.Instance.SaveData.AnalogSensitivity - btn.OptionMinValue) / (btn.OptionMaxValue - btn.OptionMinValue) * _optBarSizeX);
                            btn.optBar.Size = new Vector2(width, _optBarSizeY);
                        }
                    }
                    else if (btn.optAutoCamera == true)
                    {
                        // Indicator visibility is refreshed the same way as at registration.
                        if (Game.Instance.SaveData.CameraAutoMove == true)
                        {
                            btn.BoolOffObject.Visible = false;
                            btn.BoolOnObject.Visible = true;
                        }
                        else
                        {
                            btn.BoolOffObject.Visible = true;
                            btn.BoolOnObject.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the gamepad X button. Outside code mode it restores the adjustable settings to
        /// the defaults of a fresh SaveData, applies both volumes and redraws the menu; in code
        /// mode it adds "y" to the code string.
        /// </summary>
        private void YButton()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                // A new SaveData instance supplies the defaults; only these six settings are
                // copied, so its other fields in Game.SaveData keep their values.
                SaveData newsavedata = new SaveData();
                Game.Instance.SaveData.AnalogSensitivity = newsavedata.AnalogSensitivity;
                Game.Instance.SaveData.CameraMoveSpeed = newsavedata.CameraMoveSpeed;
                Game.Instance.SaveData.CannonMoveSpeed = newsavedata.CannonMoveSpeed;
                Game.Instance.SaveData.CameraAutoMove = newsavedata.CameraAutoMove;
                Game.Instance.SaveData.SFXVolume = newsavedata.SFXVolume;
                // The volumes are pushed to the audio players as soon as they are reset, so the
                // change is heard right away.
                Game.Instance.SFX.SetVolume(Game.Instance.SaveData.SFXVolume);
                Game.Instance.SaveData.MusicVolume = newsavedata.MusicVolume;
                Game.Instance.Music.SetVolume(Game.Instance.SaveData.MusicVolume);
                // Redraws the bars so they match the restored values; the restored values are not
                // saved until the menu is left with B.
                SetUpOptions();
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "y";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }

        /// <summary>
        /// Moves the highlight to the next item, wrapping from the last back to the first. In code
        /// mode it only adds "down" to the code string.
        /// </summary>
        private void MoveDown()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet)
                {

                    // Returns the item being left to its default animation before the index
                    // changes.
                    T2DSceneObject tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            btn.PlayDefaultAnimation();
                        }
                    }
                    // Wraps forward: with 4 items, index 3 becomes 0; with zero items the modulo
                    // throws DivideByZeroException.
                    _currentMenuSelection = (++_currentMenuSelection) % _numOfMenuItems;
                    tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            _selectedButton = btn;
                            // The stick now adjusts the new item's bar, or nothing if it has none,
                            // and GameState shows the new item's description.
                            _optBar = btn.optBar;
                            Game.Instance.GameState.OptionDescription = _selectedButton.OptionDescription;
                            btn.PlaySelectedAnimation();
                        }
                    }
                    // The click plays even when the lookup finds no object.
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "down";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }
        /// <summary>
        /// Moves the highlight to the previous item, wrapping from the first to the last. In code
        /// mode it only adds "up" to the code string.
        /// </summary>
        private void MoveUp()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet)
                {
                    T2DSceneObject tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            btn.PlayDefaultAnimation();
                        }
                    }
                    // Wraps backward: with 4 items, index 0 becomes 3; otherwise the index drops
                    // by one.
                    if (_currentMenuSelection > 0)
                        _currentMenuSelection = --_currentMenuSelection;
                    else
                        _currentMenuSelection = _numOfMenuItems - 1;

                    tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            _selectedButton = btn;
                            _optBar = btn.optBar;
                            Game.Instance.GameState.OptionDescription = _selectedButton.OptionDescription;
                            btn.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "up";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }
        /// <summary>
        /// Behaves exactly like MoveUp for the selection; only its code-mode token, "left",
        /// differs.
        /// </summary>
        private void MoveLeft()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet)
                {
                    T2DSceneObject tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            btn.PlayDefaultAnimation();
                        }
                    }
                    // Wraps backward the same way as MoveUp: with 4 items, index 0 becomes 3.
                    if (_currentMenuSelection > 0)
                        _currentMenuSelection = --_currentMenuSelection;
                    else
                        _currentMenuSelection = _numOfMenuItems - 1;

                    tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            _selectedButton = btn;
                            _optBar = btn.optBar;
                            Game.Instance.GameState.OptionDescription = _selectedButton.OptionDescription;
                            btn.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "left";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }
        /// <summary>
        /// Behaves exactly like MoveDown for the selection; only its code-mode token, "right",
        /// differs.
        /// </summary>
        private void MoveRight()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet)
                {
                    T2DSceneObject tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            btn.PlayDefaultAnimation();
                        }
                    }
                    // Wraps forward the same way as MoveDown: with 4 items, index 3 becomes 0.
                    _currentMenuSelection = (++_currentMenuSelection) % _numOfMenuItems;
                    tmpObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpObj != null)
                    {
                        MenuButtonComponent btn = tmpObj.Components.FindComponent<MenuButtonComponent>();
                        if (btn != null)
                        {
                            _selectedButton = btn;
                            _optBar = btn.optBar;
                            Game.Instance.GameState.OptionDescription = _selectedButton.OptionDescription;
                            btn.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "right";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }
        /// <summary>
        /// Acts on the A button. Outside code mode it flips the auto-camera setting when that item
        /// is selected; in code mode it adds "a" to the code string.
        /// </summary>
        private void Select()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                // The current item is fetched again by name, and _selectedButton is replaced with
                // what is found, instead of relying on the earlier selection.
                _tmpOptMenuItem = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                _selectedButton = _tmpOptMenuItem.Components.FindComponent<MenuButtonComponent>();

                // Only the auto-camera item reacts to A; items with bars ignore it, since the
                // stick adjusts them.
                if (_selectedButton.optAutoCamera == true)
                {
                    if (Game.Instance.SaveData.CameraAutoMove == true)
                    {
                        // The setting and its indicator flip together, so the display stays in
                        // step with SaveData; the change is only stored when the menu is left with
                        // B.
                        Game.Instance.SaveData.CameraAutoMove = false;
                        _selectedButton.BoolOffObject.Visible = true;
                        _selectedButton.BoolOnObject.Visible = false;
                    }
                    else
                    {
                        Game.Instance.SaveData.CameraAutoMove = true;
                        _selectedButton.BoolOffObject.Visible = false;
                        _selectedButton.BoolOnObject.Visible = true;
                    }
                }
            }
            else
            {
                if (Game.Instance.GameState.CodeMode == true)
                {
                    Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "a";
                    Console.WriteLine(Game.Instance.GameState.CodeString);
                }
            }
        }

        /// <summary>
        /// Clears the Start binding for the first four players. Each player's map is given a device
        /// number equal to its own index and null delegates.
        /// </summary>
        private void ClearStartButton()
        {
            InputMap player1map = PlayerManager.Instance.GetPlayer(0).InputMap;
            InputMap player2map = PlayerManager.Instance.GetPlayer(1).InputMap;
            InputMap player3map = PlayerManager.Instance.GetPlayer(2).InputMap;
            InputMap player4map = PlayerManager.Instance.GetPlayer(3).InputMap;

            player1map.BindCommand(0, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            player2map.BindCommand(1, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            player3map.BindCommand(2, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            player4map.BindCommand(3, (int)XGamePadDevice.GamePadObjects.Start, null, null);
        }

        /// <summary>
        /// Makes the owner the control object of the player-one controller and binds that gamepad's
        /// buttons and sticks to this menu. If no matching gamepad device is found, nothing is
        /// bound.
        /// </summary>
        private void _SetupInputMap()
        {
            // Setting the control object is what routes this player's Move into ProcessTick, where
            // the Start hold and right stick are read.
            PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).ControlObject = SceneObject;

            //set up the input mapping
            InputMap inputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            // Attempt to locate the GamePad
            int gamepadDevice = InputManager.Instance.FindDevice("gamepad"+Game.Instance.Player1ControllerIndex);
            // FindDevice yields a negative value when no device has that name; then no bindings
            // are made and the menu does not react to input.
            if (gamepadDevice >= 0)
            {
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, MoveLeft, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, MoveRight, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, MoveUp, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, MoveDown, null);

                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Left, MoveLeft, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Right, MoveRight, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Up, MoveUp, null);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Down, MoveDown, null);

                // A and B are bound in the second delegate slot of BindCommand, unlike the
                // directions and X, which use the first.
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.A, null, Select);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.B, null, BButton);
                // X runs YButton, which restores the default settings.
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.X, YButton, null);

                // Start feeds move button 0, which ProcessTick reads to time the 4-second
                // code-mode hold.
                inputMap.BindMove(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Start, MoveMapTypes.Button, 0);
                // The right stick's X axis feeds move stick 1, which ProcessTick compares against
                // AnalogSensitivity to resize the selected bar.
                inputMap.BindMove(gamepadDevice, (int)XGamePadDevice.GamePadObjects.RightThumbX, MoveMapTypes.StickAnalogHorizontal, 1);
                inputMap.BindCommand(gamepadDevice, (int)XGamePadDevice.GamePadObjects.X, YButton, null);

                // Back feeds move button 1.
                inputMap.BindMove(gamepadDevice, (int)XGamePadDevice.GamePadObjects.Back, MoveMapTypes.Button, 1);
            }
        }

        /// <summary>
        /// Only calls the base class.
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Only calls the base class.
        /// </summary>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
