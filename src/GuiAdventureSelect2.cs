using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework.Input;

namespace StarterGame2D
{
    /// <summary>
    /// A simple example of a custom GUI control.
    /// </summary>
    public class GuiAdventureSelect2 : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// The arrow and centre graphics are kept in fields; the other bitmaps are created in the
        /// constructor and reached only through their Folder.
        /// </summary>
        private GUIBitmap _leftArrow;
        private GUIBitmap _rightArrow;
        private GUIBitmap _adventureGraphic;

        /// <summary>
        /// Default constructor
        /// </summary>
        public GuiAdventureSelect2()
        {
            Name = "GuiAdventureSelect2";

            // One style object is shared by the screen and every child bitmap, so a change to it
            // affects all of them at once.
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            style.PreserveAspectRatio = true;

            Style = style;
            Bitmap = "data\\images\\UI\\LevelSelectScreen2";

            // Each child is parented to this screen by setting its Folder to this; without that it
            // would not be part of the screen.
            GUIBitmap leftGraphic1 = new GUIBitmap();
            leftGraphic1.Style = style;
            leftGraphic1.Bitmap = "data\\images\\UI\\BBackIcon1";
            leftGraphic1.Size = new Vector2(128, 128);
            leftGraphic1.Position = new Vector2(174, 90);
            leftGraphic1.Visible = true;
            leftGraphic1.Folder = this;

            GUIBitmap leftGraphic2 = new GUIBitmap();
            leftGraphic2.Style = style;
            leftGraphic2.Bitmap = "data\\images\\UI\\Theme1";
            leftGraphic2.Size = new Vector2(160, 160);
            leftGraphic2.Position = new Vector2(160, 400);
            leftGraphic2.Visible = true;
            leftGraphic2.Folder = this;

            GUIBitmap rightGraphic2 = new GUIBitmap();
            rightGraphic2.Style = style;
            rightGraphic2.Bitmap = "data\\images\\UI\\Theme3";
            rightGraphic2.Size = new Vector2(160, 160);
            rightGraphic2.Position = new Vector2(950, 400);
            rightGraphic2.Visible = true;
            rightGraphic2.Folder = this;

            GUIBitmap leftArrow = new GUIBitmap();
            leftArrow.Style = style;
            leftArrow.Bitmap = "data\\images\\UI\\ArrowLeft1";
            leftArrow.Size = new Vector2(140, 140);
            leftArrow.Position = new Vector2(160, 310);
            leftArrow.Visible = true;
            leftArrow.Folder = this;

            _leftArrow = leftArrow;

            GUIBitmap rightArrow = new GUIBitmap();
            rightArrow.Style = style;
            rightArrow.Bitmap = "data\\images\\UI\\ArrowRight1";
            rightArrow.Size = new Vector2(140, 140);
            rightArrow.Position = new Vector2(960, 310);
            rightArrow.Visible = true;
            rightArrow.Folder = this;

            _rightArrow = rightArrow;

            // The centre image is 600x600 at (340, 86), so it spans x 340 to 940, between the left
            // arrow at x 160 and the right arrow at x 960.
            GUIBitmap adventureGraphic = new GUIBitmap();
            adventureGraphic.Style = style;
            adventureGraphic.Bitmap = "data\\images\\UI\\SpotOfLuckUnlocked1";
            adventureGraphic.Size = new Vector2(600, 600);
            adventureGraphic.Position = new Vector2(340, 86);
            adventureGraphic.Visible = true;
            adventureGraphic.Folder = this;

            _adventureGraphic = adventureGraphic;

            GUIBitmap topGraphic = new GUIBitmap();
            topGraphic.Style = style;
            topGraphic.Bitmap = "data\\images\\UI\\AdventureSelect1";
            topGraphic.Size = new Vector2(768, 192);
            topGraphic.Position = new Vector2(278, 30);
            topGraphic.Visible = true;
            topGraphic.Folder = this;
            
            // SetupInputMap fills this control's own InputMap; SetupInputMap2 then edits player
            // 1's shared map, so both run on every construction.
            SetupInputMap();
            SetupInputMap2();
        }

