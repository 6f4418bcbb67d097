/*
 * Shows a full-screen tutorial overlay on the GUI canvas. It draws a 650 by 650 picture chosen by
 * the saved tutorial level, plus a buy banner that appears only in trial mode. The constructor
 * builds both bitmaps as children of this view and binds gamepad and keyboard controls on the
 * screen's InputMap. Those controls lead to three exits: reload the current level, swap the canvas
 * content for a new GuiPlay screen, or reset game state and open level select. Each render pass
 * decides which bitmaps show before the base view draws them.
 */
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D
{
    public class GuiTutorial : GUISceneview, IGUIScreen
    {
        #region Private Members

        private GUIText _playerScore1;
        private GUIText _highScore;
        private GUIText _levelText;
        private GUIBitmap _star;
        private GUIBitmap _highStar;
        private GUIBitmap _highScoreImg;
        private GUITextStyle styleMain = new GUITextStyle();
        private GUITextStyle styleLarge = new GUITextStyle();
        private GUIText _currentLevel;

        private GUIBitmap _menuBackground;
        private GUIBitmap _buyGame;

        /// <summary>
        /// This field style is created with defaults when the object is built. The buy banner takes
        /// this one, while the constructor's local of the same name styles the background.
        /// </summary>
        GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public GuiTutorial()
        {
            GUIStyle defaultStyle = new GUIStyle();

            Name = "GuiScore";
            Style = defaultStyle;
            Size = new Vector2(1280, 720);
            Folder = GUICanvas.Instance;

            Vector2 playerScore1LowerCorner = new Vector2(550, 400);
            Vector2 levelScoreLowerCorner = new Vector2(800, 175);

            // This local hides the field of the same name, so inside the constructor only code
            // written as this.bitmapStyle reaches the field.
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = true;
            bitmapStyle.PreserveAspectRatio = true;

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft;
            styleMain.PreserveAspectRatio = true;


            styleLarge = new GUITextStyle();
            styleLarge.FontType = "data\\fonts\\Comic_Sans_36";
            styleLarge.TextColor[CustomColor.ColorBase] = Color.White;
            styleLarge.SizeToText = false;
            styleLarge.Alignment = TextAlignment.JustifyLeft;
            styleLarge.PreserveAspectRatio = true;

            _buyGame = new GUIBitmap();
            // this.bitmapStyle is the field's default-constructed style here, not the local with
            // SizeToBitmap and PreserveAspectRatio set above.
            _buyGame.Style = this.bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
            _buyGame.Size = new Vector2(512, 64);
            _buyGame.Folder = this;
            // The banner starts hidden, and OnRender sets its visibility from trial mode on every
            // draw.
            _buyGame.Visible = false;

            // Every branch sets the same (400, 600), so a client height of 480, 1080 or any other
            // value gives one position.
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

            _menuBackground = new GUIBitmap();
            _menuBackground.Style = bitmapStyle;
            // The saved tutorial level picks the image by suffix; for example, a TutorialLevel of
            // 3 gives data\images\UI\BasicTutorial3.
            _menuBackground.Bitmap = "data\\images\\UI\\BasicTutorial" + Game.Instance.SaveData.TutorialLevel.ToString();
            _menuBackground.Visible = true;
            _menuBackground.Size = new Vector2(650, 650);
            // At (325, 50) with size 650, the picture spans x 325 to 975 and y 50 to 700, inside
            // this view's 1280 by 720 area.
            _menuBackground.Position = new Vector2(325, 50);
            _menuBackground.Layer = 0;
            _menuBackground.Folder = this;

            
            // This replaces the field after the banner has read it, so _buyGame keeps the earlier
            // default style. Only code that reads the field from here on sees SizeToBitmap false.
            this.bitmapStyle = new GUIBitmapStyle();
            this.bitmapStyle.SizeToBitmap = false;

            // Gamepad and keyboard bindings go on this screen's own InputMap, so they leave with
            // the screen and the level's own bindings stay in force.
            SetupInputMap();
            SetupInputMap2();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Binds the Y, A and B buttons of the pad named by Player1ControllerIndex to restart,
        /// close and back to menu, each on press. An index of 0 looks up the device name gamepad0.
        /// </summary>
        private void SetupInputMap()
        {
            // setup the input map.
            int device = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap.BindCommand(
                // this first parameter is the device we're using.
                device,
                (int)XGamePadDevice.GamePadObjects.Y,
                // the final two parameters are delegates. The first is a 'pressed' delegate,
                // the second is a 'released' delegate.
                // In this case, we only care about the down event, so we set the break delegate to null
                new InputMap.MakeDelegate(RestartLevel),
                null );

            InputMap.BindCommand(
                device,
                (int)XGamePadDevice.GamePadObjects.A,
                new InputMap.MakeDelegate(CloseTutorial),
                null);

            InputMap.BindCommand(
                device,
                (int)XGamePadDevice.GamePadObjects.B,
                new InputMap.MakeDelegate(BackToMenu),
                null);
        }

        /// <summary>
        /// Binds keyboard keys on this screen's InputMap, the same map as SetupInputMap uses.
        /// </summary>
        private void SetupInputMap2()
        {
            // setup the input map.
            int device = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap inputMap = InputMap;
            // The keyboard lookup result is checked before use. When it is negative, no keys are
            // bound and only the gamepad bindings remain.
            int keyboard = InputManager.Instance.FindDevice("keyboard");
            if (keyboard >= 0)
            {
                // Space and Enter act on release through the break delegate, whereas Escape and Y
                // act on press.
                inputMap.BindCommand(
                    keyboard,
                    (int)Keys.Space,
                    null,
                    new InputMap.BreakDelegate(CloseTutorial));

                inputMap.BindCommand(
                    keyboard,
                    (int)Keys.Enter,
                    null,
                    new InputMap.BreakDelegate(CloseTutorial));

                inputMap.BindCommand(
                    keyboard,
                    (int)Keys.Escape,
                    new InputMap.MakeDelegate(BackToMenu),
                    null);

                inputMap.BindCommand(
                    keyboard,
                    (int)Keys.Y,
                    new InputMap.MakeDelegate(RestartLevel),
                    null);
            }
        }

        /// <summary>
        /// Clears the paused flag and ends the pause before asking Game to load CurrentLevelNum
        /// again, so the reload is not requested while the game is paused.
        /// </summary>
        public void RestartLevel()
        {
            Game.Instance.GameState.Paused = false;
            Game.Instance.EndPause();

            Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
        }

        /// <summary>
        /// Advances only while the saved LevelInfo count exceeds CurrentLevelID. With a count of
        /// 63, ID 62 passes and becomes 63, while ID 63 fails and nothing changes. The ID and the
        /// loaded level number are separate counters, each raised by one.
        /// </summary>
        public void NextLevel()
        {
            if (Game.Instance.SaveData.LevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
            {
                Game.Instance.GameState.Paused = false;
                Game.Instance.EndPause();

                Game.Instance.GameState.CurrentLevelID++;

                Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
            }
        }

        /// <summary>
        /// Each call builds a fresh GuiPlay and makes it the canvas content in place of this
        /// screen.
        /// </summary>
        public void CloseTutorial()
        {
            GuiPlay guiPlay = new GuiPlay();
            GUICanvas.Instance.SetContentControl(guiPlay);
        }

        /// <summary>
        /// ResetGame runs first. WorldNumber is read after the reset, so the level-select screen
        /// opens for whatever world value the reset leaves. The trial passes 500 instead.
        /// </summary>
        public void BackToMenu()
        {
            Game.Instance.GameState.ResetGame();
            Game.Instance.GotoLevelSelect(Guide.IsTrialMode ? 500 : Game.Instance.GameState.WorldNumber);
        }

        /// <summary>
        /// Visibility is set before base.OnRender, so the same frame draws with it. The background
        /// is forced visible first, so the paused check leaves it visible either way. The banner
        /// follows Guide.IsTrialMode, so leaving trial mode hides it on the next draw.
        /// </summary>
        public override void OnRender(Vector2 offset, GarageGames.Torque.MathUtil.RectangleF updateRect)
        {
            _menuBackground.Visible = true;
            if (Guide.IsTrialMode)
            {
                _buyGame.Visible = true;
            }
            else
            {
                _buyGame.Visible = false;
            }
            if (Game.Instance.GameState.Paused)
            {
                _menuBackground.Visible = true;
            }

            base.OnRender(offset, updateRect);
        }
        #endregion
    }
}
