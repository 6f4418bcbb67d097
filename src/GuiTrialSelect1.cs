#region Using Statements
// Common
using System.Collections.Generic;
// Torque Core
using GarageGames.Torque.Core;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Net;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using GarageGames.Torque.T2D;
using GarageGames.Torque.SceneGraph;

// T2D
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GFX;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.GUI;

// XNA Level
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

using BoxedForWindows;

#endregion

namespace StarterGame2D
{
    /// <summary>
    /// Full-screen level-select menu built on a background bitmap. Its constructor lays out one row
    /// of seven trial level slots, and it takes gamepad input through its own InputMap. The
    /// highlight for the current slot is a separate bitmap that OnRender blinks on and off.
    /// PopLevelSelect briefly enlarges that highlight whenever the selection changes.
    /// </summary>
    public class GuiTrialSelect1 : GUIBitmap, IGUIScreen
    {
        /// Text style for main parts.
        private GUITextStyle styleMain = new GUITextStyle();
        /// <summary>
        /// Offset added to a slot index to get its entry in SaveData.TutLevelInfo and its
        /// CurrentLevelID. With 0, slot 3 reads TutLevelInfo[3] for its stars and TutLevelInfo[2]
        /// for its unlock check.
        /// </summary>
        private int _startingLevel = 0;
        private GUIText _levelNumber;
        private GUIBitmap _lvlBut;
        private GUIBitmap _lvlLockSelect;
        private GUIBitmap _star;
        private GUIBitmap _backButton;
        private GUIBitmap _worldChosen;
        private GUIBitmap _worldSelected;
        private GUIBitmap _worldUnselect;
        private GUIBitmap[] _worldList = new GUIBitmap[1];
        private GUIBitmap[] _worldSelectList = new GUIBitmap[1];
        private _action[] _worldAction = new _action[1];
        /// <summary>
        /// Highlight overlay bitmap for each of the seven slots. Entries are only filled in by the
        /// constructor loop, and each is either the unlocked or the locked highlight for that slot.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[7];
        /// <summary>
        /// Parallel to _list: the callback Select runs for each slot. Unlocked slots get
        /// On_Option1_Select and locked ones On_Option2_Select.
        /// </summary>
        private _action[] _actionList = new _action[7];
        private int index;
        private GUIButton option3 = new GUIButton();
        private Microsoft.Xna.Framework.Vector2 buttonSize;
        private Microsoft.Xna.Framework.Vector2 tempButtonPosition;
        private Microsoft.Xna.Framework.Vector2 tempWorldBtnPosition;
        private Microsoft.Xna.Framework.Vector2 worldSelectSize;
        /// <summary>
        /// Index into _list and _actionList, kept in 0..6 by the wraparound in MoveLeft and
        /// MoveRight. OriginalSize and PopLevelSelect read it, so it must not change between
        /// restoring one slot and popping the next.
        /// </summary>
        private int _currentSelection;
        private int _currentWorldSelection = 0;
        /// <summary>
        /// When true, horizontal moves, blinking and selection act on the world lists instead of
        /// the level slots. No code in this class ever assigns it.
        /// </summary>
        private bool _worldSelection;
        
        private float _gameTime = Game.Instance.Engine.TorqueTime;
        private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1f; //plus 1 is added to make ticktime negative so there is a momentary delay before the flashing starts
        /// <summary>
        /// Time since the last blink toggle or move, recomputed on each OnRender. A toggle happens
        /// once it reaches _tickTime.
        /// </summary>
        private float _elapsedTime;
        /// <summary>
        /// Blink half-period in engine TorqueTime units. The highlight flips visibility each time
        /// this much time passes without input.
        /// </summary>
        private float _tickTime = 500;
        private float _timeMultiplier;
        private int ticks;

        /// <summary>
        /// Parameterless callback type stored per slot in _actionList and invoked by Select.
        /// </summary>
        public delegate void _action();

