/*
 * Builds and runs the world-3 level-select screen: three world bubbles along the top and a 7-by-3
 * grid of 21 level tiles whose lock state and star counts come from the save data, offset by 42
 * records. Each tile has an always-visible base bitmap plus a hidden highlight overlay; _list
 * keeps the overlays and _actionList the handler run on confirm. Keyboard and gamepad handlers
 * move focus between the bubbles and the grid, flagged by _worldSelection, hiding the old
 * highlight, showing the new one and popping it 12% larger. Each pop schedules a restore whose id
 * lives in GameState.ScheduleID, and OnRender blinks the focused item every _tickTime. Confirming
 * an unlocked tile swaps in the play screen and loads its scene file.
 */
using System.Collections.Generic;


using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Platform;

using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

using StarterGame2D;

namespace StarterGame2D
{
    public class GuiLevelSelect3 : GUIBitmap, IGUIScreen
    {
        private GUIText _levelNumber;
        /// <summary>
        /// Holds only the most recently built unlocked highlight; the per-tile references used for
        /// navigation are kept in _list.
        /// </summary>
        private GUIBitmap _lvlBut;
        private GUIBitmap _lvlLockSelect;
        private GUIBitmap _star;
        private GUIBitmap _backButton;
        private GUIBitmap _worldChosen;
        private GUIBitmap _worldSelected;
        private GUIBitmap _worldUnselect;

        private Vector2 buttonSize;
        private Vector2 tempButtonPosition;

        private Vector2 tempWorldBtnPosition;
        private Vector2 worldSelectSize;
        /// <summary>
        /// Offset of this world's first level in SaveData.LevelInfo: tile i reads its stars from
        /// record 42 + i and is unlocked when record 41 + i is Completed.
        /// </summary>
        private int _startingLevel = 42;


        private int index;
        private int _currentSelection;
        /// <summary>
        /// This initializer runs before the constructor body, so it sees whatever world the game
        /// state held before; the constructor recomputes it after forcing WorldNumber to 3.
        /// </summary>
        private int _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
        private float _elapsedTime;
        private float _timeMultiplier;

        /// <summary>
        /// True while focus is on the world bubbles and false while it is on the level grid; the
        /// screen opens with the bubbles focused.
        /// </summary>
        private bool _worldSelection = true;

        private GUITextStyle styleMain = new GUITextStyle();

        /// <summary>
        /// _worldList holds each world's chosen bubble and _worldSelectList its highlighted
        /// variant; both are indexed by world number minus one.
        /// </summary>
        private GUIBitmap[] _worldList = new GUIBitmap[3];
        private GUIBitmap[] _worldSelectList = new GUIBitmap[3];
        private _action[] _worldAction = new _action[3];

        /// <summary>
        /// Highlight overlays of the 21 tiles in row-major order (slot = row * 7 + column);
        /// navigation toggles their visibility over the base tiles.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[21];

        /// <summary>
        /// Parallel to _list: the handler Select runs for each slot, On_Option1_Select for unlocked
        /// tiles and the empty On_Option2_Select for locked ones.
        /// </summary>
        private _action[] _actionList = new _action[21];


        private Rectangle[] button_rectangle = new Rectangle[21];
        private Rectangle[] world_rectangle = new Rectangle[3];

        private MouseState mouseState = Mouse.GetState();

        private float _gameTime = Game.Instance.Engine.TorqueTime;
        /// <summary>
        /// Starting one unit ahead of the clock delays the first blink toggle in OnRender by that
        /// unit.
        /// </summary>
        private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1.0f;
        /// <summary>
        /// Blink period of the focused highlight, in the same units as Engine.TorqueTime.
        /// </summary>
        private float _tickTime = 500;
        int ticks;

        GUIButton option3 = new GUIButton();

        /// <summary>
        /// Builds every control as a child of this screen (Folder = this), puts only the highlight
        /// overlays into the navigation arrays, and binds input last.
        /// </summary>
        public GuiLevelSelect3()
        {
            // Sets the shared game state to world 3 before anything reads it: the level labels,
            // the visible bubble and the scene names built in On_Option1_Select all depend on
            // these two values.
            Game.Instance.GameState.WorldLevelText = "AFLevel3_";
            Game.Instance.GameState.WorldNumber = 3;
            Name = "GuiMainMenu";
            // Recomputed because the field initializer ran before WorldNumber was set; it is now
            // 2.
            _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;

            GUIBitmapStyle style = new GUIBitmapStyle();
            Style = style;
            Bitmap = "data\\images\\UI\\LevelSelectScreen3";

            //textStyle
            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBlack] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
            styleMain.PreserveAspectRatio = true;