        #region IGUIScreen Members

        /// <summary>
        /// IGUIScreen method. Called by the SceneManager when the MainGUI calls GotoScreen.
        /// Use this method to ensure information is up to date on your GUI.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        #endregion

        private void SetupInputMap()
        {
            // The gamepad device name is built from player 1's controller index, so only that
            // controller drives the screen.
            int gamepad = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            //should be bindcommand the right way to do inputs for digital on off 
            //the second arguement is a bitmask, you can find different bitmask values in the 
            // XGamePadDevice.GamePadObjects enum. 
            //For each action that you want to set in the input map, you just need to define it internally 
            // and then bind a kind of behavior to it so that you can get either Off/On or a value of a button press.


            InputMap.MakeDelegate leftDelegate = MoveLeft;
            InputMap.MakeDelegate rightDelegate = MoveRight;



            // A, B and X act on release (break), so a held button fires once when it is let go
            // rather than on press.
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.A, null, On_A);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.B, null, On_B);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.X, null, On_X);

            // Left and right act on press (make), and the left stick and d-pad both call the same
            // handlers.
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, leftDelegate, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, rightDelegate, null);

            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, leftDelegate, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, rightDelegate, null);

            // Up and down on the d-pad and left stick are bound with no handlers, so they do
            // nothing while this screen has input.
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
        }


        /// <summary>
        /// This method is called to setup this.InputMap as this object's own input map.
        /// </summary>
        private void SetupInputMap2()
        {
            int gamepad = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            // These bindings go into player 1's map, not this control's, so they stay after the
            // screen is gone.
            InputMap map = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            // Each gamepad binding set here has null handlers, so that input does nothing through
            // player 1's map.
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, null, null);

            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);

            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.A, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);


            map.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.X, null, null);

            // A negative value means no keyboard was found and no keys are bound.
            int keyboard = InputManager.Instance.FindDevice("keyboard");

            if (keyboard >= 0)
            {
                // Space and Enter confirm on release, in the same way as the gamepad A button.
                map.BindCommand(keyboard, (int)Keys.Space, null, On_A);
                map.BindCommand(keyboard, (int)Keys.Enter, null, On_A);

                map.BindCommand(keyboard, (int)Keys.Left, MoveLeft, null);
                map.BindCommand(keyboard, (int)Keys.Right, MoveRight, null);

                // Escape acts on press, unlike the gamepad B button, which acts on release.
                map.BindCommand(keyboard, (int)Keys.Escape, On_B, null);

                // A and D work as a second pair of left and right keys.
                map.BindCommand(keyboard, (int)Keys.A, MoveLeft, null);
                map.BindCommand(keyboard, (int)Keys.D, MoveRight, null);
            }
        }

        /// <summary>
        /// The rendering handler of the control. We just call the base control here which renders
        /// the control.
        /// </summary>
        /// <param name="offset">The upper left corner of the control in screen space.</param>
        /// <param name="updateRect">The cliprect for the control.</param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);
        }

        private void MoveLeft()
        {
            Game game = Game.Instance;
            game.SoundGroup.PlaySound("menuclick");
            // The neighbours are fixed: left always goes to adventure 1 and right to adventure 3.
            game.GotoAdventureSelect(1);
            
        }

        private void MoveRight()
        {
            Game game = Game.Instance;
            game.SoundGroup.PlaySound("menuclick");
            game.GotoAdventureSelect(3);
        }

        private void On_A()
        {
            // Confirming always opens level selection with the fixed value 4.
            Game.Instance.GotoLevelSelect(4);
            Game.Instance.SoundGroup.PlaySound("Query");
        }

        private void On_B()
        {
            // Back goes to the step that runs after the splash screen finishes loading.
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        private void On_X()
        {
        }
    }
}
