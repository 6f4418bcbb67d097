/*
 * Builds and runs the world-2 level-select screen: a row of three world bubbles above a 3×7 grid
 * of level tiles, driven by gamepad and keyboard. The constructor lays out every bitmap, reads
 * save data to decide which tiles are unlocked and how many stars each shows, and records per-tile
 * highlight overlays and select actions in parallel arrays. The move handlers shift a cursor that
 * is either on the bubbles or on the tiles, depending on _worldSelection. Each move enlarges the
 * newly chosen element and schedules a restore through the shared GameState.ScheduleID. OnRender
 * blinks the current highlight, and Select runs the stored action, which can load the chosen
 * level.
 */
using System.Collections.Generic;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Util;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D
{
    public class GuiLevelSelect2 : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Offset from a tile's grid index to its save-data slot and level ID. Tile index 0 of this
        /// world maps to entry 21, and tile 20 maps to entry 41.
        /// </summary>
        int _startingLevel = 21;
        private GUITextStyle styleMain = new GUITextStyle();
        private GUIText _levelNumber;
        private GUIButton option3 = new GUIButton();
        private GUIBitmap _lvlBut;
        private GUIBitmap _lvlLockSelect;
        private GUIBitmap _star;
        private GUIBitmap _backButton;
        private GUIBitmap _worldChosen;
        private GUIBitmap _worldSelected;
        private GUIBitmap _worldUnselect;
        /// <summary>
        /// Bubbles shown for the world under the cursor, indexed by world number minus one. The
        /// unselected bubbles are drawn underneath and are not stored.
        /// </summary>
        private GUIBitmap[] _worldList = new GUIBitmap[3];
        /// <summary>
        /// Highlight bubbles that OnRender blinks and PopWorldSelect enlarges, indexed the same way
        /// as _worldList.
        /// </summary>
        private GUIBitmap[] _worldSelectList = new GUIBitmap[3];
        private _action[] _worldAction = new _action[3];
        /// <summary>
        /// Hidden highlight overlay for each of the 21 tiles, indexed row-major (row * 7 + column).
        /// These are the only tile bitmaps the cursor code touches; the base tile images stay
        /// visible beneath them.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[21];
        /// <summary>
        /// Action run by Select for each tile, parallel to _list: On_Option1_Select for unlocked
        /// tiles and On_Option2_Select for locked ones.
        /// </summary>
        private _action[] _actionList = new _action[21];
        Vector2 buttonSize;
        Vector2 tempButtonPosition;
        Vector2 tempWorldBtnPosition;
        private Rectangle[] button_rectangle = new Rectangle[21];
        private Rectangle[] world_rectangle = new Rectangle[3];
        Vector2 worldSelectSize;
        MouseState mouseState = Mouse.GetState();
        int index = 0;
        private int _currentSelection;
        /// <summary>
        /// This initializer reads WorldNumber before the constructor runs, so the constructor
        /// assigns the value again after setting WorldNumber to 2.
        /// </summary>
        private int _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
        private float _elapsedTime;
        /// <summary>
        /// True while the cursor is on the world bubbles. The screen starts there, and MoveDown and
        /// MoveUp switch between the two modes.
        /// </summary>
        private bool _worldSelection = true;
        private float _gameTime = Game.Instance.Engine.TorqueTime;
        /// <summary>
        /// Time of the last cursor move or blink toggle. Starting one unit ahead of now makes the
        /// first elapsed value negative, so the first blink waits a full _tickTime.
        /// </summary>
        private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1;
        /// <summary>
        /// Blink period, measured in the same units as Engine.TorqueTime.
        /// </summary>
        private float _tickTime = 500;
        private float _timeMultiplier = 0;
        private int ticks = 0;
        
        public delegate void _action();

        /// <summary>
        /// The constructor must set WorldNumber before building the bubbles and tiles, because
        /// their visibility, labels and save lookups all derive from it.
        /// </summary>
        public GuiLevelSelect2()
        {
            // The level file prefix is combined with the 1-based tile number in On_Option1_Select,
            // for example AFLevel2_5.txscene for tile index 4.
            Game.Instance.GameState.WorldLevelText = "AFLevel2_";
            Game.Instance.GameState.WorldNumber = 2;
            this.Name = "GuiMainMenu";
            _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;

            GUIBitmapStyle _guiBitmapStyle = new GUIBitmapStyle();
            Style = _guiBitmapStyle;
            Bitmap = @"data\images\UI\LevelSelectScreen2";

            styleMain = new GUITextStyle();
            styleMain.FontType = @"data\fonts\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
            styleMain.PreserveAspectRatio = true;

            // Top-left corner of tile 0. Tiles step 132 px right within a row and 132 px down
            // between rows, so index 9 (row 1, column 2) sits at (449, 357).
            Vector2 _position = new Vector2(185, 225);
            buttonSize = new Vector2(128, 128);

            int xOffset = 132;
            int starOffset = 32;

            GUIBitmapStyle _guiLevelStyle = new GUIBitmapStyle();
            _guiLevelStyle.SizeToBitmap = true;
            _guiLevelStyle.PreserveAspectRatio = true;

            #region Button 1: Back
            {
                _backButton = new GUIBitmap();
                _backButton.Style = _guiLevelStyle;
                _backButton.Bitmap = @"data\images\UI\BBackIcon1";
                _backButton.Size = new Vector2(128, 128);
                _backButton.Position = new Vector2(174,90);
                _backButton.Visible = true;
                // Setting Folder attaches the bitmap to this screen so it is drawn with it.
                _backButton.Folder = this;
            }
            #endregion

            GUIBitmap _yButton = new GUIBitmap();
            _yButton.Style = _guiLevelStyle;
            _yButton.Bitmap = @"data\images\UI\YOptions1";
            _yButton.Size = new Vector2(128, 128);
            _yButton.Position = new Vector2(964, 90);
            _yButton.Visible = true;
            _yButton.Folder = this;

            #region World Buttons
            // Bubbles start at x 366 and step 190 px, placing worlds 1 to 3 at x 366, 556 and 746.
            Vector2 worldSelectPos = new Vector2(366,50);
            worldSelectSize = new Vector2(176, 176);
            int worldOffset = 190;

            for (int i = 0; i < 3; ++i)
            {
                _worldUnselect = new GUIBitmap();
                _worldUnselect.Style = _guiLevelStyle;
                _worldUnselect.Bitmap = @"data\images\UI\Level" + (i+1).ToString() + "Bubble1Unselected";
                _worldUnselect.Size = worldSelectSize;
                _worldUnselect.Position = worldSelectPos;
                _worldUnselect.Visible = true;
                _worldUnselect.Folder = this;

                _worldChosen = new GUIBitmap();
                _worldChosen.Style = _guiLevelStyle;
                _worldChosen.Bitmap = @"data\images\UI\Level" + (i + 1).ToString() + "Bubble1";
                _worldChosen.Position = worldSelectPos;
                _worldChosen.Size = worldSelectSize;
                // Only the bubble for the current world (index 1 here) starts visible, in both its
                // chosen and its highlighted form.
                _worldChosen.Visible = i == Game.Instance.GameState.WorldNumber - 1;
                _worldChosen.Folder = this;
                _worldList[i] = _worldChosen;
                _worldAction[i] = On_Option2_Select;

                _worldSelected = new GUIBitmap();
                _worldSelected.Style = _guiLevelStyle;
                _worldSelected.Bitmap = @"data\images\UI\Level" + (i + 1).ToString() + "Bubble1Selected";
                _worldSelected.Position = worldSelectPos;
                _worldSelected.Size = worldSelectSize;
                _worldSelected.Visible = i == Game.Instance.GameState.WorldNumber - 1;
                _worldSelected.Folder = this;
                _worldSelectList[i] = _worldSelected;
                worldSelectPos.X += worldOffset;

                // Enlarges the starting highlight bubble. This relies on _currentWorldSelection
                // already equalling the current loop index, which the constructor set above.
                if (_worldSelected.Visible)
                {
                    PopWorldSelect();
                }
            }
            #endregion

            #region Level Buttons

            // Walks the grid row by row. `index` is the running tile number (0 to 20) that keys
            // _list, _actionList and the save-data lookups.
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 7; ++j)
                {
                    // In trial mode every tile gets the locked art and the no-op action.
                    if (!Guide.IsTrialMode)
                    {
                        // This branch always unlocks the first tile, but only when WorldNumber is
                        // 1.
                        if (index == 0 && (Game.Instance.GameState.WorldNumber == 1))
                        {
                            GUIBitmap _unlocked = new GUIBitmap();
                            _unlocked.Style = _guiLevelStyle;
                            _unlocked.Bitmap = @"data\images\UI\Level2Unlocked1";
                            _unlocked.Size = buttonSize;
                            _unlocked.Position = _position;
                            _unlocked.Visible = true;
                            _unlocked.Folder = this;

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = _guiLevelStyle;
                            _lvlBut.Bitmap = @"data\images\UI\Level2Unlocked1High";
                            _lvlBut.Position = _position;
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Visible = false;
                            _lvlBut.Folder = this;
                            _list[index] = _lvlBut;
                            _actionList[index] = On_Option1_Select;

                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            // The label box is raised 15 px above the tile and shares its size, so
                            // the centred text sits over the tile.
                            _levelNumber.Position = _position - new Vector2(0, 15);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            // The label reads world-level, for example "2-4" for index 3.
                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString();


                        }
                        else if (Game.Instance.SaveData.LevelInfo.Count > index - 1 + _startingLevel && Game.Instance.SaveData.LevelInfo[index - 1 + _startingLevel].Completed)
                        {
                            // Reached when the save entry at index - 1 + _startingLevel exists and
                            // is completed, meaning the preceding slot in save order unlocks this
                            // tile. For index 3 that is entry 23. The Count guard stops an
                            // out-of-range read when the save holds fewer entries.
                            GUIBitmap _unlocked = new GUIBitmap();
                            _unlocked.Style = _guiLevelStyle;
                            _unlocked.Bitmap = @"data\images\UI\Level2Unlocked1";
                            _unlocked.Size = buttonSize;
                            _unlocked.Position = _position;
                            _unlocked.Visible = true;
                            _unlocked.Folder = this;

                            _lvlBut = new GUIBitmap();
                            _lvlBut.Style = _guiLevelStyle;
                            _lvlBut.Bitmap = @"data\images\UI\Level2Unlocked1High";
                            _lvlBut.Position = _position;
                            _lvlBut.Size = buttonSize;
                            _lvlBut.Visible = false;
                            _lvlBut.Folder = this;
                            _list[index] = _lvlBut;
                            _actionList[index] = On_Option1_Select;

                            _levelNumber = new GUIText();
                            _levelNumber.Style = styleMain;
                            _levelNumber.Position = _position - new Vector2(0, 15);
                            _levelNumber.Size = buttonSize;
                            _levelNumber.Visible = true;
                            _levelNumber.Folder = this;
                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString();
                        }
                        else
                        {
                            GUIBitmap _lockedSelect = new GUIBitmap();
                            _lockedSelect.Style = _guiLevelStyle;
                            _lockedSelect.Bitmap = @"data\images\UI\LockedLevel2";
                            _lockedSelect.Size = buttonSize;
                            _lockedSelect.Position = _position;
                            _lockedSelect.Visible = true;
                            _lockedSelect.Folder = this;

                            _lvlLockSelect = new GUIBitmap();
                            _lvlLockSelect.Style = _guiLevelStyle;
                            _lvlLockSelect.Bitmap = @"data\images\UI\LevelLockedHigh2";
                            _lvlLockSelect.Position = _position;
                            _lvlLockSelect.Size = buttonSize;
                            _lvlLockSelect.Visible = false;
                            _lvlLockSelect.Folder = this;
                            _list[index] = _lvlLockSelect;
                            // Locked tiles still get a highlight overlay, so the cursor can land
                            // on and blink them, but selecting one does nothing.
                            _actionList[index] = On_Option2_Select;
                        }
                    }
                    else
                    {
                        // Same locked layout as the unlocked-check fallback above.
                        GUIBitmap _lockedSelect = new GUIBitmap();
                        _lockedSelect.Style = _guiLevelStyle;
                        _lockedSelect.Bitmap = @"data\images\UI\LockedLevel2";
                        _lockedSelect.Size = buttonSize;
                        _lockedSelect.Position = _position;
                        _lockedSelect.Visible = true;
                        _lockedSelect.Folder = this;

                        _lvlLockSelect = new GUIBitmap();
                        _lvlLockSelect.Style = _guiLevelStyle;
                        _lvlLockSelect.Bitmap = @"data\images\UI\LevelLockedHigh2";
                        _lvlLockSelect.Position = _position;
                        _lvlLockSelect.Size = buttonSize;
                        _lvlLockSelect.Visible = false;
                        _lvlLockSelect.Folder = this;
                        _list[index] = _lvlLockSelect;
                        _actionList[index] = On_Option2_Select;
                    }

                    // Stars start 16 px right of and 70 px below the tile corner, then step 32 px
                    // right. Three stars on tile 0 land at x 201, 233 and 265.
                    Vector2 _starPosition = _position + new Vector2(16,70);
                    // Stars read this tile's own save entry (index + 21), unlike the unlock test,
                    // which reads the entry before it. No entry means no stars.
                    if (Game.Instance.SaveData.LevelInfo.Count > index + _startingLevel)
                    {
                        for (int star = 0; star < Game.Instance.SaveData.LevelInfo[index + _startingLevel].Stars; ++star)
                        {
                            _star = new GUIBitmap();
                            _star.Style = _guiLevelStyle;
                            _star.Bitmap = @"data\images\UI\Star1";
                            _star.Position = _starPosition;
                            _star.Size = new Vector2(32, 32);
                            _star.Visible = true;
                            _star.Folder = this;

                            _starPosition.X += starOffset;
                        }
                    }

                    ++index;
                    _position.X += xOffset;
                }

                // Returns to the left column and moves down one row, using the same 132 px step as
                // the horizontal spacing.
                _position.X = 185;
                _position.Y += xOffset;

            }
            #endregion

            // Both maps bind MoveUp and the other handlers. SetupInputMap uses this screen's map,
            // and SetupInputMap2 uses player 1's map.
            SetupInputMap();
            SetupInputMap2();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }
       

        #region Input Map

        private void SetupInputMap()
        {
            // The device name is built from player 1's controller index, so only that pad drives
            // the screen.
            int gamepadId = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Up, MoveUp, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Down, MoveDown, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Left, MoveLeft, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Right, MoveRight, null);

            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, MoveUp, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, MoveDown, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, MoveLeft, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, MoveRight, null);

            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.A, Select, null);
            // Binding Start to null leaves that button with no handler on this screen.
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.B, GoBack, null);

            InputMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Y, OnYButton, null);
        }

        private void SetupInputMap2()
        {
            // Clears player 1's gameplay bindings for the pad's directions and face buttons, then
            // routes keyboard keys to this screen's handlers through the same player map.
            int gamepadId = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            //Remove select shortcuts for player 1 so it won't conflict with keyboard.
            InputMap gameMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.A, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Down, null, null);

            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);

            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.Y, null, null);
            gameMap.BindCommand(gamepadId, (int)XGamePadDevice.GamePadObjects.B, null, null);
            int keyboardId = InputManager.Instance.FindDevice("keyboard");
            // Keyboard bindings are added only when a keyboard device was found.
            if (keyboardId >= 0)
            {

                // Space and Enter pass Select in the second delegate slot, whereas the movement
                // keys use the first.
                gameMap.BindCommand(keyboardId, (int)Keys.Space, null, Select);
                gameMap.BindCommand(keyboardId, (int)Keys.Enter, null, Select);

                gameMap.BindCommand(keyboardId, (int)Keys.Up, MoveUp, null);
                gameMap.BindCommand(keyboardId, (int)Keys.Left, MoveLeft, null);
                gameMap.BindCommand(keyboardId, (int)Keys.Right, MoveRight, null);
                gameMap.BindCommand(keyboardId, (int)Keys.Down, MoveDown, null);

                gameMap.BindCommand(keyboardId, (int)Keys.Escape, GoBack, null);

                gameMap.BindCommand(keyboardId, (int)Keys.W, MoveUp, null);
                gameMap.BindCommand(keyboardId, (int)Keys.A, MoveLeft, null);
                gameMap.BindCommand(keyboardId, (int)Keys.S, MoveDown, null);
                gameMap.BindCommand(keyboardId, (int)Keys.D, MoveRight, null);
            }
        }
        #endregion

        /// <summary>
        /// B and Escape leave this screen by handing control to Game's splash-finished handler.
        /// </summary>
        private void GoBack()
        {
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        private void OnYButton()
        {
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.LoadLevel("PFOptionsScreen1");
        }

        #region Make the buttons hover when selected

        // Called to reset the button's status
        public void OriginalSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            // Restores whichever tile is current when the callback fires. Moves cancel the pending
            // event before changing _currentSelection, so the restore never lands on the wrong
            // tile.
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }

        /// <summary>
        /// Direct-call overload, used when a move cancels the scheduled world restore and must undo
        /// the enlargement immediately.
        /// </summary>
        public void OriginalWorldSize()
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }

        /// <summary>
        /// Direct-call twin of the scheduled OriginalSize. A move calls it after removing the
        /// scheduled event.
        /// </summary>
        public void OriginalSize()
        {
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }

        /// <summary>
        /// Scheduler-signature overload passed to the schedule in PopWorldSelect.
        /// </summary>
        public void OriginalWorldSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }

        /// <summary>
        /// Enlarges the current tile's highlight by 12% about its centre and schedules OriginalSize
        /// to undo it. The tile must be at its base size when this is called, otherwise the growth
        /// compounds, so every caller restores first.
        /// </summary>
        public void PopLevelSelect()
        {
            // Only one pending restore is tracked because ScheduleID is a single shared slot. This
            // call overwrites any earlier ID, which is why callers remove the old event first.
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, OriginalSize);

            _list[_currentSelection].Size = new Vector2((_list[_currentSelection].Size.X * 1.12f), _list[_currentSelection].Size.Y * 1.12f);

            // The position is saved before shifting, so the restore can put the tile back exactly.
            tempButtonPosition = _list[_currentSelection].Position;

            // Shifts left and up by half the growth. For a 128 px tile the size becomes 143.36, so
            // the tile moves by 7.68 px on each axis and stays centred.
            _list[_currentSelection].Position = new Vector2((_list[_currentSelection].Position.X - (_list[_currentSelection].Size.X - buttonSize.X) / 2), (_list[_currentSelection].Position.Y - (_list[_currentSelection].Size.Y - buttonSize.Y) / 2));
        }

        /// <summary>
        /// Bubble counterpart of PopLevelSelect. A 176 px bubble grows to 197.12 px and shifts by
        /// 10.56 px on each axis.
        /// </summary>
        public void PopWorldSelect()
        {
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, OriginalWorldSize);

            _worldSelectList[_currentWorldSelection].Size = new Vector2((_worldSelectList[_currentWorldSelection].Size.X * 1.12f), _worldSelectList[_currentWorldSelection].Size.Y * 1.12f);

            tempWorldBtnPosition = _worldSelectList[_currentWorldSelection].Position;

            _worldSelectList[_currentWorldSelection].Position = new Vector2((_worldSelectList[_currentWorldSelection].Position.X - (_worldSelectList[_currentWorldSelection].Size.X - worldSelectSize.X) / 2), (_worldSelectList[_currentWorldSelection].Position.Y - (_worldSelectList[_currentWorldSelection].Size.Y - worldSelectSize.Y) / 2));
        }
        #endregion

        #region DPad Movement
        /// <summary>
        /// Every move records _lastCallTime, which restarts OnRender's blink timer so the new
        /// highlight stays steady for a full period.
        /// </summary>
        private void MoveDown()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // From the bubbles, Down enters the grid at tile 0 and returns the bubble row to
            // showing the current world, without the highlight.
            if(_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = false;
                _currentSelection = 0;
                _list[_currentSelection].Visible = true;
                // The bubble's pending restore is done now, as the tile's pop takes its schedule id.
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalWorldSize();

                PopLevelSelect();
                _worldList[_currentWorldSelection].Visible = false;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1; 
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = false;
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                // Moves one row down and wraps within the column: 16 + 7 = 23 is out of range, so
                // 16 - 14 = 2.
                _currentSelection = _currentSelection + 7 < _list.Length ? _currentSelection + 7 : _currentSelection - 14;
                _list[_currentSelection].Visible = true;

                PopLevelSelect();
            }
        }

        /// <summary>
        /// Up from the first row (indices 0 to 6, where selection - 6 &lt;= 0) goes to the bubbles.
        /// Up from a lower row moves one row up. Up while already on the bubbles only restores the
        /// bubble size.
        /// </summary>
        private void MoveUp()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // This runs in both modes. On the bubbles it hides the highlight of the last tile
            // selected.
            _list[_currentSelection].Visible = false;
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);

            if (_currentSelection - 6 <= 0 && !_worldSelection)
            {
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldSelection = true;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;

                PopWorldSelect();
            }
            else if(!_worldSelection)
            { 
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                Game.Instance.SoundGroup.PlaySound("menuclick");
                // This branch runs only when selection - 6 > 0, so it always steps back 7; for
                // example, index 10 goes to 3.
                _currentSelection = _currentSelection - 6 > 0 ? _currentSelection - 7 : _currentSelection + 14;
                _list[_currentSelection].Visible = true;

                PopLevelSelect();
            }
            else
            {
                // Already on the bubbles: the bubble's restore was cancelled above, so do it now.
                OriginalWorldSize();
            }
        }

        private void MoveRight()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // On the bubbles, Right cycles worlds 1 to 2 to 3 to 1 and passes the 1-based world
            // number to GotoLevelSelect.
            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // Wraps at the end: from index 2, (2 + 1) % 3 == 0, so the result is 0.
                _currentWorldSelection = (_currentWorldSelection + 1) % 3 == 0 ? _currentWorldSelection - 2 : _currentWorldSelection + 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;

                PopWorldSelect();
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                // Wraps within the row: index 6 goes to 0, and 13 goes to 7.
                _currentSelection = (_currentSelection + 1) % 7 == 0 ? _currentSelection - 6 : _currentSelection + 1;
                _list[_currentSelection].Visible = true;

                PopLevelSelect();
            }
        }

        private void MoveLeft()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;

            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // Wraps at the start: index 0 goes to 2, and any other index steps down by one.
                _currentWorldSelection = _currentWorldSelection % 3 == 0 ? _currentWorldSelection + 2 : _currentWorldSelection - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;

                PopWorldSelect();
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                // Wraps within the row: index 7 goes to 13, and 0 goes to 6.
                _currentSelection = _currentSelection % 7 == 0 ? _currentSelection + 6 : _currentSelection - 1;
                _list[_currentSelection].Visible = true;

                PopLevelSelect();
            }
        }
         
        #endregion

        /// <summary>
        /// Rendering drives the highlight blink. Each time _tickTime has passed since the last move
        /// or toggle, the current highlight (a bubble or a tile, by mode) flips its visibility, and
        /// the timer restarts.
        /// </summary>
        public override void OnRender( Vector2 offset, RectangleF updateRect )
        {
            _gameTime = Game.Instance.Engine.TorqueTime;
            _elapsedTime = _gameTime - _lastCallTime;
            // The > 0 test skips the start, when _lastCallTime is ahead of the engine time.
            if (_elapsedTime >= _tickTime && _elapsedTime > 0)
            {
                if (_worldSelection)
                {
                    _worldSelectList[_currentWorldSelection].Visible = !_worldSelectList[_currentWorldSelection].Visible;
                }
                else
                {
                    _list[_currentSelection].Visible = !_list[_currentSelection].Visible;
                }
                
                _lastCallTime = Game.Instance.Engine.TorqueTime;
            }
           
            base.OnRender( offset, updateRect );
        }

        private void Select()
        {
            // Indexes the tile actions even on the bubbles, where _currentSelection still points
            // at a tile. Both tile actions return early while _worldSelection is true, so Select
            // does nothing there.
            _actionList[_currentSelection].Invoke();
        }

        #region Actions
        /// <summary>
        /// Starts the selected level. It swaps in the play GUI and resets game state, then records
        /// the level ID (tile + 21), the tile number, and the current and next scene names before
        /// loading the scene file.
        /// </summary>
        private void On_Option1_Select()
        {
            if (_worldSelection)
            {
                return;
            }
            GuiPlay guiPlay = new GuiPlay();
            Game.Instance.SoundGroup.PlaySound("Query");
            GUICanvas.Instance.SetContentControl(guiPlay);
            Game.Instance.GameState.InMenu = false;
            Game.Instance.GameState.LevelComplete = false;
            Game.Instance.GameState.ResetGame();
            // Points parallax at the scene object named "Camera".
            T2DSceneCamera myCam = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            ParallaxManager.Instance.ParallaxTarget = myCam;
            Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
            Game.Instance.GameState.CurrentLevelNum = _currentSelection;
            string newLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 1).ToString() + ".txscene";
            Game.Instance.GameState.CurrentLevel = newLevel;
            // The next level is set for indices 0 to 19. For the last tile, index 20, NextLevel
            // keeps whatever value it held before.
            if (_currentSelection + 2 <= 21)
            {
                Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 2).ToString() + ".txscene";
            }
            // For index 4 this loads data\levels\AFLevel2_5.txscene.
            Game.Instance.SceneLoader.Load(@"data\levels\" + newLevel);
        }
        /// <summary>
        /// Locked tiles get this action, so selecting one leaves the screen unchanged.
        /// </summary>
        private void On_Option2_Select()
        {
            if (_worldSelection)
            {
                return;
            }
        }
        /// <summary>
        /// Plays a sound and shows the credits screen.
        /// </summary>
        private void On_Option3_Select()
        {
            Game.Instance.SoundGroup.PlaySound("fail");
            GuiCreditsScreen guiCreditsScreen = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(guiCreditsScreen);
        }
        private void On_Option4_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions gui = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(gui);
        }
        private void On_Option5_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen gui = new GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(gui);
        }
        /// <summary>
        /// In trial mode this shows the buy screen. Otherwise it plays a click and exits the
        /// engine.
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
        #endregion
    }
}