            // Grid origin and cell pitch: tiles sit 132 px apart on both axes, so column 2 of row
            // 1 lands at (185 + 2 * 132, 225 + 132) = (449, 357).
            Vector2 buttonPosition = new Vector2(185, 225);
            buttonSize = new Vector2(128, 128);
            int levelX = 132;
            int levelY = 132;
            int starOffsetX = 32;
            Vector2 starPosition;

            //Upper right + left bubble selector
            //Left Taskbar button
            GUIBitmapStyle btnStyle = new GUIBitmapStyle();
            btnStyle.SizeToBitmap = true;
            btnStyle.PreserveAspectRatio = true;

            // These icon bitmaps get no handlers here; GoBack and OnYButton are reached through
            // the input bindings.
            _backButton = new GUIBitmap()
            {
                Style = btnStyle,
                Bitmap = "data\\images\\UI\\BBackIcon1",
                Size = new Vector2(128, 128),
                Position = new Vector2(174, 90),
                Visible = true,
                Folder = this,
            };

            //Right sideTaskbar button
            GUIBitmap _YButton = new GUIBitmap()
            {
                Style = btnStyle,
                Bitmap = "data\\images\\UI\\YOptions1",
                Size = new Vector2(128, 128),
                Position = new Vector2(964, 90),
                Visible = true,
                Folder = this,
            };

            // Bubbles start at X 366 and step 190 px, so worlds 1 to 3 sit at X 366, 556 and 746.
            Vector2 worldSelectPosition = new Vector2(366, 50);
            worldSelectSize = new Vector2(176, 176);
            int worldSelectOffsetX = 190;
            GUIBitmap _world;

            for (int i = 0; i < 3; i++)
            {
                // Each world gets three stacked bitmaps at one spot: the unselected bubble is
                // always visible, while the chosen and selected variants above it are visible only
                // for the current world.
                _world = new GUIBitmap()
                {
                    Style = btnStyle,
                    Bitmap = "data\\images\\UI\\Level" + (i + 1).ToString() + "Bubble1Unselected",
                    Size = worldSelectSize,
                    Position = worldSelectPosition,
                    Visible = true,
                    Folder = this,
                };
                _worldChosen = new GUIBitmap()
                {
                    Style = btnStyle,
                    Bitmap = "data\\images\\UI\\Level" + (i + 1).ToString() + "Bubble1",
                    Position = worldSelectPosition,
                    Size = worldSelectSize,
                    Visible = (i == Game.Instance.GameState.WorldNumber - 1) ? true : false,
                    Folder = this,
                };

                _worldList[i] = _worldChosen;
                _worldAction[i] = new _action(On_Option2_Select);

                _worldSelected = new GUIBitmap()
                {
                    Style = btnStyle,
                    Bitmap = "data\\images\\UI\\Level" + (i + 1).ToString() + "Bubble1Selected",
                    Position = worldSelectPosition,
                    Size = worldSelectSize,
                    Visible = (i == Game.Instance.GameState.WorldNumber - 1) ? true : false,
                    Folder = this,
                };

                _worldSelectList[i] = _worldSelected;

                // Advanced before the pop below; PopWorldSelect reads the control's own Position,
                // not this local, so the order does not matter.
                worldSelectPosition.X += worldSelectOffsetX;
                // Only world 3's bubble is visible here, and _currentWorldSelection is already 2,
                // so the pop acts on the control just stored in _worldSelectList.
                if (_worldSelected.Visible)
                {
                    PopWorldSelect();
                }
            }

