/*
 * Drives a trial-build title menu attached to a 2D scene object. On registration it hides the menu
 * buttons and lets any of the four gamepads claim player one by pressing Start; the claiming pad's
 * index then picks the input map used to move between buttons named MenuGroupName plus an index.
 * Each tick, holding Start for more than 4 units of GameState.GameTimer toggles a code-entry mode
 * kept in the shared Game.Instance.GameState. While that mode is on, the direction and face-button
 * handlers append tokens to GameState.CodeString instead of navigating or activating, and
 * CheckCodes is called on each tick that reports move buttons.
 */
namespace StarterGame2D
{
    using System;
    using GarageGames.Torque.Core;
    using GarageGames.Torque.Sim;
    using GarageGames.Torque.T2D;
    using GarageGames.Torque.GUI;
    using GarageGames.Torque.Util;
    using GarageGames.Torque.Storage;
    using GarageGames.Torque.XNA;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using GarageGames.Torque.MathUtil;
    using Microsoft.Xna.Framework.GamerServices;
    using GarageGames.Torque.Platform;

    [TorqueXmlSchemaType]
    public class TrialMenuComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Owner captured at registration; the SceneObject property recomputes the same value from
        /// Owner instead of reading this field.
        /// </summary>
        T2DSceneObject _sceneObject;
        /// <summary>
        /// Stays false until a controller claims player one in _OnStartButton; the Move handlers do
        /// nothing while it is false.
        /// </summary>
        bool _playerSet;
        string _menuGroupName;
        int _numOfMenuItems;
        /// <summary>
        /// Index of the highlighted button, from 0 to NumOfMenuItems - 1; it starts at 0 and is
        /// kept in range by the wrap-around in the Move handlers.
        /// </summary>
        int _currentMenuSelection;

        /// <summary>
        /// Start time and running flag for the hold-to-toggle timer in ProcessTick; the flag is
        /// cleared when Start is released or once a toggle fires.
        /// </summary>
        private float _codeStartSeconds;
        private bool _codeTimerStarted;

        /// <summary>
        /// Null when the owner is not a T2DSceneObject; _SetupInputMap hands this object to the
        /// chosen player as its control object.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Prefix of the button object names: button i is looked up as MenuGroupName + i, so the
        /// prefix "menu" and index 2 give "menu2".
        /// </summary>
        public string MenuGroupName
        {
            get { return _menuGroupName; }
            set { _menuGroupName = value; }
        }

        /// <summary>
        /// Number of buttons; lookups run from 0 to NumOfMenuItems - 1 and the selection wraps
        /// around modulo this value.
        /// </summary>
        public int NumOfMenuItems
        {
            get { return _numOfMenuItems; }
            set { _numOfMenuItems = value; }
        }

