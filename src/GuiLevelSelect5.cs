/*
 * Builds and drives the level-select screen for world 5: a strip of two world tiles above a 3-by-7
 * grid of level buttons, with locks and stars read from the save data. The constructor creates
 * every bitmap up front. It keeps the blinking highlight layers in _worldList, _worldSelectList
 * and _list, and the matching select handler for each cell in _actionList. Input moves a cursor
 * with two modes: _worldSelection says whether the cursor is on the world strip or in the grid,
 * and the Move methods switch modes, wrap the index and restart the blink timer that OnRender uses
 * to toggle the current highlight. Select runs the stored handler for the current cell; for an
 * unlocked cell that starts the level, mapping grid index to save-data entry 84 + index and to
 * scene file AFLevel5_(index + 1).
 */
using System;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;


namespace StarterGame2D
{
    /// <summary>
    /// Serves as the background bitmap and as the Folder of every child bitmap and label created in
    /// the constructor.
    /// </summary>
    public class GuiLevelSelect5 : GUIBitmap, IGUIScreen
    {
        private GUITextStyle styleMain = new GUITextStyle();

        private GUIText _levelNumber;

        //bitmaps
        private GUIBitmap _lvlBut;
        private GUIBitmap _lvlLockSelect;
        private GUIBitmap _star;
        private GUIBitmap _backButton;
        private GUIBitmap _worldChosen;
        private GUIBitmap _worldSelected;
        private GUIBitmap _worldUnselect;

        /// <summary>
        /// Parameterless handler type used for both the per-world and the per-cell select actions.
        /// </summary>
        public delegate void _action();

        // Buttons
        private GUIBitmap[] _worldList = new GUIBitmap[3];
        /// <summary>
        /// Highlight layer for each world tile, blinked by OnRender while the cursor is on the
        /// strip; the constructor fills slots 0 and 1, for worlds 4 and 5.
        /// </summary>
        private GUIBitmap[] _worldSelectList = new GUIBitmap[3];
        private _action[] _worldAction = new _action[3];

        /// <summary>
        /// One highlight bitmap per grid cell, indexed row * 7 + column, so 0..6 is the top row and
        /// 14..20 the bottom; the wrap arithmetic in the Move methods depends on this layout.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[21];
        /// <summary>
        /// Select handler per cell, parallel to _list: unlocked cells get On_Option1_Select, locked
        /// cells On_Option2_Select.
        /// </summary>
        private _action[] _actionList = new _action[21];

        // collision rectangles
        private Rectangle[] button_rectangle = new Rectangle[21];
        /// <summary>
        /// Hit areas for the world tiles, tested against the mouse position in update_buttons.
        /// </summary>
        private Rectangle[] world_rectangle = new Rectangle[3];

        //variables
        private int _startingLevel = 84;
        /// <summary>
        /// Running cell counter used only while the constructor builds the grid; it keeps counting
        /// across rows and ends at 21.
        /// </summary>
        private int index;
        /// <summary>
        /// Snapshot of the mouse state taken when the screen is constructed.
        /// </summary>
        private MouseState mouseState = Microsoft.Xna.Framework.Input.Mouse.GetState();
        /// <summary>
        /// Grid index of the cursor, 0..20; it starts at 0, the only cell whose highlight the
        /// constructor can make visible.
        /// </summary>
        private int _currentSelection;
        /// <summary>
        /// Slot of the highlighted world tile, 0 or 1.
        /// </summary>
        private int _currentWorldSelection;
        private GUIButton option3 = new GUIButton();
        /// <summary>
        /// True while the cursor is on the world strip; the screen starts there.
        /// </summary>
        private bool _worldSelection = true;
        private float _gameTime = Game.Instance.Engine.TorqueTime;
        /// <summary>
        /// Starting one unit past the current engine time makes the first elapsed value negative,
        /// so the first blink comes 501 units after construction.
        /// </summary>
        private float _lastCallTime = (Game.Instance.Engine.TorqueTime) + 1;
        private float _elapsedTime;
        /// <summary>
        /// Blink interval in TorqueTime units; OnRender toggles the current highlight each time
        /// this much time passes without a move.
        /// </summary>
        private float _tickTime = 500;
        private float _timeMultiplier;
        private int ticks;