            //LevelSelect
            for (int j = 0; j < 3; j++)// Row
            {
                // index runs from 0 to 20 across both loops and serves both as the array slot and
                // as the level offset into the save data.
                for (int k = 0; k < 7; k++)// Column
                {

                    // Guide.IsTrialMode is tested per tile; in trial mode every tile takes the
                    // locked path whatever the save data says.
                    if (!Guide.IsTrialMode)
                    {
                        //First level is always selectable
                        if (index == 0 && Game.Instance.GameState.WorldNumber == 1)
                        {
                            // This branch and the next build the same unlocked tile, label and
                            // action; they differ only in the test that admits them.
                            GUIBitmap tile = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\Level3Unlocked1",
                                Size = buttonSize,
                                Position = buttonPosition,
                                Visible = true,
                                Folder = this,
                            };

                            _lvlBut = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\Level3Unlocked1High",
                                Position = buttonPosition,
                                Size = buttonSize,
                                Visible = false,
                                Folder = this
                            };

                            _list[index] = _lvlBut;
                            _actionList[index] = new _action(On_Option1_Select);

                            _levelNumber = new GUIText()
                            {
                                Style = styleMain,
                                Position = buttonPosition - new Vector2(0, 15),
                                Size = buttonSize,
                                Visible = true,
                                Folder = this,
                            };

                            // Label reads world-level, so index 5 gives "3-6".
                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString();
                        }
                        //All unlocked levels
                        else if ((Game.Instance.SaveData.LevelInfo.Count > index - 1 + _startingLevel) && Game.Instance.SaveData.LevelInfo[index - 1 + _startingLevel].Completed)
                        {
                            GUIBitmap tile = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\Level3Unlocked1",
                                Size = buttonSize,
                                Position = buttonPosition,
                                Visible = true,
                                Folder = this,
                            };

                            _lvlBut = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\Level3Unlocked1High",
                                Position = buttonPosition,
                                Size = buttonSize,
                                Visible = false,
                                Folder = this
                            };

                            _list[index] = _lvlBut;
                            _actionList[index] = new _action(On_Option1_Select);

                            // Label is shifted 15 px up from the tile origin and spans the tile's
                            // size, centered by styleMain.
                            _levelNumber = new GUIText()
                            {
                                Style = styleMain,
                                Position = buttonPosition - new Vector2(0, 15),
                                Size = buttonSize,
                                Visible = true,
                                Folder = this,
                            };

                            _levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString();

                        }
                        //Locked levels
                        else
                        {
                            GUIBitmap tile = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\LockedLevel3",
                                Size = buttonSize,
                                Position = buttonPosition,
                                Visible = true,
                                Folder = this,
                            };