        public GuiTrialSelect1()
        {
            // Fixes the scene-name prefix and world number before anything reads them. WorldNumber
            // 1 gives _currentWorldSelection 0 below and lets slot 0 take the always-unlocked
            // branch.
            Game.Instance.GameState.WorldLevelText = "PFTrial1_";
            Game.Instance.GameState.WorldNumber = 1;
            base.Name = "GuiMainMenu";
            _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
            GUIBitmapStyle styleBitmap = new GUIBitmapStyle();
            base.Style = styleBitmap;
            base.Bitmap = "data\\images\\UI\\LevelSelectScreen1";
            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Microsoft.Xna.Framework.Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
            styleMain.PreserveAspectRatio = true;
            //-----------------------------
            //          World 1
            //-----------------------------
            Microsoft.Xna.Framework.Vector2 startPos = new Microsoft.Xna.Framework.Vector2(185f, 325f);
            // Both the layout size of each slot and the size OriginalSize restores after a pop.
            // Changing it moves the unpopped size as well as the pop centring offset.
            buttonSize = new Microsoft.Xna.Framework.Vector2(128f, 128f);
            // Horizontal step between slot columns. Slot n sits at x = 185 + 132·n, so slot 6 is
            // at 977.
            int desiredDistance = 132;
            int starDistance = 32;

            //-----------------------------
            //       BACK BUTTON
            //-----------------------------
            GUIBitmapStyle squareStyle = new GUIBitmapStyle();
            // One style shared by the back, Y, world and every slot and star bitmap.
            squareStyle.SizeToBitmap = true;
            squareStyle.PreserveAspectRatio = true;
            GUIBitmap backButton = new GUIBitmap();
            backButton.Style = squareStyle;
            backButton.Bitmap = "data\\images\\UI\\BBackIcon1";
            backButton.Size = new Microsoft.Xna.Framework.Vector2(128, 128);
            backButton.Position = new Microsoft.Xna.Framework.Vector2(165 + 9, 80 + 10);
            backButton.Visible = true;
            // Setting Folder to this attaches the child to this screen, which is how each bitmap
            // built here becomes part of the menu.
            backButton.Folder = this;

            GUIBitmap YButton = new GUIBitmap();
            YButton.Style = squareStyle;
            YButton.Bitmap = "data\\images\\UI\\YOptions1";
            YButton.Size = new Microsoft.Xna.Framework.Vector2(128, 128);
            YButton.Position = new Microsoft.Xna.Framework.Vector2(1024 - 60, 80 + 10);
            YButton.Visible = true;
            YButton.Folder = this;

            Microsoft.Xna.Framework.Vector2 startWorldPos = new Microsoft.Xna.Framework.Vector2(410, 65);
            Microsoft.Xna.Framework.Vector2 worldBtnSize = new Microsoft.Xna.Framework.Vector2(512, 256);

            // Runs once and draws a single world banner. The bitmap is not kept in _worldList.
            for (int i = 0; i < 1; i++)
            {
                GUIBitmap worldButton = new GUIBitmap();
                worldButton.Style = squareStyle;
                worldButton.Bitmap = "data\\images\\UI\\TrialWord1";
                worldButton.Size = worldBtnSize;
                worldButton.Position = startWorldPos;
                worldButton.Visible = true;
                worldButton.Folder = this;
            }

            // The outer loop runs once, giving one row. The inner loop builds the seven slots, and
            // index counts across both loops, so it runs 0..6 and matches the positions in _list
            // and _actionList.
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    // Slot 0 of world 1 is always unlocked, whatever the save data holds. The
                    // single & evaluates both bool operands, which is harmless here.
                    if (index == 0 & Game.Instance.GameState.WorldNumber == 1)
                    {
                        // Each unlocked slot is two stacked bitmaps at the same position: a plain
                        // background that stays visible, and a highlight overlay stored in _list
                        // whose visibility is toggled to show selection. Only slot 0 starts with
                        // its overlay shown.
                        GUIBitmap unlocked = new GUIBitmap();
                        unlocked.Style = squareStyle;
                        unlocked.Bitmap = "data\\images\\UI\\LevelUnlocked1";
                        unlocked.Size = buttonSize;
                        unlocked.Position = startPos;
                        unlocked.Visible = true;
                        unlocked.Folder = this;
                        _lvlBut = new GUIBitmap();
                        _lvlBut.Style = squareStyle;
                        _lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";
                        _lvlBut.Position = startPos;
                        _lvlBut.Size = buttonSize;
                        _lvlBut.Visible = (index == 0) ? true : false;
                        _lvlBut.Folder = this;
                        _list[index] = _lvlBut;
                        _actionList[index] = new _action(On_Option1_Select);
                        // Label drawn 15 units above the slot's position. index + 1 makes the
                        // captions read T-1 to T-7.
                        _levelNumber = new GUIText();
                        _levelNumber.Style = styleMain;
                        _levelNumber.Position = startPos - new Microsoft.Xna.Framework.Vector2(0f, 15f);
                        _levelNumber.Size = buttonSize;
                        _levelNumber.Visible = true;
                        _levelNumber.Folder = this;
                        _levelNumber.Text = "T-" + (index+1);

                    }
                    else if (Game.Instance.SaveData.TutLevelInfo.Count > (index - 1 + _startingLevel) ? Game.Instance.SaveData.TutLevelInfo[index - 1 + _startingLevel].Completed : false)
                    {
                        GUIBitmap unlocked = new GUIBitmap();
                        unlocked.Style = squareStyle;
                        unlocked.Bitmap = "data\\images\\UI\\LevelUnlocked1";
                        unlocked.Size = buttonSize;
                        unlocked.Position = startPos;
                        unlocked.Visible = true;
                        unlocked.Folder = this;
                        _lvlBut = new GUIBitmap();
                        _lvlBut.Style = squareStyle;
                        _lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";
                        _lvlBut.Position = startPos;
                        _lvlBut.Size = buttonSize;
                        _lvlBut.Visible = (index == 0) ? true : false;
                        _lvlBut.Folder = this;
                        _list[index] = _lvlBut;
                        _actionList[index] = new _action(On_Option1_Select);
                        _levelNumber = new GUIText();
                        _levelNumber.Style = styleMain;
                        _levelNumber.Position = startPos - new Microsoft.Xna.Framework.Vector2(0f, 15f);
                        _levelNumber.Size = buttonSize;
                        _levelNumber.Visible = true;
                        _levelNumber.Folder = this;
                        _levelNumber.Text = "T-" + (index + 1);
                    }
                    else
                    {
                        // A locked slot gets a lock background plus its own highlight overlay, so
                        // selection still blinks on it. Its action, On_Option2_Select, does
                        // nothing while _worldSelection is false.
                        GUIBitmap locked = new GUIBitmap();
                        locked.Style = squareStyle;
                        locked.Bitmap = "data\\images\\UI\\LockedLevel1";
                        locked.Size = buttonSize;
                        locked.Position = startPos;
                        locked.Visible = true;
                        locked.Folder = this;
                        _lvlLockSelect = new GUIBitmap();
                        _lvlLockSelect.Style = squareStyle;
                        _lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
                        _lvlLockSelect.Position = startPos;
                        _lvlLockSelect.Size = buttonSize;
                        _lvlLockSelect.Visible = (index == 0) ? true : false;
                        _lvlLockSelect.Folder = this;
                        _list[index] = _lvlLockSelect;
                        _actionList[index] = new _action(On_Option2_Select);

                    }
                    // Stars start 16 right and 70 down from the slot's corner and step 32 right
                    // each. A level with 3 stars places them at x offsets 16, 48 and 80.
                    Microsoft.Xna.Framework.Vector2 starPos = startPos + new Microsoft.Xna.Framework.Vector2(16f, 70f);
                    // Star count is read from the slot's own save entry, unlike the unlock check,
                    // which reads the previous one. A slot with no entry shows no stars.
                    if (Game.Instance.SaveData.TutLevelInfo.Count > index + _startingLevel)
                    {
                        for (int k = 0; k < Game.Instance.SaveData.TutLevelInfo[index + _startingLevel].Stars; k++)
                        {
                            _star = new GUIBitmap();
                            _star.Style = squareStyle;
                            _star.Bitmap = "data\\images\\UI\\Star1";
                            _star.Position = starPos;
                            _star.Size = new Vector2(32, 32);
                            _star.Visible = true;
                            _star.Folder = this;
                            starPos.X += starDistance;
                        }
                    }
                    index++;
                    startPos.X += desiredDistance;

                }
                // Resets x to the first column and moves down one row. Since there is only one
                // row, this only affects startPos after the loop.
                startPos.X = 185f;
                startPos.Y += desiredDistance;
            }
           