        //Mouse
        int rectX = 0;
        int rectY = 0;
        /// <summary>
        /// mx, my and mpressed are the mouse position and press state that update_buttons tests.
        /// </summary>
        int mx = 0;
        int my = 0;
        bool mpressed;


        /// <summary>
        /// Creates the GUI
        /// </summary>
        public GuiLevelSelect5()
        {
            
            // set the level name prefix for this world
            Game.Instance.GameState.WorldLevelText = "AFLevel5_";

            //variables
            Game.Instance.GameState.WorldNumber = 5;
            base.Name = "GuiMainMenu";
            // Worlds 4 and 5 occupy strip slots 0 and 1, so world 5 maps to 5 - 3 - 1 = 1.
            _currentWorldSelection = Game.Instance.GameState.WorldNumber - 3 - 1;

            //--------------------------------------------------------------------
            //Screen backround set-up
            GUIBitmapStyle s = new GUIBitmapStyle();

            this.Style = s;
            this.Bitmap = "data\\images\\UI\\LevelSelectScreen2";

            //--------------------------------------------------------------------
            //Text Display

            this.styleMain = new GUITextStyle();
            this.styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            this.styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            this.styleMain.SizeToText = false;
            this.styleMain.Alignment = TextAlignment.JustifyCenter;
            this.styleMain.PreserveAspectRatio = true;

            //--------------------------------------------------------------------
            //Level Select Button Set-up

            // first button
            Vector2 BasePosition = new Vector2(185, 225);//185 distance from left, 225 distance from top
            // Also used as the row spacing: cell 9 (row 1, column 2) sits at (185 + 2 * 132, 225 +
            // 132) = (449, 357).
            int buttonGap = 132;// gap between buttons
            int starGap = 32; //gap between stars on button
            Vector2 buttonSize = new Vector2(128, 128);

            // back button 
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            style.PreserveAspectRatio = true;

            // The back and options icons are only drawn; GoBack and OnYButton are reached through
            // the input bindings, not through hit tests on these bitmaps.
            GUIBitmap back = new GUIBitmap();
            back.Style = style;
            back.Bitmap = "data\\images\\UI\\BBackIcon1";
            back.Size = new Vector2(128, 128);
            back.Position = new Vector2(174, 90);
            back.Visible = true;
            back.Folder = this;

            // options
            GUIBitmap options = new GUIBitmap();
            options.Style = style;
            options.Bitmap = "data\\images\\UI\\YOptions1";
            options.Size = new Vector2(128, 128);
            options.Position = new Vector2(964, 90);
            options.Visible = true;
            options.Folder = this;

            //--------------------------------------------------------------------
            //World Select Highlight Buttons
            Vector2 worldPos = new Vector2(463, 50);
            Vector2 size = new Vector2(176, 176);
            int xBuffBut = 190;

            // Builds two tiles 190 pixels apart for worlds i + 4, that is 4 and 5. Each tile
            // stacks three bitmaps at one position: a plain base that stays visible, a chosen
            // layer kept in _worldList and a highlight layer kept in _worldSelectList.
            for (int i = 0; i < 2; i++)
            {
                _worldChosen = new GUIBitmap();
                _worldChosen.Style = style;
                _worldChosen.Bitmap = "data\\images\\UI\\WorldSelect" + ((i + 3) + 1) + "Deselect";
                _worldChosen.Size = size;
                _worldChosen.Position = worldPos;
                _worldChosen.Visible = true;
                _worldChosen.Folder = this;
                // create the collision rectangle with x,y position and x, y sizes 
                world_rectangle[i] = new Rectangle((int)_worldChosen.Position.X, (int)_worldChosen.Position.Y, (int)size.X, (int)size.Y);
                // store in button list to acces when changing worlds

                _worldChosen = new GUIBitmap();
                _worldChosen.Style = style;
                _worldChosen.Bitmap = "data\\images\\UI\\WorldSelect" + ((i + 3) + 1);
                _worldChosen.Position = worldPos;
                _worldChosen.Size = size;

                // Only the current world's tile, slot 1 here, starts with its chosen layer
                // showing, matching the initial _currentWorldSelection.
                if (i == (Game.Instance.GameState.WorldNumber - 3 - 1))
                {
                    _worldChosen.Visible = true;
                }
                else
                {
                    _worldChosen.Visible = false;
                }
                _worldChosen.Folder = this;

                _worldList[i] = _worldChosen;
                // World tiles get the no-op handler; switching worlds goes through GotoLevelSelect
                // in the movement and mouse code instead.
                _worldAction[i] = this.On_Option2_Select;

                _worldSelected = new GUIBitmap();
                _worldSelected.Style = style;
                _worldSelected.Bitmap = "data\\images\\UI\\WorldSelect" + ((i + 3) + 1) + "Highlight";
                _worldSelected.Position = worldPos;
                _worldSelected.Size = size;
                // The highlight layer follows the same rule as the chosen layer, so the current
                // world starts fully highlighted.
                if (i == (Game.Instance.GameState.WorldNumber - 3 - 1))
                {
                    _worldSelected.Visible = true;
                }
                else
                {
                    _worldSelected.Visible = false;
                }
                _worldSelected.Folder = this;
                // store button location in world select list
                _worldSelectList[i] = _worldSelected;

                worldPos.X += xBuffBut;
            }

            // Three rows of seven cells; index keeps counting across rows, so each cell lands at
            // row * 7 + column in _list and _actionList.
            for (int j = 0; j < 3; j++)
            {
                //--------------------------------------------------------------------
                //Level buttons for pc
                for (int i = 0; i < 7; i++)
                {
                    // In trial mode every cell is built locked; otherwise each cell is unlocked by
                    // one of the two branches below or falls through to locked.
                    if (!Guide.IsTrialMode)
                    {
                        // This branch applies only when the world number is 1, and then unlocks
                        // the first cell with no save-data check.
                        if (index == 0 && Game.Instance.GameState.WorldNumber == 1)
                        {

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = style;
                            _lvlBut.Bitmap = "data\\images\\UI\\Level3Unlocked1";
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Position = BasePosition;
                            _lvlBut.Visible = true;
                            _lvlBut.Folder = this;
                            // create the collision rectangle with x,y position and x, y sizes 
                            button_rectangle[index] = new Rectangle((int)_lvlBut.Position.X, (int)_lvlBut.Position.Y, (int)buttonSize.X, (int)buttonSize.Y);

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = style;
                            _lvlBut.Bitmap = "data\\images\\UI\\Level3Unlocked1High";
                            _lvlBut.Position = BasePosition;
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Visible = false;
                            _lvlBut.Folder = this;
                            // store button location in list
                            _list[index] = _lvlBut;
                            // store button action in action list 
                            _actionList[index] = this.On_Option1_Select;

                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            _levelNumber.Position = BasePosition - new Vector2(0, 15);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            _levelNumber.Text = Convert.ToString(Game.Instance.GameState.WorldNumber) + "-" + (index + 1).ToString();

                        }
                        else if (Game.Instance.SaveData.LevelInfo.Count > (index - 1) + _startingLevel && (Game.Instance.SaveData.LevelInfo[(index - 1) + _startingLevel].Completed == true))
                        {

                            // A cell unlocks when the save entry just before its own is completed:
                            // cell 3 checks LevelInfo[86], and cell 0 checks entry 83. The Count
                            // test guards the read, so a save list too short to reach that entry
                            // leaves the cell locked.
                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = style;
                            _lvlBut.Bitmap = "data\\images\\UI\\Level3Unlocked1";
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Position = BasePosition;
                            _lvlBut.Visible = true;
                            _lvlBut.Folder = this;
                            // create the collision rectangle with x,y position and x, y sizes 
                            button_rectangle[index] = new Rectangle((int)_lvlBut.Position.X, (int)_lvlBut.Position.Y, (int)buttonSize.X, (int)buttonSize.Y);

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = style;
                            _lvlBut.Bitmap = "data\\images\\UI\\Level3Unlocked1High";
                            _lvlBut.Position = BasePosition;
                            _lvlBut.Size = buttonSize;
                            // Only cell 0's highlight starts visible, matching the initial
                            // _currentSelection of 0.
                            _lvlBut.Visible = ((index == 0) ? true : false);
                            _lvlBut.Folder = this;
                            // store button location in list
                            _list[index] = _lvlBut;
                            // store button action in action list 
                            _actionList[index] = this.On_Option1_Select;

                            // The label sits 15 pixels above the button and reads world-level,
                            // e.g. 5-4 for index 3.
                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            _levelNumber.Position = BasePosition - new Vector2(0, 15);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            _levelNumber.Text = Convert.ToString(Game.Instance.GameState.WorldNumber) + "-" + (index + 1).ToString();
                        }
                        else
                        {
                            //Level locked
                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = style;
                            // Locked cells store no hit rectangle, so their button_rectangle entry
                            // keeps the default zero rectangle at the origin.
                            _lvlBut.Bitmap = "data\\images\\UI\\LockedLevel1";
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Position = BasePosition;
                            _lvlBut.Visible = true;
                            _lvlBut.Folder = this;

                            _lvlLockSelect = new GUIBitmap();
                            _lvlLockSelect.Style = style;
                            _lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
                            _lvlLockSelect.Position = BasePosition;
                            _lvlLockSelect.Size = buttonSize;
                            _lvlLockSelect.Visible = false;
                            _lvlLockSelect.Folder = this;
                            // Only the locked-highlight layer goes into _list, so the cursor
                            // blinks a locked cell like any other; its handler is the no-op.
                            _list[index] = _lvlLockSelect;
                            _actionList[index] = this.On_Option2_Select;
                        }
                    }
                    else
                    {
                        _lvlBut = new GUIBitmap();
                        _lvlBut.Style = style;
                        _lvlBut.Bitmap = "data\\images\\UI\\LockedLevel1";
                        _lvlBut.Size = buttonSize;
                        _lvlBut.Position = BasePosition;
                        _lvlBut.Visible = true;
                        _lvlBut.Folder = this;

                        _lvlLockSelect = new GUIBitmap();
                        _lvlLockSelect.Style = style;
                        _lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
                        _lvlLockSelect.Position = BasePosition;
                        _lvlLockSelect.Size = buttonSize;
                        _lvlLockSelect.Visible = false;
                        _lvlLockSelect.Folder = this;
                        _list[index] = _lvlLockSelect;
                        _actionList[index] = this.On_Option2_Select;
                    }

                    // place stars on top of button

                    Vector2 starPos = BasePosition + new Vector2(16, 70);

                    // Stars come from this level's own entry (index + 84), not the previous one.
                    // With no entry, no stars are drawn.
                    if (Game.Instance.SaveData.LevelInfo.Count > (index) + _startingLevel)
                    {
                        // One 32-pixel star is drawn per earned star, left to right from 16 pixels
                        // inside the button, so three stars sit at x offsets 16, 48 and 80.
                        for (int i2 = 0; i2 < Game.Instance.SaveData.LevelInfo[index + _startingLevel].Stars; i2++)
                        {
                            _star = new GUIBitmap();
                            _star.Style = style;
                            _star.Bitmap = "data\\images\\UI\\Star1";
                            _star.Position = starPos;
                            _star.Size = new Vector2(32, 32);
                            _star.Visible = true;
                            _star.Folder = this;
                            starPos.X += starGap;
                        }
                    }

                    index += 1;
                    BasePosition.X += buttonGap;
                }
                // After each row, return to the left edge and drop one row spacing.
                BasePosition.X = 185;
                BasePosition.Y += buttonGap;
            }
            // Bindings are made last, after _list and _actionList are filled, because every bound
            // handler indexes those arrays.
            SetupInputMap();
            SetupInputMap2();
        }