                            // Locked tiles still store a highlight so focus can land on them;
                            // their action is the empty handler, so confirming does nothing.
                            _lvlLockSelect = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\LevelLockedHigh3",
                                Position = buttonPosition,
                                Size = buttonSize,
                                Visible = false,
                                Folder = this
                            };

                            _list[index] = _lvlLockSelect;
                            _actionList[index] = new _action(On_Option2_Select);

                        }
                    }
                    //Trial mode, all images are locked
                    else
                    {
                        // Stars below are still drawn in trial mode, since that step does not
                        // check IsTrialMode.
                        GUIBitmap tile = new GUIBitmap()
                        {
                            Style = btnStyle,
                            Bitmap = "data\\images\\UI\\LockedLevel3",
                            Size = buttonSize,
                            Position = buttonPosition,
                            Visible = true,
                            Folder = this,
                        };

                        _lvlLockSelect = new GUIBitmap()
                        {
                            Style = btnStyle,
                            Bitmap = "data\\images\\UI\\LevelLockedHigh3",
                            Position = buttonPosition,
                            Size = buttonSize,
                            Visible = false,
                            Folder = this
                        };

                        _list[index] = _lvlLockSelect;
                        _actionList[index] = new _action(On_Option2_Select);


                    }

                    // Stars read the tile's own record, 42 + index, only if it exists; each is 32
                    // px wide and placed 32 px apart from (16, 70) inside the tile, so 3 stars on
                    // the first tile land at X 201, 233 and 265, Y 295.
                    starPosition = buttonPosition + new Vector2(16f, 70f);
                    //Stars
                    if (Game.Instance.SaveData.LevelInfo.Count > (index + _startingLevel))
                    {
                        for (int s = 0; s < Game.Instance.SaveData.LevelInfo[index + _startingLevel].Stars; s++)
                        {
                            _star = new GUIBitmap()
                            {
                                Style = btnStyle,
                                Bitmap = "data\\images\\UI\\Star1",
                                Position = starPosition,
                                Size = new Vector2(32, 32),
                                Visible = true,
                                Folder = this
                            };
                            starPosition.X += starOffsetX;

                        }
                    }

                    index++;
                    buttonPosition.X += levelX;
                }
                // After each 7 tiles, return to the left column and drop one row.
                buttonPosition.X = 185;
                buttonPosition.Y += levelY;
            }
            // Binding runs after all controls exist because the handlers index _list and
            // _worldSelectList.
            SetupInputMap();
            SetupInputMap2();

        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        /// <summary>
        /// Binds to this control's own InputMap, with every handler in the third argument; Start is
        /// bound with no handler at all.
        /// </summary>
        private void SetupInputMap()
        {
            //adding to the inputmap in this way has no effect, InputMap.Empty supports
            //EventMapping action mapping only.
            int gamepadIndex = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Up, MoveUp, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Down, MoveDown, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, MoveLeft, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, MoveRight, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, MoveUp, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, MoveDown, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, MoveLeft, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, MoveRight, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.A, Select, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.B, GoBack, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Y, OnYButton, null);
        }

        /// <summary>
        /// Works on player 1's InputMap, found by the same controller index as the gamepad device.
        /// Gamepad objects are bound here with both delegates null, while the keyboard gets the
        /// live handlers.
        /// </summary>
        private void SetupInputMap2() //This is the one thats working
        {
            int gamepadIndex = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap inputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.A, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Down, null, null);

            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);

            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);

            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.X, null, null);
            inputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Start, null, null);


            int KeyboardIndex = InputManager.Instance.FindDevice("keyboard");

            // A FindDevice result below zero means no keyboard was found, and then no keys are
            // bound.
            if (KeyboardIndex >= 0)
            {
                // Select is passed in the fourth delegate slot while the move and back handlers
                // use the third, so confirm is tied to the other key transition.
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Space, null, Select);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Enter, null, Select);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Up, MoveUp, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Left, MoveLeft, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Right, MoveRight, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Down, MoveDown, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.Escape, GoBack, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.W, MoveUp, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.A, MoveLeft, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.S, MoveDown, null);
                inputMap.BindCommand(KeyboardIndex, (int)Keys.D, MoveRight, null);

            }

            int MouseIndex = InputManager.Instance.FindDevice("mouse");

        }

        /// <summary>
        /// Leaves this screen through Game.OnFinishedLoadSplashGarageGames; nothing on this screen
        /// is reset first.
        /// </summary>
        private void GoBack()
        {
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        /// <summary>
        /// Plays the confirmation sound, then loads the options screen by level name.
        /// </summary>
        private void OnYButton()
        {
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.LoadLevel("PFOptionsScreen1");
        }

        /// <summary>
        /// Schedule callback for PopLevelSelect: it undoes the pop on whichever tile
        /// _currentSelection names when it fires, so the index must not change while a restore is
        /// pending unless that restore is cancelled first.
        /// </summary>
        public void OriginalSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }
        /// <summary>
        /// Direct form called by the move handlers before they change _currentSelection; if the
        /// scheduled restore already ran, this writes the same size and saved position again.
        /// </summary>
        public void OriginalSize()
        {
            _list[_currentSelection].Size = buttonSize;
            _list[_currentSelection].Position = tempButtonPosition;
        }
        /// <summary>
        /// Direct counterpart for the bubbles, using tempWorldBtnPosition saved by PopWorldSelect.
        /// </summary>
        public void OriginalWorldSize()
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }
        /// <summary>
        /// Schedule callback for PopWorldSelect, acting on whichever bubble _currentWorldSelection
        /// names when it fires.
        /// </summary>
        public void OriginalWorldSize(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _worldSelectList[_currentWorldSelection].Size = worldSelectSize;
            _worldSelectList[_currentWorldSelection].Position = tempWorldBtnPosition;
        }

        /// <summary>
        /// Enlarges the focused tile by 12% around its center and schedules its restore 241 time
        /// units later. Size is scaled from the current size, so a tile must be restored before it
        /// is popped again, or the growth compounds and the saved position is overwritten. Example:
        /// 128 becomes 143.36, the offset is (143.36 - 128) / 2 = 7.68, and a tile at (185, 225)
        /// moves to (177.32, 217.32).
        /// </summary>
        public void PopLevelSelect()
        {
            // Only one id is kept, shared with PopWorldSelect, so each pop replaces the id of any
            // earlier pending restore.
            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(241, OriginalSize); //Original size 241

            _list[_currentSelection].Size = new Vector2(_list[_currentSelection].Size.X * 1.12f, _list[_currentSelection].Size.Y * 1.12f);
            tempButtonPosition = _list[_currentSelection].Position;
            _list[_currentSelection].Position = new Vector2(_list[_currentSelection].Position.X - (_list[_currentSelection].Size.X - buttonSize.X) / 2,
                                                            _list[_currentSelection].Position.Y - (_list[_currentSelection].Size.Y - buttonSize.Y) / 2);
        }
        /// <summary>
        /// Same pop for a world bubble: 176 grows to 197.12 and shifts by 10.56, so world 3's
        /// bubble at (746, 50) is drawn at (735.44, 39.44).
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
        /// From the bubbles, moves focus to the first tile; within the grid, moves one row down and
        /// wraps from the bottom row to the top of the same column.
        /// </summary>
        private void MoveDown()
        {
            // Resetting the blink timer keeps the newly shown highlight visible for a full period.
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            if (_worldSelection)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                //goto level select
                _worldSelection = false;
                _currentSelection = 0;
                _list[_currentSelection].Visible = true;
                // The bubble's pending restore is done now, as the tile's pop takes its schedule id.
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalWorldSize();
                PopLevelSelect();
                // Gives the chosen bubble back to the world this screen shows (index WorldNumber -
                // 1) and hides the selected highlight, since focus is leaving the bubbles.
                _worldList[_currentWorldSelection].Visible = false;
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = false;
                return;
            }

            Game.Instance.SoundGroup.PlaySound("menuclick");


            // Hide, cancel and restore the old tile before the index changes, because OriginalSize
            // acts on _currentSelection.
            _list[_currentSelection].Visible = false;
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
            OriginalSize();

            // Down by 7 slots with wrap: 9 goes to 16, while 15 + 7 = 22 is out of range, so 15
            // goes to 1.
            _currentSelection = _currentSelection + 7 < _list.Length ? _currentSelection + 7 : _currentSelection - 14;

            _list[_currentSelection].Visible = true;
            PopLevelSelect();
        }
        /// <summary>
        /// From the top row (slots 0 to 6), moves focus up to the bubbles; from lower rows, moves
        /// up 7 slots; while on the bubbles, focus stays put.
        /// </summary>
        private void MoveUp()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
            // Runs in every mode, so it also hides the tile highlight while the bubbles are
            // focused.
            _list[_currentSelection].Visible = false;
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);

            if (_currentSelection - 6 <= 0 && !_worldSelection)// We are on the edge of the list and we need to change the level selected                                                              
            {
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                Game.Instance.SoundGroup.PlaySound("menuclick");
                //goto world select
                _worldSelection = true;
                // Focus always returns to this screen's own world bubble, which is then shown and
                // popped.
                _currentWorldSelection = Game.Instance.GameState.WorldNumber - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();
            }
            else if (!_worldSelection)
            {
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();
                Game.Instance.SoundGroup.PlaySound("menuclick");
                // Only slots 7 and above reach here, so for example 10 becomes 3.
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
        /// <summary>
        /// On the bubbles, steps to the next world with wrap and hands off to that world's level
        /// select; in the grid, steps one column right and wraps within the row.
        /// </summary>
        private void MoveRight()
        {
            _lastCallTime = Game.Instance.Engine.TorqueTime;

            if (_worldSelection)
            {
                //Play sound
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _worldList[_currentWorldSelection].Visible = false;
                _worldSelectList[_currentWorldSelection].Visible = false;
                // 2 wraps to 0; 0 and 1 step up by one.
                _currentWorldSelection = ((_currentWorldSelection + 1) % 3) == 0 ? _currentWorldSelection - 2 : _currentWorldSelection + 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();
                // Passes a 1-based world number, so index 0 gives world 1.
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);

            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                // (c + 1) % 7 == 0 marks the last column: 6 goes to 0 and 13 to 7; other slots add
                // one.
                _currentSelection = ((_currentSelection + 1) % 7) == 0 ? _currentSelection - 6 : _currentSelection + 1;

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
                // 0 wraps to 2; 1 and 2 step down by one.
                _currentWorldSelection = (_currentWorldSelection % 3) == 0 ? _currentWorldSelection + 2 : _currentWorldSelection - 1;
                _worldList[_currentWorldSelection].Visible = true;
                _worldSelectList[_currentWorldSelection].Visible = true;
                PopWorldSelect();
                Game.Instance.GotoLevelSelect(_currentWorldSelection + 1);
                //change world
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                _list[_currentSelection].Visible = false;
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                OriginalSize();

                // c % 7 == 0 marks the first column: 7 goes to 13 and 14 to 20; other slots
                // subtract one.
                _currentSelection = (_currentSelection % 7) == 0 ? _currentSelection + 6 : _currentSelection - 1;

                _list[_currentSelection].Visible = true;
                PopLevelSelect();
            }
        }

        /// <summary>
        /// Blinks the focused item: once _tickTime has passed since the last move or toggle, it
        /// flips the visibility of the selected bubble or of the tile highlight, then restarts the
        /// timer.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            _gameTime = Game.Instance.Engine.TorqueTime;

            _elapsedTime = _gameTime - _lastCallTime;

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

                // Restarting from the current time makes the toggles recur every _tickTime; the
                // move handlers restart it as well.
                _lastCallTime = Game.Instance.Engine.TorqueTime;
            }


            base.OnRender(offset, updateRect);
        }

        /// <summary>
        /// Runs the tile action at _currentSelection even while the bubbles have focus;
        /// On_Option1_Select then does nothing because it checks _worldSelection, and locked tiles
        /// map to the empty handler.
        /// </summary>
        private void Select()
        {
            _actionList[_currentSelection]();
        }

        /// <summary>
        /// Starts the chosen level: swaps in the play screen, resets the game state, points
        /// parallax at the scene camera, records the level id and scene names, then loads the
        /// scene.
        /// </summary>
        private void On_Option1_Select()
        {
            if (!_worldSelection)
            {
                StarterGame2D.GuiPlay playScreen = new StarterGame2D.GuiPlay();
                Game.Instance.SoundGroup.PlaySound("Query");
                GUICanvas.Instance.SetContentControl(playScreen);

                Game.Instance.GameState.InMenu = false;
                Game.Instance.GameState.LevelComplete = false;
                Game.Instance.GameState.ResetGame();

                T2DSceneCamera cam = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
                ParallaxManager.Instance.ParallaxTarget = cam;

                // The level id matches the stars record, so slot 4 gives id 46 and scene
                // "AFLevel3_5.txscene".
                Game.Instance.GameState.CurrentLevelID = this._currentSelection + _startingLevel;
                Game.Instance.GameState.CurrentLevelNum = this._currentSelection;
                string LevelString = Game.Instance.GameState.WorldLevelText + (_currentSelection + 1).ToString() + ".txscene";
                Game.Instance.GameState.CurrentLevel = LevelString;
                // The next scene is set for slots 0 to 19; for the last slot, 20, NextLevel keeps
                // whatever value it held before.
                if (_currentSelection + 2 <= 21)
                {
                    Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 2).ToString() + ".txscene";
                }

                // The path is data\levels\ plus the scene name built above.
                Game.Instance.SceneLoader.Load(@"data\levels\" + LevelString);
            }

        }
        /// <summary>
        /// No-op action: locked tiles and world bubbles are given this handler, so confirming them
        /// does nothing.
        /// </summary>
        private void On_Option2_Select()
        {
        }
        /// <summary>
        /// Plays the fail sound, then shows the credits screen.
        /// </summary>
        private void On_Option3_Select()
        {

            Game.Instance.SoundGroup.PlaySound("fail");
            StarterGame2D.GuiCreditsScreen creditsScreen = new StarterGame2D.GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(creditsScreen);

        }
        /// <summary>
        /// Plays a click, then shows the instructions screen.
        /// </summary>
        private void On_Option4_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");

            StarterGame2D.GuiInstructions instructionsScreen = new StarterGame2D.GuiInstructions();
            GUICanvas.Instance.SetContentControl(instructionsScreen);
        }
        /// <summary>
        /// Plays a click, then shows the buy screen.
        /// </summary>
        private void On_Option5_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");

            StarterGame2D.GuiBuyScreen buyScreen = new StarterGame2D.GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(buyScreen);
        }
        /// <summary>
        /// In trial mode, shows the buy screen; otherwise, exits the engine.
        /// </summary>
        private void On_Option6_Select()
        {
            if (Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                StarterGame2D.GuiBuyScreen buyScreen = new StarterGame2D.GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(buyScreen);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();
            }
        }

        /// <summary>
        /// Parameterless handler type stored in the tile and world action arrays.
        /// </summary>
        public delegate void _action();
    }

}
