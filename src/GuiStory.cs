using System.Linq;
using GarageGames.Torque.GUI;
using GarageGames.Torque.PNG;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D
{
    // Displays a bitmap on the control
    public class GuiStory : GUISceneview, IGUIScreen
    {
        /// <summary>
        /// Buy prompt shown only in trial mode. OnRender toggles it on every frame.
        /// </summary>
        GUIBitmap _buyGame;

        GUITextStyle styleMain = new GUITextStyle();
        GUITextStyle styleLarge = new GUITextStyle();
        GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

        /// <summary>
        /// Constructor setups the control and properties.
        /// </summary>
        public GuiStory()
        {
            GUIStyle mainStyle = new GUIStyle();
            // This screen registers under the name "GuiScore".
            Name = "GuiScore";
            Style = mainStyle;
            Size = new Vector2(1280, 720);    // in level editor we render fullscreen
            Folder = GUICanvas.Instance;

            GUIBitmapStyle topStyleSmall = new GUIBitmapStyle();
            topStyleSmall.SizeToBitmap = true;
            topStyleSmall.PreserveAspectRatio = true;

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft; // Note: The alignment is with respect to the GUIText. Because this
            styleMain.PreserveAspectRatio = true;

            styleLarge = new GUITextStyle();
            styleLarge.FontType = "data\\fonts\\Comic_Sans_36";
            styleLarge.TextColor[CustomColor.ColorBase] = Color.White;
            styleLarge.SizeToText = false;
            styleLarge.Alignment = TextAlignment.JustifyLeft; // Note: The alignment is with respect to the GUIText. Because this
            styleLarge.PreserveAspectRatio = true;                // GUIText is inside a GUISceneview below, this alignment will
                                                                  // be with respect to the GUISceneview and not the whole screen.
            //-----------

             _buyGame = new GUIBitmap();
            // This assigns the bitmapStyle created by the field initializer. The style built later
            // in the constructor is a different instance, so it is not the one used here.
            _buyGame.Style = bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
                
            _buyGame.Size = new Vector2(512, 64);
            _buyGame.Folder = this;
            _buyGame.Visible = false;

            // Every branch sets the same position, so the result does not depend on ClientHeight.
            switch (Game.Instance.GameState.ClientHeight)
            {
                case 480:
                    _buyGame.Position = new Vector2(400, 600);
                    break;
                case 1080:
                    _buyGame.Position = new Vector2(400, 600);
                    break;
                default:
                    _buyGame.Position = new Vector2(400, 600);
                    break;
            }
            //------------

            
            bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = false;
            // The gamepad bindings go on this control's own InputMap, while the keyboard bindings
            // go on player 1's InputMap.
            this.SetupInputMap();
            this.SetupInputMap2();
        }

        /// <summary>
        /// Callback for the input mapping found on 360.
        /// </summary>
        void SetupInputMap()
        {
            string device = "gamepad" + Game.Instance.Player1ControllerIndex;
            int gpad = InputManager.Instance.FindDevice(device);


            InputMap.BreakDelegate breakNorth = null;
            InputMap.MakeDelegate makeNorth = null;
            InputMap.BreakDelegate breakSouth = null;
            InputMap.MakeDelegate makeSouth = null;
            InputMap.BreakDelegate breakWest = null;
            InputMap.MakeDelegate makeWest = null;
            InputMap.BreakDelegate breakEast = null;
            InputMap.MakeDelegate makeEast = null;

            InputMap.MakeDelegate makeStart = null;
            // A advances on release (break), not press, so a button held over from the
            // previous screen does not skip the story.
            InputMap.BreakDelegate breakA = new InputMap.BreakDelegate(this.NextLevel);
            InputMap.MakeDelegate makeA = null;
            InputMap.BreakDelegate breakStart = null;
            InputMap.MakeDelegate makeX = null;
            InputMap.BreakDelegate breakX = new InputMap.BreakDelegate(_OnXButton);
            InputMap.MakeDelegate makeB = null;
            InputMap.BreakDelegate breakB = null;
            InputMap.MakeDelegate makeY = null;
            InputMap.BreakDelegate breakY = null;


            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Up, makeNorth, breakNorth);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Down, makeSouth, breakSouth);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Left, makeWest, breakWest);
            // The D-pad and the shoulder and thumb buttons are bound with null delegates so they
            // do nothing on this screen.
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Right, makeEast, breakEast);

            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.LeftThumbButton, null, null);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.RightThumbButton, null, null);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.LeftShoulder, null, null);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.RightShoulder, null, null);

            // A on release continues to the next level.
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.A, makeA, breakA);

            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Start, null, null);
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.B, null, null);
            // X on release opens the buy screen, but only in trial mode.
            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.X, makeX, breakX);

            base.InputMap.BindCommand(gpad, (int)XGamePadDevice.GamePadObjects.Back, null, null);
        }


        /// <summary>
        /// Used for keyboard input detection.
        /// </summary>
        void SetupInputMap2()
        {
            string pad1 = "gamepad" + Game.Instance.Player1ControllerIndex;
            int gpad1 = InputManager.Instance.FindDevice(pad1);

            // The bindings are added to player 1's map, so Space and Enter continue the story
            // through that map.
            InputMap map = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            int kbind = InputManager.Instance.FindDevice("keyboard");

            // FindDevice returns a negative value when no keyboard is present, and the keyboard
            // bindings are then skipped.
            if (kbind >= 0)
            {
                map.BindCommand(kbind, (int)Keys.Space, null, new InputMap.BreakDelegate(NextLevel));
                map.BindCommand(kbind, (int)Keys.Enter, null, new InputMap.BreakDelegate(NextLevel));
            }

        }

        /// <summary>
        /// Reloads the level that the player just died in.
        /// </summary>
        public void RestartLevel()
        {
            Game.Instance.GameState.Paused = false;
            Game.Instance.EndPause();
            Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
        }

        /// <summary>
        /// Reloads the level in relation to the world number and the level number.
        /// Compared against the total number of levels to see if the player should 
        /// possibly move onto the credits screen.
        /// </summary>
        public void NextLevel()
        {
            // The story flag is cleared before any branch, including the early returns to the
            // splash screen or the buy screen.
            Game.Instance.GameState.InStory = false;
            if (!Guide.IsTrialMode)
            {
                // The game ends only when the save data holds an entry for every level and the
                // current level is the last one. For example, with TotalLevels = 30 that means
                // CurrentLevelID 29.
                if (Game.Instance.SaveData.LevelInfo.Count == Game.Instance.GameState.TotalLevels)
                {
                    if (Game.Instance.GameState.CurrentLevelID == Game.Instance.GameState.TotalLevels - 1)
                    {
                        Game.Instance.OnFinishedLoadSplashGarageGames();
                        return;
                    }
                }
                Game.Instance.GameState.Paused = false;
                Game.Instance.EndPause();
                Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
            }
            else
            {
                // In trial mode, finishing the last trial level leads to the buy screen instead of
                // another level.
                if (Game.Instance.SaveData.TutLevelInfo.Count == Game.Instance.GameState.TotalTrialLevels)
                {
                    if (Game.Instance.GameState.CurrentLevelID == Game.Instance.GameState.TotalTrialLevels - 1)
                    {
                        Game.Instance.SoundGroup.PlaySound("menuclick");
                        GuiBuyScreen buy = new GuiBuyScreen();
                        GUICanvas.Instance.SetContentControl(buy);
                        return;
                    }
                }
                Game.Instance.GameState.Paused = false;
                Game.Instance.EndPause();
                Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
            }
        }

        /// <summary>
        /// Multiple signin screen results in the inputmap callback of X changing.
        /// Variables are not completely segregated in multiple signin, hence this is
        /// required as a passthrough to detect for a x with any input map or any signin
        /// </summary>
        void _OnXButton()
        {
            // Outside trial mode X does nothing.
            if (Guide.IsTrialMode)
            {
                Game.Instance.GameState.ExitOptionOn = false;
                Game.Instance.GameState.InMenu = true;
                // Pauses gameplay before the buy screen takes over the canvas.
                Game.Instance.BeginPause();
                GuiBuyScreen buy = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(buy);
            }
        }

        /// <summary>
        /// Resets the game and returns to the level select screen.
        /// </summary>
        public void BackToMenu()
        {
            Game.Instance.GameState.ResetGame();
            Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
        }

        /// <summary>
        /// Render function for this UI scene.
        /// </summary>
        /// <param name="offset">The offset position that we want to render from (added to control position).</param>
        /// <param name="updateRect">Rectangle to clip rendering to for this control</param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // Visibility follows trial mode on every frame, so it updates as soon as the game is
            // bought.
            if (Guide.IsTrialMode)
            {
                _buyGame.Visible = true;
            }
            else
            {
                _buyGame.Visible = false;
            }

            base.OnRender(offset, updateRect);
        }
    }
}
