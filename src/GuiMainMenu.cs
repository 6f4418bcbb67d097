/*
 * A full-screen bitmap menu driven by the player 1 gamepad. Up and down move a highlight through
 * parallel arrays, hiding the old bitmap in _list and showing the new one. The selection index
 * wraps modulo index. The A button runs the _actionList delegate at the current selection. Each
 * option handler plays a sound and swaps the canvas content to another screen. Some handlers first
 * read the "playerscore" save data or branch on trial mode.
 */
using System;
using System.Linq;
using GarageGames.Torque.XNA;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Platform;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using GarageGames.Torque.SceneGraph;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
    public class GuiMainMenu : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Codes passed to BindCommand for the gamepad device; the pad and stick variants of up and
        /// down share MoveUp and MoveDown.
        /// </summary>
        private const int PadUp = 1;
        private const int PadDown = 2;
        private const int StickUp = 65536;
        private const int StickDown = 131072;
        private const int PadA = 1024;
        private const int PadStart = 16;
        private const int PadB = 2048;

        private GUIButton option3 = new GUIButton();
        /// <summary>
        /// Count of usable menu entries. MoveUp and MoveDown wrap modulo it, so it must be between
        /// 1 and 6, the array length, before any navigation.
        /// </summary>
        int index;
        private bool _showBuy;
        /// <summary>
        /// Parallel to _actionList: entry i is the highlight bitmap for option i, and
        /// _actionList[i] is its handler.
        /// </summary>
        GUIBitmap[] _list = new GUIBitmap[6];
        private int _currentSelection = 0;
        _action[] _actionList = new _action[6];

        public GuiMainMenu()
            : base()
        {
            this.Name = "GuiMainMenu";
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            this.Style = bitmapStyle;
            this.Bitmap = "data\\images\\UI\\thanksscreen";
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        private void SetupInputMap()
        {
            // The device name is built from the controller index, e.g. index 0 gives "gamepad0".
            int gamepadDevice = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            this.InputMap.BindCommand(gamepadDevice, PadUp, MoveUp, null);
            this.InputMap.BindCommand(gamepadDevice, PadDown, MoveDown, null);
            this.InputMap.BindCommand(gamepadDevice, StickUp, MoveUp, null);
            this.InputMap.BindCommand(gamepadDevice, StickDown, MoveDown, null);
            this.InputMap.BindCommand(gamepadDevice, PadA, null, Select);
            this.InputMap.BindCommand(gamepadDevice, PadStart, null, null);
            this.InputMap.BindCommand(gamepadDevice, PadB, null, null);
        }

        private void MoveDown()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            // The old highlight is hidden before the index changes, since the old index is no
            // longer known afterwards.
            _list[_currentSelection].Visible = false;
            // Example with index 4: selection 3 becomes 4, and 4 % 4 wraps it to 0.
            _currentSelection = (++_currentSelection) % (index);
            _list[_currentSelection].Visible = true;
        }

        private void MoveUp()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            _list[_currentSelection].Visible = false;
            // From 0 the selection jumps to index - 1, e.g. 3 with index 4. Otherwise it
            // decrements, and the modulo leaves the already-smaller value unchanged.
            _currentSelection = _currentSelection > 0 ? (--_currentSelection) % (index) : (index) -1;
            _list[_currentSelection].Visible = true;
        }
        
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);
        }

        void Select()
        {
            // Runs the handler at the same position as the visible highlight.
            _actionList[_currentSelection]();
        }

        void On_Option1_Select()
        {
            GuiPlay _play = new GuiPlay();
            Game.Instance.SoundGroup.PlaySound("fail");
            GUICanvas.Instance.SetContentControl(_play);
            // The menu and level flags are cleared and the level ID is reset before the first
            // level is loaded below.
            Game.Instance.GameState.InMenu = false;
            Game.Instance.GameState.LevelComplete = false;
            Game.Instance.GameState.CurrentLevelID = 0;
            Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
           

            // Find the main camera
            T2DSceneCamera mainCamera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");

            // The parallax target is set to the camera named "Camera" before the scene loads.
            ParallaxManager.Instance.ParallaxTarget = mainCamera;
            Game.Instance.SceneLoader.Load("data\\levels\\AFLevel1_1.txscene");
        }

        void On_Option2_Select()
        {
            // The full version shows the score screen; trial mode shows the purchase variant
            // instead.
            if (!Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiGameOver screen = new GuiGameOver();
                GUICanvas.Instance.SetContentControl(screen);
                try
                {
                    Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
                    // Sorts ascending by Score, so the Reverse below leaves the highest score
                    // first.
                    Game.Instance.SaveData.Scores.Sort((HighScore s1, HighScore s2) =>
                            {
                                return s1.Score.CompareTo(s2.Score);
                            });
            
                    Game.Instance.SaveData.Scores.Reverse();
                }
                catch
                {
                    // Any failure while reading or sorting replaces the data with a fresh
                    // SaveData, so the screen still has an object to show.
                    Game.Instance.SaveData = new SaveData();
                }
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiGameOverPurchase screen = new GuiGameOverPurchase();
                GUICanvas.Instance.SetContentControl(screen);
            }
        }
        void On_Option3_Select()
        {
            Game.Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
            GuiLevelSelect1 screen = new GuiLevelSelect1();
            GUICanvas.Instance.SetContentControl(screen);
        }

        void On_Option4_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiInstructions screen = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(screen);
        }

        void On_Option5_Select()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            GuiBuyScreen screen = new GuiBuyScreen();
            GUICanvas.Instance.SetContentControl(screen);
        }

        void On_Option6_Select()
        {
            // In trial mode this option opens the buy screen; in the full version it exits the
            // engine.
            if (Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                GuiBuyScreen screen = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(screen);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");
                TorqueEngineComponent.Instance.Exit();
            }
        }

        /// <summary>
        /// Signature shared by every handler in _actionList: no arguments and no return value.
        /// </summary>
        public delegate void _action();
    }
}