        /// <summary>
        /// Required by IGUIScreen; nothing happens when the screen wakes.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {
          
        }

        bool hit_image(Rectangle tex, int x, int y)
        {
            // Both edges are inclusive, so a 128-wide rectangle at x = 185 accepts x from 185 to
            // 313.
            if (x >= tex.X && x <= tex.X + tex.Width && y >= tex.Y && y <= tex.Y + tex.Height)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hovering a world tile switches to strip mode and shows that tile, and a press calls
        /// GotoLevelSelect with the slot + 1. Hovering a grid cell switches to grid mode, shows its
        /// highlight and makes it current, and a press runs Select. Cells not under the mouse have
        /// their highlight hidden.
        /// </summary>
        void update_buttons()
        {
            //for world buttons
            for (int j = 0; j < 3; j++)
            {
                if (this.hit_image(world_rectangle[j], mx, my))
                {
                    _worldSelection = true;
                    _currentWorldSelection = j;
                    _worldList[j].Visible = true;
                    _worldSelectList[j].Visible = true;
                    if (mpressed)
                    {
                        Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
                    }
                }
                else
                {
                    _currentWorldSelection = j;
                    // For tiles not under the mouse, the chosen layer stays only on the tile whose
                    // index equals the world number minus one, and the highlight layer is hidden.
                    if (j == (Game.Instance.GameState.WorldNumber - 1))
                    {
                        _worldList[_currentWorldSelection].Visible = true;
                    }
                    else
                    {
                        _worldList[_currentWorldSelection].Visible = false;
                    }
                    _worldSelectList[_currentWorldSelection].Visible = false;
                }
            }
            //for level buttons
            for (int i = 0; i < _list.Length; i++)
            {
                if (this.hit_image(button_rectangle[i], mx, my))
                {
                    _worldSelection = false;
                    _list[i].Visible = true;
                    _currentSelection = i;
                    if (mpressed)
                    {
                        Select();
                    }
                }
                else
                {
                    _list[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Utilized to set the action binding to the input system
        /// This will allow the device input to be automatically 
        /// translated into actions that are called within this GUI screen
        /// The binding is also reversable. IE: this allows key rebinding
        /// and backing out of the options.  
        /// </summary>
        private void SetupInputMap()
        {
            // Player 1's gamepad is looked up by a device name built from the controller index.
            int gamepad = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            // Binds this screen's own InputMap: the d-pad and left stick move the cursor on press,
            // A, B and Y act on release, and Start is bound to nothing.
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Up, this.MoveUp, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Down, this.MoveDown, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, this.MoveLeft, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, this.MoveRight, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, this.MoveUp, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, this.MoveDown, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, this.MoveLeft, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, this.MoveRight, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.A, null, this.Select);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.B, null, this.GoBack);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Y, null, this.OnYButton);
            
        }

        private void SetupInputMap2()
        {
            int _gamepadDevice = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap _input = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;
            // Works on player 1's input map rather than this screen's. It first clears the gamepad
            // directions and A, X and B there, then binds the keyboard to the cursor methods if a
            // keyboard device is found.
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.A, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.X, null, null);
            _input.BindCommand(_gamepadDevice, (int)XGamePadDevice.GamePadObjects.B, null, null);

            int _keyDevice = InputManager.Instance.FindDevice("keyboard");
            if (_keyDevice >= 0)
            {
                // Space and Enter select on release; arrows, WASD and Escape act on press.
                _input.BindCommand(_keyDevice, (int)Keys.Space, null, this.Select);
                _input.BindCommand(_keyDevice, (int)Keys.Enter, null, this.Select);
                _input.BindCommand(_keyDevice, (int)Keys.Up, this.MoveUp, null);
                _input.BindCommand(_keyDevice, (int)Keys.Left, this.MoveLeft, null);
                _input.BindCommand(_keyDevice, (int)Keys.Right, this.MoveRight, null);
                _input.BindCommand(_keyDevice, (int)Keys.Down, this.MoveDown, null);
                _input.BindCommand(_keyDevice, (int)Keys.Escape, this.GoBack, null);
                _input.BindCommand(_keyDevice, (int)Keys.W, this.MoveUp, null);
                _input.BindCommand(_keyDevice, (int)Keys.A, this.MoveLeft, null);
                _input.BindCommand(_keyDevice, (int)Keys.S, this.MoveDown, null);
                _input.BindCommand(_keyDevice, (int)Keys.D, this.MoveRight, null);
            }
        }

        void GoBack()
        {
            // The B button and Escape both leave this screen through the game's splash-finished
            // handler.
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        void OnYButton()
        {
            // Opens the options scene by name, with a confirmation sound.
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.LoadLevel("PFOptionsScreen1");
        }

        private void MoveDown()
        {
            // Every move stamps _lastCallTime, so the OnRender blink timer restarts and the newly
            // shown highlight stays lit for a full interval.
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // if World selection == true
            if (_worldSelection  ==true)
            {
                // From the strip, down always enters the grid at cell 0 and resets the world
                // cursor to the current world's slot, with its chosen layer shown and its
                // highlight hidden.
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = false;
                _currentSelection = 0;
                _list[_currentSelection].Visible = true;
                _worldList[_currentWorldSelection].Visible = false;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 3 - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = false;
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                // Down moves one row and wraps from the bottom row to the top: 13 becomes 20,
                // while 15 + 7 = 22 is past the end, so 15 becomes 15 - 14 = 1.
                _currentSelection = ((_currentSelection + 7) < _list.Length) ? _currentSelection += 7 : _currentSelection -= 14;
                _list[_currentSelection].Visible = true;
            }
        }

        private void MoveUp()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // The current cell's highlight is hidden in either mode; in strip mode nothing else
            // happens apart from the timer reset.
            _list[_currentSelection].Visible = false;

            // Make worldSelection = true
            // the numbers are used to control when subsequent actions are taken place
            if (((_currentSelection - 6) <= 0) && (_worldSelection == false))
            {
                // Up from the top row (cells 0..6, where index - 6 <= 0) leaves the grid and
                // highlights the current world's tile on the strip.
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = true;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 3 - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
            }
            else if (_worldSelection == false)
            {

                Game.Instance.SoundGroup.PlaySound("menuclick");
                // From a lower row, up moves back seven cells: 10 becomes 3, and 16 becomes 9.
                if ((_currentSelection - 6) > 0)
                {
                    _currentSelection -= 7;
                }
                else
                {
                    _currentSelection += 14;
                }
                _list[_currentSelection].Visible = true;
            }

        }

        private void MoveRight()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection == true)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // The two world slots toggle: from 1, (1 + 1) % 2 is 0, giving 0; from 0 the
                // result is 1. The screen then switches straight to the chosen world, slot + 4, so
                // moving from slot 1 loads world 4's select screen.
                _currentWorldSelection = (((_currentWorldSelection + 1) % 2) == 0) ? 0 : _currentWorldSelection += 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 3 + 1);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                // Right wraps within the row: 6 becomes 0 and 13 becomes 7, since (index + 1) % 7
                // is 0 at the last column.
                _currentSelection = (((_currentSelection + 1) % 7) == 0) ? _currentSelection - 6 : _currentSelection + 1;
                _list[_currentSelection].Visible = true;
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
                // Left toggles the two slots the same way, even to odd and odd back, and switches
                // worlds just as MoveRight does.
                _currentWorldSelection = ((_currentWorldSelection % 2) == 0) ? _currentWorldSelection += 1 : _currentWorldSelection -= 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 3 + 1);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                // Left wraps within the row: 7, the first column of row 1, becomes 13, while 8
                // becomes 7.
                _currentSelection = ((_currentSelection % 7) == 0) ? _currentSelection + 6 : _currentSelection - 1;
                _list[_currentSelection].Visible = true;
            }
        }

        /// <summary>
        /// This event happens everytime this class is called and flashes the button chosen
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="updateRect"></param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            _gameTime = Game.Instance.Engine.TorqueTime;
            _elapsedTime = _gameTime - _lastCallTime;

            // Toggles the current highlight each time _tickTime has passed since the last move or
            // toggle; with _lastCallTime at 1000, the first toggle comes when TorqueTime reaches
            // 1500. The > 0 test matters only if _tickTime were zero or negative.
            if (_elapsedTime >= _tickTime && _elapsedTime > 0)
            {
                if (_worldSelection == true)
                {
                    // The layer that blinks follows the mode: the world highlight on the strip,
                    // the cell highlight in the grid.
                    _worldSelectList[_currentWorldSelection].Visible = !_worldSelectList[_currentWorldSelection].Visible;
                }
                else
                {
                    _list[_currentSelection].Visible = !_list[_currentSelection].Visible;
                }

                _lastCallTime = Game.Instance.Engine.TorqueTime;
                
            }
            base.OnRender(offset, updateRect);
        }

        private void Select()
        {
            // Runs the handler stored for the current grid cell even in strip mode; there
            // On_Option1_Select returns early and On_Option2_Select does nothing, so Select has no
            // effect.
            _actionList[_currentSelection]();
        }


        private void On_Option1_Select()
        {
            // Ignored while the cursor is on the world strip.
            if (_worldSelection)
                return;
            GuiPlay gui = new GuiPlay();
            Game.Instance.SoundGroup.PlaySound("Query");
            // The play GUI replaces this screen before the game state is reset and the scene is
            // loaded.
            GUICanvas.Instance.SetContentControl(gui);



            // Start Selected Level


            Game.Instance.GameState.InMenu = false;
            Game.Instance.GameState.LevelComplete = false;
            Game.Instance.GameState.ResetGame();
            // The camera is looked up by name before the new scene loads and becomes the parallax
            // target.
            T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            ParallaxManager.Instance.ParallaxTarget = camera;
            
            // Selection 3 gives ID 87, scene "AFLevel5_4.txscene" and next "AFLevel5_5.txscene".
            Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
            Game.Instance.GameState.CurrentLevelNum = _currentSelection;
            string currentLevel = Game.Instance.GameState.WorldLevelText + Convert.ToString((_currentSelection + 1))+".txscene" ;
            Game.Instance.GameState.CurrentLevel = currentLevel;
            // For the last cell, 20, the sum is 22 > 21, so NextLevel keeps whatever value it
            // already held.
            if ((_currentSelection + 2) <= 21)
            {
                Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + Convert.ToString((_currentSelection + 2)) + ".txscene";
            }
            // Scene files live under data\levels and are named by the world prefix and the 1-based
            // level number.
            Game.Instance.SceneLoader.Load("data\\levels\\" + currentLevel);
        }


        private void On_Option2_Select()
        {
            // Has no effect in either mode; locked cells and world tiles are bound to it, so
            // selecting them does nothing.
            if (_worldSelection == true)
            {
            }
        }

        /// <summary>
        /// Each of these handlers plays a sound and replaces the canvas content with a new screen;
        /// outside trial mode, On_Option6_Select exits the engine instead.
        /// </summary>
        private void On_Option3_Select()
        {
            // go to credits
            Game.Instance.SoundGroup.PlaySound("fail");
            GuiCreditsScreen gui = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(gui);
        }

        private void On_Option4_Select()
        {
            // go to instructions
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions gui = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(gui);
        }

        private void On_Option5_Select()
        {
            // go to buy screen
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen gui = new GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(gui);
        }

        private void On_Option6_Select()
        {
            //Exit Game

            // if game is trail mode go to buy screen
            if(Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiBuyScreen gui = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(gui);
            
            }
            else
            {
                // exit program
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();

            }
            
        }
    }
}