        /// <summary>
        /// Runs each tick through the callback added in _OnRegister, with move button 0 bound to
        /// Start in _SetupInputMap. Example: if GameTimer reads 10 when Start is first seen pushed,
        /// the toggle fires on the first held tick past 14, since 14.1 - 10 = 4.1 exceeds 4; the
        /// flag is then cleared, so keeping Start held starts a new count and can toggle again.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            if (move != null)
            {
                if (move.Buttons.Count > 0)
                {
                    if (move.Buttons[0].Pushed)
                    {
                        if (!_codeTimerStarted)
                        {
                            _codeTimerStarted = true;
                            _codeStartSeconds = Game.Instance.GameState.GameTimer;
                            Console.WriteLine("timer started");
                        }
                        if ((Game.Instance.GameState.GameTimer - _codeStartSeconds) > 4f)
                        {
                            // Leaving code mode also empties CodeString, so the next time the mode
                            // is switched on, entry starts from an empty string.
                            if (!Game.Instance.GameState.CodeMode)
                            {
                                Game.Instance.GameState.CodeMode = true;
                            }
                            else
                            {
                                Game.Instance.GameState.CodeMode = false;
                                Game.Instance.GameState.CodeString = "";
                            }
                            _codeTimerStarted = false;
                        }
                    }
                    else
                    {
                        // Releasing Start before the limit cancels the hold; the next press starts
                        // a fresh count.
                        _codeTimerStarted = false;
                    }

                    // Called on every tick that has move buttons, whether or not code mode is on
                    // or CodeString has changed.
                    Game.Instance.CheckCodes();
                }
            }

        }

        /// <summary>
        /// Left empty: the component keeps no visual state to blend between ticks.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Copies only the two configured properties; selection, player and timer state are per
        /// instance and start fresh on the copy.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            TrialMenuComponent menu = (TrialMenuComponent)obj;
            menu.MenuGroupName = MenuGroupName;
            menu.NumOfMenuItems = NumOfMenuItems;
        }

        /// <summary>
        /// Refuses owners that are not T2DSceneObjects. Otherwise it binds Start on all four pads,
        /// hides the menu buttons and registers for ticks, so MenuGroupName and NumOfMenuItems must
        /// already be set.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            if (!(owner is T2DSceneObject))
                return false;

            _sceneObject = owner as T2DSceneObject;
            _playerSet = false;
            _SetupInputMapI();

            // The buttons stay hidden until _OnStartButton shows them once a player is chosen.
            for (int i = 0; i < _numOfMenuItems; i++)
            {
                T2DSceneObject menuButton = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i.ToString());
                menuButton.Visible = false;
            }

            // Without this callback ProcessTick never runs, so neither the Start hold timer nor
            // CheckCodes would run.
            ProcessList.Instance.AddTickCallback(Owner, this);
            return true;
        }


        /// <summary>
        /// Appends the token "start" in code mode; outside code mode it only logs.
        /// </summary>
        private void StartButton()
        {
            Console.WriteLine("start button pressed");

            if (Game.Instance.GameState.CodeMode)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "start";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Bound to the Back button in _SetupInputMap; the token it adds is "select".
        /// </summary>
        private void BackButton()
        {
            if (Game.Instance.GameState.CodeMode)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "select";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Bound to B; appends "b" only in code mode and has no menu action otherwise.
        /// </summary>
        private void BButton()
        {
            if (Game.Instance.GameState.CodeMode)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "b";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Bound to Y; appends "y" only in code mode and has no menu action otherwise.
        /// </summary>
        public void YButton()
        {
            if (Game.Instance.GameState.CodeMode)
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "y";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Outside code mode and once a player is set, moves the highlight forward: the old button
        /// gets its default animation, the index advances with wrap-around, and the new button gets
        /// its selected animation. With 3 items, index 2 becomes 3 % 3 = 0. A missing button or
        /// component only skips its animation; the index still moves and the click still plays.
        /// </summary>
        private void MoveDown()
        {
            if (!Game.Instance.GameState.CodeMode)
            {
                if (_playerSet)
                {
                    T2DSceneObject button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection++;
                    _currentMenuSelection = _currentMenuSelection % _numOfMenuItems;
                    button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "down";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Steps the highlight backward in the same way as MoveDown steps it forward; with 3 items,
        /// index 0 goes to -1 and is reset to 2. In code mode it only appends "up".
        /// </summary>
        private void MoveUp()
        {
            if (!Game.Instance.GameState.CodeMode)
            {
                if (_playerSet)
                {
                    T2DSceneObject button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection--;
                    if (_currentMenuSelection < 0)
                        _currentMenuSelection = _numOfMenuItems - 1;
                    button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "up";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Same backward step as MoveUp, with the token "left" in code mode.
        /// </summary>
        private void MoveLeft()
        {
            if (!Game.Instance.GameState.CodeMode)
            {
                if (_playerSet)
                {
                    T2DSceneObject button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection--;
                    if (_currentMenuSelection < 0)
                        _currentMenuSelection = _numOfMenuItems - 1;
                    button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "left";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Same forward step as MoveDown, with the token "right" in code mode.
        /// </summary>
        private void MoveRight()
        {
            if (!Game.Instance.GameState.CodeMode)
            {
                if (_playerSet)
                {
                    T2DSceneObject button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlayDefaultAnimation();
                        }
                    }

                    _currentMenuSelection++;
                    _currentMenuSelection = _currentMenuSelection % _numOfMenuItems;
                    button = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName +
                        _currentMenuSelection.ToString());
                    if (button != null)
                    {
                        MenuButtonComponent comp = button.Components.FindComponent<MenuButtonComponent>();
                        if (comp != null)
                        {
                            comp.PlaySelectedAnimation();
                        }
                    }
                    Game.Instance.SoundGroup.PlaySound("menuclick");
                }
            }
            else
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "right";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Acts on the highlighted index outside code mode: 0 goes to level select with 500 passed
        /// to GotoLevelSelect, and 1 opens the buy screen in trial mode or exits the engine
        /// otherwise; any other index only plays the sound. In code mode it appends "a" instead.
        /// </summary>
        private void Select()
        {
            if (!Game.Instance.GameState.CodeMode)
            {
                Game.Instance.SoundGroup.PlaySound("Information");
                if (_currentMenuSelection == 0)
                {
                    Game.Instance.GotoLevelSelect(500);
                }
                else if (_currentMenuSelection == 1)
                {
                    if (Guide.IsTrialMode)
                    {
                        // Marks ExitOptionOn in the shared GameState before the canvas content is
                        // replaced with the buy screen.
                        Game.Instance.GameState.ExitOptionOn = true;
                        //show buy screen
                        Game.Instance.SoundGroup.PlaySound("menuclick");
                        GuiBuyScreen buy = new GuiBuyScreen();
                        GUICanvas.Instance.SetContentControl(buy);
                    }
                    else
                    {
                        Game.Instance.SoundGroup.PlaySound("menuclick");
                        TorqueEngineComponent.Instance.Exit();
                    }
                }  
            }          
            else
            {
                Game.Instance.GameState.CodeString = Game.Instance.GameState.CodeString + "a";
                Console.WriteLine(Game.Instance.GameState.CodeString);
            }
        }

        /// <summary>
        /// Runs once a controller claims player one; Player1ControllerIndex must already be set,
        /// because _SetupInputMap reads it to pick the pad and player.
        /// </summary>
        private void _OnStartButton()
        {
            // Reads the "playerscore" entry only if no earlier load succeeded. A null result falls
            // back to a new SaveData, and SaveFileLoaded is set only when real data is present.
            if (!Game.Instance.GameState.SaveFileLoaded)
            {
                Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData),
                    "playerscore");
            }

            if (Game.Instance.SaveData == null)
            {
                Game.Instance.SaveData = new SaveData();
            }
            else
            {
                Game.Instance.GameState.SaveFileLoaded = true;
            }
            // Volumes come from whichever SaveData is now in place, loaded or default.
            Game.Instance.SFX.SetVolume(Game.Instance.SaveData.SFXVolume);
            Game.Instance.Music.SetVolume(Game.Instance.SaveData.MusicVolume);

            _SetupInputMap();
            // Enables the Move handlers, which ignore input until this point.
            _playerSet = true;
            // Removes the "start" prompt object if one exists.
            T2DSceneObject start = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("start");
            if (start != null)
            {
                start.MarkForDelete = true;
            }

            // Shows every button and highlights item 0, which matches the selection index, since
            // navigation could not move it before this point.
            for (int i = 0; i < _numOfMenuItems; i++)
            {
                T2DSceneObject menuButton = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_menuGroupName + i.ToString());
                menuButton.Visible = true;
                MenuButtonComponent comp = menuButton.Components.FindComponent<MenuButtonComponent>();
                if (i == 0 && comp != null)
                {
                    comp.PlaySelectedAnimation();
                }
            }

            Game.Instance.SoundGroup.PlaySound("Information");
        }

        /// <summary>
        /// Sets Start's handler to null on all four pads, so no other controller can run Select0 to
        /// Select3 after a player is chosen.
        /// </summary>
        private void ClearStartButton()
        {
            InputMap playerInputMap1 = PlayerManager.Instance.GetPlayer(0).InputMap;
            InputMap playerInputMap2 = PlayerManager.Instance.GetPlayer(1).InputMap;
            InputMap playerInputMap3 = PlayerManager.Instance.GetPlayer(2).InputMap;
            InputMap playerInputMap4 = PlayerManager.Instance.GetPlayer(3).InputMap;

            playerInputMap1.BindCommand(0, (int)XGamePadDevice.GamePadObjects.Start,
                null, null);

            playerInputMap2.BindCommand(1, (int)XGamePadDevice.GamePadObjects.Start,
                null, null);

            playerInputMap3.BindCommand(2, (int)XGamePadDevice.GamePadObjects.Start,
                null, null);

            playerInputMap4.BindCommand(3, (int)XGamePadDevice.GamePadObjects.Start,
                null, null);
        }

        /// <summary>
        /// Each SelectN is bound to Start on pad N, so the first pad to press Start becomes player
        /// one. Start is cleared first, and the index is set before _OnStartButton so its input
        /// setup targets that pad.
        /// </summary>
        private void Select0()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 0;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        /// <summary>
        /// Pad 1 version of Select0.
        /// </summary>
        private void Select1()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 1;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        /// <summary>
        /// Pad 2 version of Select0.
        /// </summary>
        private void Select2()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 2;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        /// <summary>
        /// Pad 3 version of Select0.
        /// </summary>
        private void Select3()
        {
            ClearStartButton();
            Game.Instance.Player1ControllerIndex = 3;
            _OnStartButton();
            Console.WriteLine("player:" + Game.Instance.Player1ControllerIndex.ToString());
        }

        /// <summary>
        /// Called from _OnRegister to listen for Start on pads 0 to 3, each on its own player's
        /// input map, with the handler in BindCommand's second delegate slot.
        /// </summary>
        private void _SetupInputMapI()
        {
            InputMap playerInputMap1 = PlayerManager.Instance.GetPlayer(0).InputMap;
            InputMap playerInputMap2 = PlayerManager.Instance.GetPlayer(1).InputMap;
            InputMap playerInputMap3 = PlayerManager.Instance.GetPlayer(2).InputMap;
            InputMap playerInputMap4 = PlayerManager.Instance.GetPlayer(3).InputMap;

            playerInputMap1.BindCommand(0, (int)XGamePadDevice.GamePadObjects.Start,
                null, Select0);

            playerInputMap2.BindCommand(1, (int)XGamePadDevice.GamePadObjects.Start,
                null, Select1);

            playerInputMap3.BindCommand(2, (int)XGamePadDevice.GamePadObjects.Start,
                null, Select2);

            playerInputMap4.BindCommand(3, (int)XGamePadDevice.GamePadObjects.Start,
                null, Select3);

            // Also maps the X axis of pad 0's right stick to horizontal stick move 0 on player 0's
            // map.
            playerInputMap1.BindMove(0, (int)XGamePadDevice.GamePadObjects.RightThumbX, MoveMapTypes.StickAnalogHorizontal, 0);
        }

        private void _SetupInputMap()
        {
            // Makes the owning scene object the control object of the player that claimed the
            // menu.
            GarageGames.Torque.Sim.PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).ControlObject = SceneObject;

            InputMap playerInputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            // Bindings are made only when a device named "gamepad" plus the index, such as
            // "gamepad2", is found; otherwise this player gets no menu controls.
            int gamepad = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            if (gamepad >= 0)
            {
                // D-pad and left-stick directions both call the Move handlers through the first
                // delegate slot of BindCommand.
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Left, MoveLeft, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Right, MoveRight, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Up, MoveUp, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Down, MoveDown, null);

                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, MoveLeft, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, MoveRight, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, MoveUp, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, MoveDown, null);

                // A passes Select in the second delegate slot, unlike the directions and B, Back
                // and Y, which use the first.
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null,
                    Select);

                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.B, BButton, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Back, BackButton, null);
                playerInputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Y, YButton, null);

                // Start becomes move button 0, which ProcessTick reads to time a hold.
                playerInputMap.BindMove(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Start, MoveMapTypes.Button, 0);
            }
        }


        /// <summary>
        /// Only defers to the base class.
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Adds no interfaces of its own beyond the base class.
        /// </summary>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }


        /// <summary>
        /// Properties are set after construction; they must be in place before registration, since
        /// _OnRegister uses NumOfMenuItems and MenuGroupName.
        /// </summary>
        public TrialMenuComponent()
        {
        }
    }
}
