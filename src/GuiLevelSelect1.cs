/*
 * Builds and runs a level-select screen for world 1. It shows three world bubbles along the top
 * and a 3-by-7 grid of level slots; each slot is unlocked or locked from the save data and shows
 * its earned stars. The constructor lays everything out once and fills parallel arrays (highlight
 * bitmaps, hit rectangles and per-slot actions), indexed by slot 0..20 or bubble 0..2. Gamepad and
 * keyboard commands move one cursor that sits either on the bubble row or in the grid: a move
 * restores the old item's enlarged pop, changes the index, then pops the new item. Only one
 * scheduled restore id is kept, in GameState.ScheduleID, so grid moves cancel it and restore by
 * hand; OnRender blinks the current highlight.
 */
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Materials;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D
{
    /// <summary>
    /// Draws the level-select background itself and hosts the bitmaps and text it creates as
    /// children through their Folder property.
    /// </summary>
    public class GuiLevelSelect1 : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Offset added to a slot index to reach its SaveData.LevelInfo entry; nothing in this
        /// class assigns it, so it stays 0 and slot i reads entry i.
        /// </summary>
        private int _startingLevel;
        private GUITextStyle styleMain = new GUITextStyle();
        private GUIText _levelNumber;
        private GUIBitmap _lvlBut;
        private GUIBitmap _lvlLockSelect;
        private GUIBitmap _star;
        private GUIBitmap _backButton;
        /// <summary>
        /// Per bubble, the art that marks a world as chosen, indexed by world number minus one.
        /// </summary>
        private GUIBitmap[] _worldList = new GUIBitmap[3];
        /// <summary>
        /// Per bubble, the selected highlight that blinks and pops while the cursor is on the
        /// bubble row.
        /// </summary>
        private GUIBitmap[] _worldSelectList = new GUIBitmap[3];
        private GUIBitmap _worldChosen;
        private GUIBitmap _worldSelected;
        private GUIBitmap _worldUnselect;
        /// <summary>
        /// Per grid slot, the highlight bitmap toggled to show the cursor: the unlocked highlight
        /// for open slots, the locked one otherwise. Slots run row by row, so slot = row * 7 +
        /// column.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[21];
        private Vector2 buttonSize;
        /// <summary>
        /// Unshifted position of the popped slot, put back by OriginalSize.
        /// </summary>
        private Vector2 tempButtonPosition;
        /// <summary>
        /// Unshifted position of the popped bubble, put back by OriginalWorldSize.
        /// </summary>
        private Vector2 tempWorldBtnPosition;
        private Vector2 worldSelectSize;
        /// <summary>
        /// Action run by Select for each slot: On_Option1_Select for open slots, On_Option2_Select
        /// for locked ones.
        /// </summary>
        private _action[] _actionList = new _action[21];
        private _action[] _worldAction = new _action[3];
        /// <summary>
        /// Mouse hit boxes for update_buttons; only open slots are given one, and locked slots keep
        /// the default Rectangle.
        /// </summary>
        private Rectangle[] button_rectangle = new Rectangle[21];
        private Rectangle[] world_rectangle = new Rectangle[3];        
        /// <summary>
        /// Running slot counter for the constructor's layout loops; it ends at 21.
        /// </summary>
        private int index;
        /// <summary>
        /// Grid slot under the cursor, 0..20; it drives the highlight only while _worldSelection is
        /// false.
        /// </summary>
        private int _currentSelection;
        /// <summary>
        /// Field initializers run before the constructor body, so this reads WorldNumber from
        /// before the constructor sets it to 1; the constructor recomputes it afterwards.
        /// </summary>
        private int _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;        
        /// <summary>
        /// True while the cursor is on the bubble row, which is where it starts.
        /// </summary>
        private bool _worldSelection = true;     
        private float _elapsedTime;
        private float _timeMultiplier;
        private float _gameTime = Game.Instance.Engine.TorqueTime;
        /// <summary>
        /// Starting one unit past the current time makes the first elapsed time negative, so
        /// OnRender does not toggle a highlight on its first frame.
        /// </summary>
        private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1;
        private int ticks;
        /// <summary>
        /// Blink interval, compared against TorqueTime differences in OnRender.
        /// </summary>
        private float _tickTime = 500f;
        private int rectX;
        private int rectY;

        // Mouse vars
        MouseState mouseState = Mouse.GetState(); //Mouse state object
        private int mx;
        private int my;
        private bool mpressed;     

        GUIButton option3 = new GUIButton();

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public GuiLevelSelect1()
        {            
            // Ties this screen to world 1: level scene names are this prefix plus a 1-based slot
            // number.
            Game.Instance.GameState.WorldLevelText = "AFLevel1_";
            Game.Instance.GameState.WorldNumber = 1;
            Name = "GuiMainMenu";

            // Recomputed now that WorldNumber is 1, which gives bubble 0.
            _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;

            // Draw the image and button, and set
            // the callbacks for the button, if clicked
            GUIBitmapStyle style = new GUIBitmapStyle();
            this.Style = style;
            this.Bitmap = "data\\images\\UI\\LevelSelectScreen1";
            // Load the style object
            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
            // Set the style options
            styleMain.PreserveAspectRatio = true;

            // Grid origin. Slots are 128 square and spaced 132 apart both across and down (the
            // same increment is reused for rows), leaving a 4-pixel gap; for example, row 2 column
            // 3 sits at (185 + 3*132, 225 + 2*132) = (581, 489).
            Vector2 _firstButtonPosition = new Vector2(185, 225);            
            buttonSize = new Vector2(128, 128);
            int _x_increment = 132;
            int _x_increment_stars = 32;            
            GUIBitmapStyle _bitmapStyle = new GUIBitmapStyle();
            _bitmapStyle.SizeToBitmap = true;
            _bitmapStyle.PreserveAspectRatio = true;
            // The back and options icons are only drawn; no command or hit box in this class
            // refers to them.
            GUIBitmap back = new GUIBitmap();
            back.Style = _bitmapStyle;
            back.Bitmap = "data\\images\\UI\\BBackIcon1";
            back.Size = new Vector2(128, 128);
            back.Position = new Vector2(174, 90);
            back.Visible = true;
            back.Folder = this;
            GUIBitmap option4 = new GUIBitmap();
            option4.Style = _bitmapStyle;
            option4.Bitmap = "data\\images\\UI\\YOptions1";
            option4.Size = new Vector2(128, 128);
            option4.Position = new Vector2(964, 90);
            option4.Visible = true;
            option4.Folder = this;
            // Bubbles start at (366, 50) and step 190 to the right, so they sit at x = 366, 556
            // and 746.
            Vector2 _firstWorldSelect = new Vector2(366, 50);
            worldSelectSize = new Vector2(176, 176);
            int _left_right_increment = 190;
            for (int i = 0; i < 3; i++)
            {
                // Each bubble is three bitmaps stacked at one spot: the unselected art that is
                // always shown, the chosen art for the active world, and the selected highlight on
                // top.
                GUIBitmap worldImage = new GUIBitmap();
                worldImage.Style = _bitmapStyle;
                worldImage.Bitmap = "data\\images\\UI\\Level" + (i+1).ToString() + "Bubble1Unselected";
                worldImage.Size = worldSelectSize;
                worldImage.Position = _firstWorldSelect;
                worldImage.Visible = true;
                worldImage.Folder = this;

                // The hit box covers the full 176-square bubble at its position.
                world_rectangle[i] = new Rectangle((int)worldImage.Position.X, (int)worldImage.Position.Y,
                    (int)worldSelectSize.X,
                    (int)worldSelectSize.Y);

                _worldChosen = new GUIBitmap();
                _worldChosen.Style = _bitmapStyle;
                _worldChosen.Bitmap = "data\\images\\UI\\Level" + (i+1).ToString() + "Bubble1";
                _worldChosen.Position = _firstWorldSelect;
                _worldChosen.Size = worldSelectSize;
                // Only the active world's chosen art starts visible; with WorldNumber fixed at 1
                // that is bubble 0.
                _worldChosen.Visible = (i == Game.Instance.GameState.WorldNumber - 1) ? true : false;
                _worldChosen.Folder = this;
                _worldList[i] = _worldChosen;

                // Bubble actions use the locked-slot handler, which returns without acting.
                _worldAction[i] = new _action(On_Option2_Select);

                _worldSelected = new GUIBitmap();
                _worldSelected.Style = _bitmapStyle;
                _worldSelected.Bitmap = "data\\images\\UI\\Level" + (i + 1).ToString() + "Bubble1Selected";
                _worldSelected.Position = _firstWorldSelect;
                _worldSelected.Size = worldSelectSize;
                _worldSelected.Visible = (i == Game.Instance.GameState.WorldNumber - 1) ? true : false;
                _worldSelected.Folder = this;
                _worldSelectList[i] = _worldSelected;

                _firstWorldSelect.X += _left_right_increment;
                // Only the active world's highlight is visible, and _currentWorldSelection already
                // names it. So the first pop enlarges bubble 0 and schedules its restore, leaving
                // the cursor visibly on the bubble row.
                if (_worldSelected.Visible)
                {
                    PopWorldSelect();
                }
            }

            // The outer loop walks rows and the inner loop walks columns; index advances once per
            // slot, so it follows slot = row * 7 + column.
            for (int j = 0; j < 3; j++)
            {                
                for (int i = 0; i < 7; i++)
                {
                    // check here is in trial mode, show different level select options
                    if (Guide.IsTrialMode == false)
                    {
                        // In the full game, slot 0 of world 1 is always open, with its highlight
                        // hidden at first.
                        if (this.index == 0 && Game.Instance.GameState.WorldNumber == 1)
                        {
                            GUIBitmap imageControl = new GUIBitmap();
                            imageControl.Style = _bitmapStyle;
                            imageControl.Bitmap = "data\\images\\UI\\LevelUnlocked1";
                            imageControl.Size = buttonSize;                        
                            imageControl.Position = _firstButtonPosition;
                            imageControl.Visible = true;
                            imageControl.Folder = this;
                            // Only open slots get a hit box for mouse selection.
                            button_rectangle[this.index] = new Rectangle((int)imageControl.Position.X, (int)imageControl.Position.Y,
                                (int)buttonSize.X,
                                (int)buttonSize.Y);

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = _bitmapStyle;
                            _lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";
                            _lvlBut.Position = _firstButtonPosition;
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Visible = false;
                            _lvlBut.Folder = this;
                            _list[this.index] = _lvlBut;

                            // Open slots start their level through On_Option1_Select.
                            _actionList[this.index] = new _action(On_Option1_Select);

                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            // The level label, e.g. "1-1", is placed 15 pixels above the slot's
                            // corner and centred across the slot's width by the centre-justified
                            // style.
                            _levelNumber.Position = _firstButtonPosition - new Vector2(0f, 15f);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (this.index + 1).ToString();
                        }
                        else if (Game.Instance.SaveData.LevelInfo.Count > index - 1 + _startingLevel && (Game.Instance.SaveData.LevelInfo[index - 1 + _startingLevel].Completed))
                        {
                            // A slot opens when the save data holds the previous level and that
                            // level is completed. Slot 5, for example, checks
                            // LevelInfo[4].Completed; if the list is too short, the slot falls
                            // through to locked.
                            GUIBitmap imageControl = new GUIBitmap();
                            imageControl.Style = _bitmapStyle;
                            imageControl.Bitmap = "data\\images\\UI\\LevelUnlocked1";
                            imageControl.Size = buttonSize;
                            imageControl.Position = _firstButtonPosition;
                            imageControl.Visible = true;
                            imageControl.Folder = this;
                            button_rectangle[this.index] = new Rectangle((int)imageControl.Position.X, (int)imageControl.Position.Y, 
                                (int)buttonSize.X, 
                                (int)buttonSize.Y);

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = _bitmapStyle;
                            _lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";
                            _lvlBut.Position = _firstButtonPosition;
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Visible = (this.index == 0) ? true : false;
                            _lvlBut.Folder = this;
                            _list[this.index] = _lvlBut;

                            _actionList[this.index] = new _action(On_Option1_Select);

                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            _levelNumber.Position = _firstButtonPosition - new Vector2(0f, 15f);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (this.index + 1).ToString();
                        }
                        else
                        {
                            // Locked slots get a highlight and the no-op action but no hit box of
                            // their own.
                            GUIBitmap imageControl = new GUIBitmap();
                            imageControl.Style = _bitmapStyle;
                            imageControl.Bitmap = "data\\images\\UI\\LockedLevel1";
                            imageControl.Size = buttonSize;
                            imageControl.Position = _firstButtonPosition;
                            imageControl.Visible = true;
                            imageControl.Folder = this;

                            _lvlLockSelect = new GUIBitmap();
                            _lvlLockSelect.Style = _bitmapStyle;
                            _lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
                            _lvlLockSelect.Position = _firstButtonPosition;
                            _lvlLockSelect.Size = buttonSize;
                            _lvlLockSelect.Visible = false;
                            _lvlLockSelect.Folder = this;
                            // The locked highlight still goes into _list, so keyboard and gamepad
                            // navigation can land on locked slots.
                            _list[this.index] = _lvlLockSelect;

                            _actionList[this.index] = new _action(On_Option2_Select);
                        }
                    }
                    else
                    {
                        // Trial Mode, all options are locked.

                        GUIBitmap imageControl = new GUIBitmap();
                        imageControl.Style = _bitmapStyle;
                        imageControl.Bitmap = "data\\images\\UI\\LockedLevel1";
                        imageControl.Size = buttonSize;
                        imageControl.Position = _firstButtonPosition;
                        imageControl.Visible = true;
                        imageControl.Folder = this;

                        _lvlLockSelect = new GUIBitmap();
                        _lvlLockSelect.Style = _bitmapStyle;
                        _lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
                        _lvlLockSelect.Position = _firstButtonPosition;
                        _lvlLockSelect.Size = buttonSize;
                        _lvlLockSelect.Visible = false;
                        _lvlLockSelect.Folder = this;
                        _list[this.index] = _lvlLockSelect;

                        _actionList[this.index] = new _action(On_Option2_Select);
                    }
                
                    // Stars start 16 right and 70 below the slot's corner and step 32, so a 3-star
                    // level places them at x+16, x+48 and x+80.
                    Vector2 _firstStarPosition = _firstButtonPosition + new Vector2(16f, 70f);
                    // The star count comes from this slot's own entry, unlike the unlock test,
                    // which reads the previous one; slots with no entry get no stars.
                    if (Game.Instance.SaveData.LevelInfo.Count > (this.index + _startingLevel))
                    {
                        for (int star = 0; star < Game.Instance.SaveData.LevelInfo[this.index + _startingLevel].Stars; star++)
                        {
                            _star = new GUIBitmap();
                            _star.Style = _bitmapStyle;
                            _star.Bitmap = "data\\images\\UI\\Star1";
                            _star.Position = _firstStarPosition;
                            _star.Size = new Vector2(32, 32);
                            _star.Visible = true;
                            _star.Folder = this;

                            _firstStarPosition.X += _x_increment_stars;
                        }
                    }

                    this.index++;

                    _firstButtonPosition.X += _x_increment;
                }

                // The next row starts back at the left column, 132 lower.
                _firstButtonPosition.X = 185;
                _firstButtonPosition.Y += _x_increment;                
            }

            // Setup input so a key or button press can navigate the menu
            SetupInputMap();

            // The second setup works on player 1's own input map rather than this control's map.
            SetupInputMap2();
        }
        #endregion

        #region IGUIScreen methods
        //  Required when implementing IGUIScreen
        public void OnMainScreenWake(GUIControl mainGUI)
        {            
        }
        #endregion

        /// <summary>
        /// Inclusive on all four edges, so a slot at x 185 with width 128 answers for x 185 through
        /// 313. The next slot starts at 317, so two adjacent open slots' boxes do not overlap.
        /// </summary>
        bool hit_image(Rectangle tex, int x, int y)
        {
            if (x >= tex.X && x <= tex.X + tex.Width)
            {
                if (y >= tex.Y && y <= tex.Y + tex.Height)
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse hover and click handling, driven by mx, my and mpressed. Hovering a bubble puts
        /// the cursor on the bubble row and shows its chosen and selected art, and a press switches
        /// to that world's level select. Hovering an open slot puts the cursor in the grid and
        /// shows its highlight, and a press runs Select.
        /// </summary>
        void update_buttons()
        {            
            for (int i = 0; i < 3; i++)
            {
                if (hit_image(world_rectangle[i], mx, my))
                {
                    _worldSelection = true;
                    _currentWorldSelection = i;
                    _worldList[i].Visible = true;
                    _worldSelectList[i].Visible = true;

                    if (mpressed)
                    {
                        // World numbers are 1-based, so bubble i opens world i+1.
                        Game.Instance.GotoLevelSelect(_currentWorldSelection+1);
                    }
                }
                else
                {
                    _currentWorldSelection = i;
                    // Bubbles off the pointer go back to showing chosen art only for the active
                    // world, with their selected highlight hidden.
                    _worldList[_currentWorldSelection].Visible = (i == Game.Instance.GameState.WorldNumber-1) ? true : false;
                    _worldSelectList[_currentWorldSelection].Visible = false;
                }
            }

            for (int i = 0; i < 21; i++)
            {
                if (hit_image(button_rectangle[i], mx, my))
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
                    // Slots off the pointer have their highlight hidden, including one reached
                    // earlier by keys.
                    _list[i].Visible = false;
                }
            }            
        }

        #region Input Mapping
        /// <summary>
        /// Setup and map input devices to UI actions.
        /// </summary>
        private void SetupInputMap()
        {
            // Binds player 1's gamepad on this control's own InputMap. The d-pad and the left
            // stick both drive the cursor, A selects, B backs out and Y opens options; Start is
            // bound with no commands.
            int device;

            // The device is looked up by name: "gamepad" followed by player 1's controller index.
            device = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Up, this.MoveUp, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Down, this.MoveDown, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Left, this.MoveLeft, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Right, this.MoveRight, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, this.MoveUp, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, this.MoveDown, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, this.MoveLeft, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, this.MoveRight, null);

            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.A, this.Select, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.B, this.GoBack, null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Y, this.OnYButton, null);
        }
        private void SetupInputMap2()
        {
            int device;

            device = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            // Player 1's map from the PlayerManager; each gamepad object listed below is bound
            // with no commands in either delegate slot.
            InputMap map = GarageGames.Torque.Sim.PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;


            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.A, null, null);
            

            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.X, null, null);
            map.BindCommand(device, (int)XGamePadDevice.GamePadObjects.B, null, null);

            // Try to bind keys
            int device2 = InputManager.Instance.FindDevice("keyboard");
            // Keys are bound only when the keyboard lookup returns a non-negative device id.
            if(device2 >= 0)
            {
                // Space and Enter pass Select in the second (break) delegate slot, while the arrow
                // and WASD keys use the first (make) slot, so selection fires on key release and
                // movement on key press.
                map.BindCommand(device2, (int)Keys.Space, null, this.Select);
                map.BindCommand(device2, (int)Keys.Enter, null, this.Select);
                map.BindCommand(device2, (int)Keys.Up, this.MoveUp, null);
                map.BindCommand(device2, (int)Keys.Left, this.MoveLeft, null);
                map.BindCommand(device2, (int)Keys.Right, this.MoveRight, null);
                map.BindCommand(device2, (int)Keys.Down, this.MoveDown, null);
                map.BindCommand(device2, (int)Keys.Escape, this.GoBack, null);


                // WASD repeats the arrow-key movement bindings.
                map.BindCommand(device2, (int)Keys.W, this.MoveUp, null);
                map.BindCommand(device2, (int)Keys.A, this.MoveLeft, null);
                map.BindCommand(device2, (int)Keys.S, this.MoveDown, null);
                map.BindCommand(device2, (int)Keys.D, this.MoveRight, null);
            }
        }
        #endregion

        private void GoBack()
        {
            // Bound to B and Escape; hands control to the Game's splash-finished handler.
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        private void OnYButton()
        {
            // Bound to Y; plays the confirmation sound and loads the options screen scene by name.
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.LoadLevel("PFOptionsScreen1");
        }

        public void OriginalSize(
            object sender,
            ScheduledEventArguments scheduleEventArguments)
        {            
            // Scheduled form, run by GameTimeSchedule 241 units after PopLevelSelect. It restores
            // whichever slot is current when it fires, so callers must restore before changing
            // _currentSelection; otherwise the saved position lands on the wrong slot.
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }

        public void OriginalSize()
        {
            // Direct form, used after the scheduled restore has been removed from the schedule.
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }

        public void OriginalWorldSize(
            object sender,
            ScheduledEventArguments scheduleEventArguments)
        {
            // Scheduled form of the bubble restore; like OriginalSize, it acts on whichever bubble
            // is current when it fires.
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }

        public void OriginalWorldSize()
        {
            // Direct form, used after the scheduled bubble restore has been cancelled.
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }

        /// <summary>
        /// Enlarges the current slot's highlight by 12 percent around its centre and schedules
        /// OriginalSize to undo it. Growth uses the present size, so the move handlers restore the
        /// old slot first. For 128: the new size is 143.36, and the position shifts up and left by
        /// (143.36 - 128) / 2 = 7.68.
        /// </summary>
        public void PopLevelSelect()
        {
            // Only one schedule id is kept, shared with PopWorldSelect, so this replaces any id
            // stored there earlier.
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, OriginalSize);
            _list[_currentSelection].Size = new Vector2(_list[_currentSelection].Size.X * 1.12f, _list[_currentSelection].Size.Y * 1.12f);
            // Saved after resizing but before moving, so it still holds the unshifted position.
            tempButtonPosition = _list[_currentSelection].Position;
            _list[_currentSelection].Position = new Vector2(_list[_currentSelection].Position.X - (_list[_currentSelection].Size.X - buttonSize.X) / 2, 
                _list[_currentSelection].Position.Y - (_list[_currentSelection].Size.Y - buttonSize.Y) / 2);
        }

        /// <summary>
        /// Same pop for the current bubble's selected highlight: 176 grows to 197.12 and shifts by
        /// 10.56 each way, and OriginalWorldSize restores it.
        /// </summary>
        public void PopWorldSelect()
        {
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, OriginalWorldSize);
            _worldSelectList[_currentWorldSelection].Size = new Vector2(_worldSelectList[_currentWorldSelection].Size.X * 1.12f, _worldSelectList[_currentWorldSelection].Size.Y * 1.12f);
            tempWorldBtnPosition = _worldSelectList[_currentWorldSelection].Position;
            _worldSelectList[_currentWorldSelection].Position = new Vector2(_worldSelectList[_currentWorldSelection].Position.X - (_worldSelectList[_currentWorldSelection].Size.X - worldSelectSize.X) / 2,
                _worldSelectList[_currentWorldSelection].Position.Y - (_worldSelectList[_currentWorldSelection].Size.Y - worldSelectSize.Y) / 2);
        }

        /// <summary>
        /// From the bubble row, drops into the grid at slot 0. Within the grid, moves down one row
        /// and wraps from the bottom row to the top: 3 goes to 10, then 17, then 3, since 17 + 7 =
        /// 24 is not below 21 and 17 - 14 = 3.
        /// </summary>
        private void MoveDown()
        {
            // Restarting the blink clock keeps the new highlight steady for a full tick after the
            // move; each move handler does this.
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = false;
                _currentSelection = 0;
                _list[_currentSelection].Visible = true;
                // The bubble's pending restore is done now, as the slot's pop takes its schedule id.
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalWorldSize();

                PopLevelSelect();
                this._worldList[_currentWorldSelection].Visible = false;

                //This is to keep the selected world highlight on if the player moves down from the world selection
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;

                _worldList[_currentWorldSelection].Visible = true;
                // The selected highlight is hidden because the cursor has left the bubble row.
                _worldSelectList[_currentWorldSelection].Visible = false;
                return;
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                // Cancels the pending restore and restores now, before _currentSelection changes,
                // so the old slot returns to its own size and place.
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                _currentSelection = (_currentSelection + 7) < _list.Length ? _currentSelection + 7 : _currentSelection - 14;
                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }
        }

        /// <summary>
        /// From the top row (slots 0 to 6, where _currentSelection - 6 &lt;= 0), goes up to the
        /// bubble row at the active world; from lower rows, moves up seven. The opening lines run
        /// in every mode: they hide the grid highlight and cancel whatever restore is pending.
        /// </summary>
        private void MoveUp()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            _list[_currentSelection].Visible = false;
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);

            if ((_currentSelection - 6 <= 0) && !_worldSelection)
            {
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = true;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();
                return;
            }
            // Up while already on the bubble row hides the current grid highlight and puts back
            // the bubble whose restore was cancelled above.
            if (_worldSelection)
            {
                OriginalWorldSize();
                return;
            }
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
            OriginalSize();
            Game.Instance.SoundGroup.PlaySound("menuclick");
            // Only slots 7..20 reach this line, so it moves up one row; 14 becomes 7.
            _currentSelection = (_currentSelection - 6) > 0 ? (_currentSelection - 7) : (_currentSelection + 14);
            _list[_currentSelection].Visible = true;
            PopLevelSelect();
        }

        /// <summary>
        /// On the bubble row, steps to the next world with wrap-around, pops it, then switches to
        /// that world's level select. In the grid, it steps one column right and wraps within the
        /// row, so 6 goes to 0 and 13 goes to 7.
        /// </summary>
        private void MoveRight()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // Only bubble 2 gives (2 + 1) % 3 == 0, so it wraps to 0; bubbles 0 and 1 step to
                // 1 and 2.
                _currentWorldSelection = ( _currentWorldSelection + 1) % 3 == 0 ? 
                    _currentWorldSelection - 2: 
                    ( _currentWorldSelection + 1) ;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();

                Game.Instance.GotoLevelSelect(_currentWorldSelection+1);
                return;
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                _currentSelection = ( _currentSelection + 1) % 7 == 0 ? 
                     _currentSelection - 6 : 
                     ( _currentSelection + 1);
                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }
        }

        /// <summary>
        /// Mirror of MoveRight: on the bubble row, 0 wraps to 2; in the grid, the left column wraps
        /// to the right end of its row, so 0 goes to 6 and 7 goes to 13.
        /// </summary>
        private void MoveLeft()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // Only bubble 0 gives 0 % 3 == 0 and jumps to 2; the others step back one.
                _currentWorldSelection = (_currentWorldSelection) % 3 == 0 ?
                    _currentWorldSelection + 2 :
                    (_currentWorldSelection - 1);
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();

                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
                return;
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                _currentSelection = (_currentSelection) % 7 == 0 ? 
                    _currentSelection + 6 : 
                    (_currentSelection - 1) ;
                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }
        }

        /// <summary>
        /// Blinks the cursor. Once at least _tickTime has passed since _lastCallTime, it flips the
        /// visibility of the current bubble or slot highlight and restarts the clock. A move at
        /// time 1000 keeps the highlight shown until about 1500, then hidden until about 2000, with
        /// each step landing on the first frame past the mark.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            _gameTime = Game.Instance.Engine.TorqueTime;

            _elapsedTime = _gameTime - _lastCallTime;
            if (_elapsedTime >= _tickTime && _elapsedTime > 0)
            {
                if (_worldSelection)
                    _worldSelectList[_currentWorldSelection].Visible = !_worldSelectList[_currentWorldSelection].Visible;
                else
                    this._list[_currentSelection].Visible = !this._list[_currentSelection].Visible;
                _lastCallTime = Game.Instance.Engine.TorqueTime;
            }

            // The base call draws the background and its children after the visibility change.
            base.OnRender(offset, updateRect);
        }


        /// <summary>
        /// Signature of the per-slot and per-bubble actions held in _actionList and _worldAction.
        /// </summary>
        public delegate void _action();
        /// <summary>
        /// Runs the current slot's action even while the cursor is on the bubble row; both actions
        /// return early in that case, so A on a bubble does nothing.
        /// </summary>
        private void Select()
        {            
            _actionList[this._currentSelection]();
        }

        /// <summary>
        /// Starts the level for the current open slot: slot 0 records the level and goes through
        /// the story scene, and the other slots load the level scene directly.
        /// </summary>
        private void On_Option1_Select()
        {
            // This is effectively the Next > option
            if (_worldSelection)
            {
                return;
            }
            string name;
            if (_currentSelection == 0)
            {
                // Slot 0 stores its level, AFLevel1_1.txscene, in GameState and loads the story
                // scene in its place.
                Game.Instance.GameState.CurrentLevelID = (this._startingLevel + this._currentSelection);
                Game.Instance.GameState.CurrentLevelNum = _currentSelection;
                name = Game.Instance.GameState.WorldLevelText + ((this._currentSelection + 1).ToString()) + ".txscene";
                Game.Instance.GameState.CurrentLevel = name;
                // Set var so post story scene can know the level it is loading.
                Game.Instance.LoadStory("PFStory1.txscene");
            }
            else
            {
                // Other slots swap in the play GUI, reset game state and aim the parallax at the
                // object named Camera before loading the scene.
                GuiPlay MainGui = new GuiPlay();

                Game.Instance.SoundGroup.PlaySound("Query");

                GUICanvas.Instance.SetContentControl(MainGui);
                Game.Instance.GameState.InMenu = false;
                Game.Instance.GameState.LevelComplete = false;
                Game.Instance.GameState.ResetGame();

                T2DSceneCamera cam = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
                ParallaxManager.Instance.ParallaxTarget = cam;

                // The level id is the save-data index for the slot, equal to the slot while
                // _startingLevel is 0. Names are 1-based, so slot 4 gives AFLevel1_5.txscene and
                // NextLevel AFLevel1_6.txscene.
                Game.Instance.GameState.CurrentLevelID = (this._startingLevel + this._currentSelection);
                Game.Instance.GameState.CurrentLevelNum = _currentSelection;
                name = Game.Instance.GameState.WorldLevelText + ((this._currentSelection + 1).ToString()) + ".txscene";
                Game.Instance.GameState.CurrentLevel = name;
                // The last slot, 20, would need level 22, so NextLevel keeps whatever value it
                // already had.
                if (_currentSelection + 2 <= 21)
                {
                    Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + ((this._currentSelection + 2).ToString()) + ".txscene";
                }
                // Scene files are read from data\levels under the built name.
                Game.Instance.SceneLoader.Load("data\\levels\\" + name);
            }
        }

        /// <summary>
        /// Handler for locked slots and bubbles; it takes no action whatever _worldSelection holds.
        /// </summary>
        private void On_Option2_Select()
        {
            if (_worldSelection)
            {
                return;
            }
        }

        private void On_Option3_Select()
        {
            // Plays the "fail" sound and replaces the canvas content with the credits screen.
            Game.Instance.SoundGroup.PlaySound("fail");
            GuiCreditsScreen MainGui = new GuiCreditsScreen();

            GUICanvas.Instance.SetContentControl(MainGui);
        }

        private void On_Option4_Select()
        {
            // Plays a click and replaces the canvas content with the instructions screen.
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions MainGui = new GuiInstructions();

            GUICanvas.Instance.SetContentControl(MainGui);
        }

        private void On_Option5_Select()
        {
            // Plays a click and replaces the canvas content with the buy screen.
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen MainGui = new GuiBuyScreen();

            GUICanvas.Instance.SetContentControl(MainGui);
        }

        /// <summary>
        /// In trial mode, opens the buy screen; in the full game, exits the engine.
        /// </summary>
        private void On_Option6_Select()
        {
            // If in trial mode, this can to the buy game 
            if (Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiBuyScreen MainGui = new GuiBuyScreen();

                GUICanvas.Instance.SetContentControl(MainGui);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();
            }
        }
    }
}
