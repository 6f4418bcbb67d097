/*
 * Runs a controller-driven menu screen attached to a 2D scene object. On registration it installs
 * a GUI content control. On a start menu it hides the menu items and binds Start on all four pads,
 * so that whichever pad presses Start becomes player 1; when NotStartMenu is set, it binds
 * navigation for the current player 1 controller straight away. Claiming the menu loads or creates
 * the save data and the player profile, rebinds that controller for navigation, and reveals the
 * items. Navigation moves a wrapping index over scene objects named MenuGroupName plus an index.
 * Holding the first move button toggles a code mode in which every handler appends a token to
 * GameState.CodeString instead of acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GUI;

namespace StarterGame2D
{
    /// <summary>
    /// A Torque component that must be owned by a T2DSceneObject. It ticks through ProcessList and
    /// receives its input through the InputMap callbacks bound below.
    /// </summary>
    [TorqueXmlSchemaType]
    public class MenuComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Yields null when the owner is missing or is not a T2DSceneObject. _SetupInputMap hands
        /// this value to PlayerManager as the control object.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        #region Variables
        private T2DSceneObject _sceneObject;
        /// <summary>
        /// Gates navigation in the Move handlers. It stays false until a pad claims the menu with
        /// Start, or is set true at once in _OnRegister when NotStartMenu is true.
        /// </summary>
        private bool _playerSet = false;


        //'manual' animation variables
        private string _menuGroupName; //main group that this menu is derived from
        /// <summary>
        /// Must be positive before any navigation: MoveDown and MoveRight take the index modulo
        /// this count, and zero would throw DivideByZeroException.
        /// </summary>
        private int _numOfMenuItems; //how many menu objects are there in the group
        /// <summary>
        /// Stays in the range 0 to NumOfMenuItems - 1 and starts at 0, matching the item that
        /// _OnStartButton gives the selected animation.
        /// </summary>
        private int _currentMenuSelection; //current selection
        /// <summary>
        /// Prefix for the menu item objects, which are looked up by name as prefix plus index; for
        /// example, "opt" with three items resolves "opt0", "opt1" and "opt2".
        /// </summary>
        public string MenuGroupName
        {
            get { return _menuGroupName; }
            set { _menuGroupName = value; }
        }

        public int NumOfMenuItems
        {
            get { return _numOfMenuItems; }
            set { _numOfMenuItems = value; }
        }

        //code variables
        private float _codeStartSeconds;
        /// <summary>
        /// True from the first tick on which button 0 is pushed until it is released or a code-mode
        /// toggle fires. While it is true, _codeStartSeconds holds the press start time.
        /// </summary>
        private bool _codeTimerStarted = false;

        /// <summary>
        /// When true, _OnRegister skips the wait for Start and binds navigation to the current
        /// Player1ControllerIndex at once.
        /// </summary>
        public bool NotStartMenu
        {
            get { return _notStartMenu; }
            set { _notStartMenu = value; }
        }
        private bool _notStartMenu = false;

        /// <summary>
        /// Chooses which GUI control _OnRegister installs: GuiUpgrade when true, GuiOption
        /// otherwise.
        /// </summary>
        public bool UpgradeMenu
        {
            get { return _upgradeMenu; }
            set { _upgradeMenu = value; }
        }
        private bool _upgradeMenu = false;


        #endregion

        /// <summary>
        /// Implements the long-press toggle for code mode. Only move button 0 is examined, and
        /// _SetupInputMap binds it to the pad's Start button. After the button check,
        /// Game.CheckCodes runs on every tick whose move carries any buttons, whether or not button
        /// 0 is pushed.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            if (move != null)
            {
                if (move.Buttons.Count > 0)
                {
                    if (move.Buttons[0].Pushed)
                    {
                        // Captures the start time only on the first pushed tick, so a continuous
                        // hold is measured from when the press began.
                        if (_codeTimerStarted == false)
                        {
                            _codeTimerStarted = true;
                            _codeStartSeconds = Game.Instance.GameState.GameTimer;
                            Console.WriteLine("timer started");
                        }

                        // For example, a press starting at GameTimer 10.0 and still held at 14.1
                        // gives 4.1 > 4.0, so code mode flips on that tick.
                        if (Game.Instance.GameState.GameTimer - _codeStartSeconds > 4.0f)
                        {
                            if (Game.Instance.GameState.CodeMode == false)
                                Game.Instance.GameState.CodeMode = true;
                            else
                            {
                                Game.Instance.GameState.CodeMode = false;
                                // Leaving code mode discards any partially entered sequence, so
                                // the next session starts from an empty string.
                                Game.Instance.GameState.CodeString = "";
                            }

                            // Resetting here means that continuing to hold restarts the timer on
                            // the next tick, so each further 4.0 of hold toggles the mode again.
                            _codeTimerStarted = false;
                        }
                    }
                    else
                    {
                        // Releasing before the threshold cancels the hold, and the next press
                        // starts timing from zero.
                        _codeTimerStarted = false;
                    }


                    // Runs after any toggle on the same tick, so it sees the updated CodeMode and
                    // CodeString.
                    Game.Instance.CheckCodes();
                }
            }


        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Copies only the four editor-configurable settings to the clone. Selection, timer and
        /// _playerSet state are not copied, so the clone keeps its own initial values.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            MenuComponent menu = (MenuComponent)obj;
            menu.MenuGroupName = MenuGroupName;
            menu.NumOfMenuItems = NumOfMenuItems;
            menu.NotStartMenu = NotStartMenu;
            menu.UpgradeMenu = UpgradeMenu;
        }

        /// <summary>
        /// Order matters here. The GUI is installed first, then the input bindings are set, and the
        /// tick callback is added only after both early-return checks have passed.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // let the base class run its registration, which will validate the
            // owner.
            if (!base._OnRegister(owner))
                return (false);

            // set our owner as the 2d scene object we expect.
            if (!(owner is T2DSceneObject))
                return false;
            _sceneObject = owner as T2DSceneObject;
            _playerSet = false;

            // Sets the canvas content on every registration and replaces whatever control was
            // showing before.
            if (_upgradeMenu)
            {
                GuiUpgrade gc = new GuiUpgrade();

                GarageGames.Torque.GUI.GUICanvas.Instance.SetContentControl(gc);
            }
            else
            {
                GuiOption go = new GuiOption();

                GarageGames.Torque.GUI.GUICanvas.Instance.SetContentControl(go);
            }

            // Every name from prefix plus 0 to NumOfMenuItems - 1 must resolve to an object,
            // because the loop sets Visible on each lookup result without a null check.
            if (_notStartMenu == false)
            {
                //we need to make sure that all menu options are invisible in the beginning
                _SetupInputMapI();
                for (int i = 0; i < _numOfMenuItems; i++)
                {
                    T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i.ToString());
                    tmpSceneObject.Visible = false;//don't show info initially
                }

            }
            else
            {
                // Skips the Start-claim step, so navigation and Select work immediately with the
                // controller already stored in Player1ControllerIndex.
                _playerSet = true;
                _SetupInputMap();
            }

            // add our callbacks

            ProcessList.Instance.
                AddTickCallback(Owner, this);

            return (true);
        }

        //all buttons check to see if codeMode is active.  If so, add the button to a queue.  If not, proceed as normal

        private void BackButton() //back button
        {
            // Outside code mode the Back button does nothing on this menu; in code mode it adds
            // the token "select".
            if (Game.Instance.GameState.CodeMode == true)
            {
                Game.Instance.GameState.CodeString += "select";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Acts only in code mode, where it adds the token "b". Escape on the keyboard is bound to
        /// this handler as well.
        /// </summary>
        private void BButton() //b button
        {
            if (Game.Instance.GameState.CodeMode == true)
            {
                Game.Instance.GameState.CodeString += "b";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Restores the default animation on the current item, advances the index with wraparound,
        /// and plays the selected animation on the new item. With 3 items and the selection at 2,
        /// (2+1) % 3 = 0. A missing object or button component is skipped silently, but the index
        /// still moves.
        /// </summary>
        private void MoveDown()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet == true)
                {
                    //turn off selected animation
                    T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection++;
                    _currentMenuSelection = _currentMenuSelection % _numOfMenuItems;

                    tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlaySelectedAnimation();
                        }
                    }

                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString += "down";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }


        }

        /// <summary>
        /// The same animation swap as MoveDown but stepping backward. At index 0 it wraps to
        /// NumOfMenuItems - 1; with 4 items, 0 becomes 3. Both directions play "menuclick" only
        /// when a controller has claimed the menu.
        /// </summary>
        private void MoveUp()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet == true)
                {
                    //turn off selected animation
                    T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlayDefaultAnimation();
                        }
                    }

                    if (_currentMenuSelection == 0)
                        _currentMenuSelection = _numOfMenuItems - 1;
                    else
                        _currentMenuSelection--;

                    tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlaySelectedAnimation();
                        }
                    }

                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString += "up";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }

        }

        /// <summary>
        /// Behaves identically to MoveUp outside code mode; only the code token differs ("left"
        /// instead of "up").
        /// </summary>
        private void MoveLeft()
        {

            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet == true)
                {
                    //turn off selected animation
                    T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlayDefaultAnimation();
                        }
                    }

                    if (_currentMenuSelection == 0)
                        _currentMenuSelection = _numOfMenuItems - 1;
                    else
                        _currentMenuSelection--;

                    tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);
                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlaySelectedAnimation();
                        }
                    }

                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString += "left";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }

        }

        /// <summary>
        /// Acts only in code mode, appending "y". It is bound to the pad Y button and to the
        /// keyboard Y key.
        /// </summary>
        public void YButton()
        {
            if (Game.Instance.GameState.CodeMode == true)
            {
                Game.Instance.GameState.CodeString += "y";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Behaves identically to MoveDown outside code mode, wrapping forward; in code mode it
        /// appends "right".
        /// </summary>
        private void MoveRight()
        {
            if (Game.Instance.GameState.CodeMode == false)
            {
                if (_playerSet == true)
                {
                    //turn off selected animation
                    T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection++;
                    _currentMenuSelection = _currentMenuSelection % _numOfMenuItems;

                    tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + _currentMenuSelection);

                    if (tmpSceneObject != null)
                    {
                        MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                        if (tmpButtonComp != null)
                        {
                            tmpButtonComp.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString += "right";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Not gated by _playerSet, unlike the Move handlers. Index 0 opens level select with
        /// argument 1, index 1 exits the engine, and any other index only plays the "Information"
        /// sound.
        /// </summary>
        private void Select()
        {

            if (Game.Instance.GameState.CodeMode == false)
            {
                Game.Instance.SoundGroup.PlaySound("Information");
                if (_currentMenuSelection == 0)
                {
                    Game.Instance.GotoLevelSelect(1);
                }
                else if (_currentMenuSelection == 1)
                {
                    Game.Instance.SoundGroup.PlaySound("menuclick");

                    GarageGames.Torque.XNA.TorqueEngineComponent.Instance.Exit();
                }
            }
            else
            {
                Game.Instance.GameState.CodeString += "a";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Called once a pad claims the menu, after SelectN has stored Player1ControllerIndex. It
        /// resolves a profile in this order: the signed-in gamer's tag, then "Generic Player", then
        /// a new profile. It saves every time, then applies the stored volumes and switches to
        /// navigation input.
        /// </summary>
        private void _OnStartButton()
        {
            // SaveFileLoaded only becomes true when a read returns data, so an empty read is
            // retried on the next Start press.
            if (Game.Instance.GameState.SaveFileLoaded == false)//load the file
            {
                Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
            }

            // A missing file yields a fresh SaveData that is written out below, so later code can
            // assume SaveData is non-null.
            if (Game.Instance.SaveData == null)
            {
                Game.Instance.SaveData = new SaveData();
            }
            else
            {
                Game.Instance.GameState.SaveFileLoaded = true;
            }

            PlayerInfo tmpPlayerInfo = null;

            int profileIndex = 0;

            // Any exception during the gamertag lookup, such as no gamer being signed in at that
            // index, falls through to the "Generic Player" search.
            try
            {
                tmpPlayerInfo = Game.Instance.SaveData.Players.FirstOrDefault(_tmpPlayer => _tmpPlayer.GamerTag == Gamer.SignedInGamers[Game.Instance.GameState.PlayerIndex].Gamertag);

                // IndexOf returns -1 when no match is found, but tmpPlayerInfo is then null and
                // both values are replaced below before use.
                profileIndex = Game.Instance.SaveData.Players.IndexOf(tmpPlayerInfo);
            }
            catch
            {
                tmpPlayerInfo = null;
                profileIndex = 0;
            }

            if (tmpPlayerInfo == null)
            {
                tmpPlayerInfo = Game.Instance.SaveData.Players.FirstOrDefault(_tmpPlayer => _tmpPlayer.GamerTag == "Generic Player");
                profileIndex = Game.Instance.SaveData.Players.IndexOf(tmpPlayerInfo);
            }

            if (tmpPlayerInfo != null)
            {
                // CurrentPlayer is stored as an index into SaveData.Players rather than as a
                // reference to the profile.
                Game.Instance.GameState.CurrentPlayer = profileIndex;
            }
            else
            {
                // A new profile takes the signed-in gamertag when one can be read and falls back
                // to "Generic Player" otherwise, so a later search by either tag finds it.
                tmpPlayerInfo = new PlayerInfo();

                try
                {
                    tmpPlayerInfo.GamerTag = Gamer.SignedInGamers[Game.Instance.GameState.PlayerIndex].Gamertag;
                }

                catch
                {
                    tmpPlayerInfo.GamerTag = "Generic Player";
                }

                Game.Instance.SaveData.Players.Add(tmpPlayerInfo);
                // The new profile is the last element, so with 2 existing players it gets index 2.
                Game.Instance.GameState.CurrentPlayer = Game.Instance.SaveData.Players.Count - 1;

            }


            // Writes even when nothing changed, which persists a newly created file or profile
            // immediately.
            StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");

            Console.WriteLine(Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].GamerTag + ":" + Game.Instance.GameState.CurrentPlayer);

            Game.Instance.SFX.SetVolume(Game.Instance.SaveData.SFXVolume);
            Game.Instance.Music.SetVolume(Game.Instance.SaveData.MusicVolume);



            // Binds navigation first, then sets _playerSet so the Move handlers start responding.
            _SetupInputMap();
            _playerSet = true;

            // Removes the object named "start" once a controller has claimed the menu, if such an
            // object exists.
            T2DSceneObject start = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("start");
            if (start != null)
            {
                start.MarkForDelete = true;
            }

            //make all objects visible in the group
            for (int i = 0; i < _numOfMenuItems; i++)
            {
                T2DSceneObject tmpSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i.ToString());
                tmpSceneObject.Visible = true;

                MenuButtonComponent tmpButtonComp = tmpSceneObject.Components.FindComponent<MenuButtonComponent>();
                // Only item 0 receives the selected animation here. Any other item that was left
                // selected keeps its animation, because the selection index is not reset.
                if (i == 0 && tmpButtonComp != null) tmpButtonComp.PlaySelectedAnimation();

            }

            Game.Instance.SoundGroup.PlaySound("Information");
        }

        /// <summary>
        /// Unbinds Start on all four pads, and Space/Enter on the keyboard, so a second controller
        /// cannot claim the menu after one already has.
        /// </summary>
        private void ClearStartButton()
        {
            // Player 0's map is the only one that carries the keyboard bindings, matching
            // _SetupInputMapI.
            InputMap tmpInputMap = PlayerManager.Instance.GetPlayer(0).InputMap;
            InputMap tmpInputMap2 = PlayerManager.Instance.GetPlayer(1).InputMap;
            InputMap tmpInputMap3 = PlayerManager.Instance.GetPlayer(2).InputMap;
            InputMap tmpInputMap4 = PlayerManager.Instance.GetPlayer(3).InputMap;

            // Passing null for both callbacks removes the SelectN handlers. This runs before
            // _SetupInputMap rebinds Space and Enter to Select.
            tmpInputMap.BindCommand(0, (int)Buttons.Start, null, null);
            tmpInputMap2.BindCommand(1, (int)Buttons.Start, null, null);
            tmpInputMap3.BindCommand(2, (int)Buttons.Start, null, null);
            tmpInputMap4.BindCommand(3, (int)Buttons.Start, null, null);
            if (InputManager.Instance.FindDevice("keyboard") >= 0)
            {
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Space, null, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Enter, null, null);
            }
        }

        private void Select0()
        {
            // The order is required. The Start bindings are cleared first so that no other pad can
            // re-enter, and the controller index is set before _OnStartButton, whose
            // _SetupInputMap reads it. Select1 to Select3 differ only in the index.
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 0;//own this controller
            // Snapshots the claiming pad's current state into Game along with its PlayerIndex.
            Game.Instance.CurrentGamePadState = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)0);
            Game.Instance.CurrentPlayerIndex = (Microsoft.Xna.Framework.PlayerIndex)0;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        private void Select1()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 1;//own this controller
            Game.Instance.CurrentGamePadState = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)1);
            Game.Instance.CurrentPlayerIndex = (Microsoft.Xna.Framework.PlayerIndex)1;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        private void Select2()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 2;//own this controller
            Game.Instance.CurrentGamePadState = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)2);
            Game.Instance.CurrentPlayerIndex = (Microsoft.Xna.Framework.PlayerIndex)2;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        private void Select3()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 3;//own this controller
            Game.Instance.CurrentGamePadState = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)3);
            Game.Instance.CurrentPlayerIndex = (Microsoft.Xna.Framework.PlayerIndex)3;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        /// <summary>
        /// Clears all four players' maps so that no earlier bindings remain, then binds Start on
        /// pad i to SelectI. Space and Enter on the keyboard route to Select0, so a keyboard press
        /// claims controller 0.
        /// </summary>
        private void _SetupInputMapI()
        {

            InputMap tmpInputMap = PlayerManager.Instance.GetPlayer(0).InputMap;
            InputMap tmpInputMap2 = PlayerManager.Instance.GetPlayer(1).InputMap;
            InputMap tmpInputMap3 = PlayerManager.Instance.GetPlayer(2).InputMap;
            InputMap tmpInputMap4 = PlayerManager.Instance.GetPlayer(3).InputMap;

            tmpInputMap.ClearControls();
            tmpInputMap2.ClearControls();
            tmpInputMap3.ClearControls();
            tmpInputMap4.ClearControls();

            tmpInputMap.BindCommand(0, (int)Buttons.Start, null, Select0);
            tmpInputMap2.BindCommand(1, (int)Buttons.Start, null, Select1);
            tmpInputMap3.BindCommand(2, (int)Buttons.Start, null, Select2);
            tmpInputMap4.BindCommand(3, (int)Buttons.Start, null, Select3);

            tmpInputMap.BindMove(0, (int)Keys.Space, MoveMapTypes.StickAnalogHorizontal, 0);
            // FindDevice returns a negative value when no keyboard is present, so the keyboard
            // bindings are skipped in that case.
            if (InputManager.Instance.FindDevice("keyboard") >= 0)
            {
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Space, null, Select0);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Enter, null, Select0);
            }

        }

        /// <summary>
        /// Binds navigation to a single controller, Player1ControllerIndex, on that player's map,
        /// and makes this scene object its control object.
        /// </summary>
        private void _SetupInputMap()
        {

            //make sure player is assigned to a deviceIndex number
            PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).ControlObject = SceneObject;

            InputMap tmpInputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            // Looks up the device by name built from the index; for example, index 2 checks for
            // "gamepad2". If that device is missing, no pad bindings are made and only the
            // keyboard block can apply.
            if (InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex) >= 0)
            {
                // The movement handlers are passed in the first callback slot, while A, Space and
                // Enter pass Select in the second slot, the same slot Start used for SelectN.
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)Buttons.DPadLeft, MoveLeft, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)Buttons.DPadRight, MoveRight, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)Buttons.DPadUp, MoveUp, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)Buttons.DPadDown, MoveDown, null);

                //dual-stick snes controllers use these settings...
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, MoveLeft, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, MoveRight, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, MoveUp, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, MoveDown, null);

                // A, B, Back and Y all reach code entry: in code mode they append "a", "b",
                // "select" and "y" respectively.
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, Select);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.B, BButton, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)Buttons.Back, BackButton, null);
                tmpInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Y, YButton, null);  //for cheat code



                // Maps Start to move button 0, which is the button ProcessTick times for the
                // code-mode toggle.
                tmpInputMap.BindMove(Game.Instance.Player1ControllerIndex, (int)Buttons.Start, MoveMapTypes.Button, 0);



            }

            // These bindings go onto the same player map as the pad bindings, so the keyboard
            // controls the menu alongside whichever pad claimed it.
            if (InputManager.Instance.FindDevice("keyboard") >= 0)
            {
                //bind keycodes also
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Space, null, Select);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Enter, null, Select);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Up, MoveUp, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Left, MoveLeft, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Right, MoveRight, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Down, MoveDown, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Escape, BButton, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.Y, YButton, null);

                // WASD duplicates the arrow keys and calls the same four handlers.
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.W, MoveUp, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.A, MoveLeft, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.S, MoveDown, null);
                tmpInputMap.BindCommand(InputManager.Instance.FindDevice("keyboard"), (int)Keys.D, MoveRight, null);


            }
        }

        /// <summary>
        /// Adds nothing beyond the base unregistration.
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