            // Pops slot 0 at once so the initial selection appears enlarged. It must run after
            // _list is filled, because it indexes _list[_currentSelection].
            PopLevelSelect();
            SetupInputMap();
            SetupInputMap2();
        }

        // Called when GUI is wakes up and becomes the main GUI.
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        /// <summary>
        /// Binds both the left thumbstick and the d-pad to the same move handlers on Player 1's
        /// gamepad. A runs the current slot's action, X goes back, Y opens options, and B is bound
        /// with no handler.
        /// </summary>
        private void SetupInputMap()
        {
            int guiDevice = GarageGames.Torque.Sim.InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, new InputMap.MakeDelegate(this.MoveUp), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, new InputMap.MakeDelegate(this.MoveDown), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, new InputMap.MakeDelegate(this.MoveLeft), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, new InputMap.MakeDelegate(this.MoveRight), null);

            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Up, new InputMap.MakeDelegate(this.MoveUp), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Down, new InputMap.MakeDelegate(this.MoveDown), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Left, new InputMap.MakeDelegate(this.MoveLeft), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Right, new InputMap.MakeDelegate(this.MoveRight), null);

            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.A, new InputMap.MakeDelegate(this.Select), null);
            // Bound with a null make-delegate, so B gets no handler on this screen.
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.B, null, null);

            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.X, new InputMap.MakeDelegate(this.GoBack), null);
            base.InputMap.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Y, new InputMap.MakeDelegate(this.OnYButton), null);
        }
        private void SetupInputMap2()
        {
            // Looks up the same device as SetupInputMap so the bindings below replace the player's
            // entries for these buttons.
            int guiDevice = GarageGames.Torque.Sim.InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            //---------------
            // Player controlls
            //--------------
            Player playerObject =
                    PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex);
            // Edits the player object's own InputMap, not this screen's, giving those buttons null
            // handlers while the menu is built.
            InputMap playerControls = playerObject.InputMap;

            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.A, null, null);


            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);

            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Down, null, null);


            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.Back, null, null);
            playerControls.BindCommand(guiDevice, (int)XGamePadDevice.GamePadObjects.X, null, null);
        }

        private void GoBack() 
        {
            // Handles X. Hands control to a Game method and does no cleanup of its own here.
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }
        private void OnYButton()
        {
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            // Plays the confirmation sound first, then loads the options scene by name.
            Game.Instance.LoadLevel("PFOptionsScreen1");
        }
        /// <summary>
        /// Overload with the ScheduledEventDelegate signature so the game-time schedule can call it
        /// 241 units after a pop. It undoes PopLevelSelect by restoring the default size and the
        /// position saved in tempButtonPosition.
        /// </summary>
        public void OriginalSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }
        /// <summary>
        /// Direct-call form used by MoveLeft and MoveRight to restore the current slot at once. It
        /// must run before _currentSelection changes, or the wrong slot would be restored.
        /// </summary>
        public void OriginalSize()
        {
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }
        /// <summary>
        /// World-list counterpart of OriginalSize, with worldSelectSize and tempWorldBtnPosition in
        /// place of buttonSize and tempButtonPosition.
        /// </summary>
        public void OriginalWorldSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }
        public void OriginalWorldSize()
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }
        /// <summary>
        /// Schedules the restore first and stores its ID in GameState, so a move can cancel it. It
        /// then scales the highlight by 1.12, saves the old position and shifts it up-left by half
        /// the growth so it stays centred. For 128×128 the new size is 143.36 and the shift is
        /// (143.36 − 128) / 2 = 7.68 on each axis.
        /// </summary>
        public void PopLevelSelect()
        {
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, new ScheduledEventDelegate(this.OriginalSize));
            // Scales from the current size, so this expects the slot to be at buttonSize already.
            // The callers restore it first.
            _list[_currentSelection].Size = new Microsoft.Xna.Framework.Vector2((_list[_currentSelection].Size.X) * 1.12f, (_list[_currentSelection].Size.Y) * 1.12f);
            tempButtonPosition = _list[_currentSelection].Position;
            _list[_currentSelection].Position = new Microsoft.Xna.Framework.Vector2(_list[_currentSelection].Position.X - (_list[_currentSelection].Size.X - buttonSize.X) / 2, _list[_currentSelection].Position.Y - (_list[_currentSelection].Size.Y - buttonSize.Y) / 2);
        }

        /// <summary>
        /// Only restarts the blink timer. The row has no vertical neighbour, so the selection does
        /// not change.
        /// </summary>
        private void MoveDown()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
        }

        private void MoveUp()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // This check only ends the method early. Nothing after it changes the selection.
            if (_currentSelection - 6 <= 0 && _worldSelection == false)
            {
                return;
            }
        }

        private void MoveRight()
        {
            // Each move restarts the blink timer, so the newly shown highlight stays visible for a
            // full _tickTime before its first toggle.
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection == true)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                _currentWorldSelection = (_currentWorldSelection + 1) % 3 == 0 ? _currentWorldSelection - 2 : _currentWorldSelection + 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }

            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                // The order matters. Hide the old highlight, cancel its pending restore, restore
                // its size and position, and only then move the index and pop the new slot.
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                // Wraps right within the seven-slot row. From 6, (6 + 1) % 7 == 0 gives 6 − 6 = 0;
                // from 2 it gives 3.
                _currentSelection = (_currentSelection + 1) % 7 == 0 ? _currentSelection - 6 : _currentSelection + 1;
                // The new slot's highlight is made visible at once instead of waiting for the
                // blink cycle.
                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }

        }

        private void MoveLeft()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection == true)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // Wraps within a group of three world entries. 0 goes to 2, and 1 goes to 0.
                _currentWorldSelection = _currentWorldSelection % 3 == 0 ? _currentWorldSelection + 2 : _currentWorldSelection - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }

            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                // Wraps left within the row. From 0 it goes to 0 + 6 = 6; from 4 it goes to 3.
                _currentSelection = _currentSelection % 7 == 0 ? _currentSelection + 6 : _currentSelection - 1;
                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }
        }
        /// <summary>
        /// Drives the blink from the frame loop instead of a scheduled event. Once _tickTime has
        /// passed since the last move or toggle, it flips the current highlight's Visible and
        /// restarts the timer. It then draws normally through the base class.
        /// </summary>
        public override void OnRender(Microsoft.Xna.Framework.Vector2 offset, RectangleF updateRect)
        {
            _gameTime = Game.Instance.Engine.TorqueTime;
            // Negative right after construction, because _lastCallTime starts ahead of the current
            // time. The check below needs a positive value, so no toggle happens early.
            _elapsedTime = _gameTime - _lastCallTime;
            if (_elapsedTime >= _tickTime && _elapsedTime > 0)
            {
                if (_worldSelection == true)
                {
                    _worldSelectList[_currentWorldSelection].Visible = !_worldSelectList[_currentWorldSelection].Visible;
                }
                else
                {
                    // Toggling only the overlay leaves the slot's background visible, so the slot
                    // blinks between its highlighted and plain looks.
                    _list[_currentSelection].Visible = !_list[_currentSelection].Visible;
                }
                // Measures the next interval from this toggle. If the frame ran late, the
                // overshoot is dropped, not carried into the next interval.
                _lastCallTime = Game.Instance.Engine.TorqueTime;
            }
            base.OnRender(offset, updateRect);
        }
        /// <summary>
        /// Runs the action stored for the current slot. The index is always 0..6, so every lookup
        /// hits an entry the constructor filled.
        /// </summary>
        private void Select()
        {
            // Invokes whichever callback the constructor stored for this slot.
            _actionList[_currentSelection]();
        }
        private void On_Option1_Select()
        {
            if (_worldSelection == false)
            {
                // Slot 0 plays the story scene first. It records the level ID, number and scene
                // name, then clears input and loads the story, leaving CurrentLevel set so the
                // level itself can be loaded after it.
                if (_currentSelection == 0)
                {       
                    Game.Instance.ClearInputMap();
                    Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
                    Game.Instance.GameState.CurrentLevelNum = _currentSelection;
                    // Builds the scene name from the world prefix and a one-based number. Slot 0
                    // gives PFTrial1_1.txscene.
                    string currentLevel = Game.Instance.GameState.WorldLevelText + ((_currentSelection + 1).ToString())+".txscene";
                    Game.Instance.GameState.CurrentLevel = currentLevel;
                    Game.Instance.LoadStory("PFStory1.txscene");
                }
                else
                {
                    // For other slots this swaps in the play GUI and resets game state. It also
                    // points the parallax at the scene object named "Camera", then records level
                    // info and loads the scene file last.
                    GuiPlay gui = new GuiPlay();
                    Game.Instance.SoundGroup.PlaySound("Query");
                    GUICanvas.Instance.SetContentControl(gui);
                    Game.Instance.GameState.InMenu = false;
                    Game.Instance.GameState.LevelComplete = false;
                    Game.Instance.GameState.ResetGame();
                    T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
                    ParallaxManager.Instance.ParallaxTarget = camera;
                    
                    // The level ID includes _startingLevel, but CurrentLevelNum is the raw slot
                    // index.
                    Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
                    Game.Instance.GameState.CurrentLevelNum = _currentSelection;
                    string currentLevel = Game.Instance.GameState.WorldLevelText + ((_currentSelection + 1).ToString()) + ".txscene";
                    Game.Instance.GameState.CurrentLevel = currentLevel;
                    // Slots here run only 0..6, so this test always passes and NextLevel always
                    // names the following scene. For slot 3, CurrentLevel is PFTrial1_4.txscene
                    // and NextLevel is PFTrial1_5.txscene.
                    if (_currentSelection + 2 <= 21)   //21 = number_of_levels + 1
                    {
                        Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + ((_currentSelection + 2).ToString()) + ".txscene";
                    }
                    // The scene is loaded from the data\levels folder, using the name stored in
                    // CurrentLevel.
                    Game.Instance.SceneLoader.Load("data\\levels\\" + currentLevel);
                }
            }
            else
            {
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }
        }

        /// <summary>
        /// Action for locked slots. It does nothing unless _worldSelection is true, so pressing A
        /// on a locked level has no effect.
        /// </summary>
        private void On_Option2_Select()
        {
            if (_worldSelection == true)
            {
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }
        }

        /// <summary>
        /// Plays the "fail" sound, then replaces the screen's content with the credits screen.
        /// </summary>
        private void On_Option3_Select()
        {
            Game.Instance.SoundGroup.PlaySound("fail");
            GuiCreditsScreen gui = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(gui);
        }

        /// <summary>
        /// Replaces the screen's content with the instructions screen after a click sound.
        /// </summary>
        private void On_Option4_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions gui = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(gui);
        }

        /// <summary>
        /// Replaces the screen's content with the buy screen after a click sound.
        /// </summary>
        private void On_Option5_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen gui = new GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(gui);
        }

        /// <summary>
        /// Branches on the XNA Guide trial flag. In trial mode it opens the buy screen; otherwise
        /// it exits the engine.
        /// </summary>
        private void On_Option6_Select()
        {
            if (Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiBuyScreen gui = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(gui);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();
            }
        }
    }
}
