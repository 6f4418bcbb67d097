/*
 * Builds a selection screen from a background bitmap and seven child bitmaps, then wires gamepad
 * and keyboard input to a few handlers. The constructor lays out every child and ends by calling
 * the two input setup methods, so the bindings exist as soon as an instance is created. Gamepad
 * actions are bound on the screen's own InputMap, while the keyboard actions and a set of gamepad
 * bindings with no delegates go to player one's InputMap. The handlers hold no selection index of
 * their own; each one calls a single Game method.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace StarterGame2D
{
    public class GuiAdventureSelect1 : GUIBitmap, IGUIScreen
    {
        private GUIBitmap _leftArrow;
        private GUIBitmap _rightArrow;
        private GUIBitmap _adventureGraphic;

        public GuiAdventureSelect1()
        {
            Name = "GuiAdventureSelect1";


            // The screen and every child share this one style object, so a change made to it
            // reaches the background and all seven children alike.
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            style.PreserveAspectRatio = true;
            Style = style;
            Bitmap = "data\\images\\UI\\LevelSelectScreen2";

            // Each child joins this screen by having its Folder set to this. The positions put the
            // back icon top left and put the portals and arrows in matching columns near x 160 and
            // x 950.
            GUIBitmap backbutton = new GUIBitmap();
            backbutton.Style = style;
            backbutton.Bitmap = "data\\images\\UI\\BBackIcon1";
            backbutton.Size = new Vector2(128, 128);
            backbutton.Position = new Vector2(174, 90);
            backbutton.Visible = true;
            backbutton.Folder = this;

            GUIBitmap Portal1 = new GUIBitmap();
            Portal1.Style = style;
            Portal1.Bitmap = "data\\images\\UI\\Theme3";
            Portal1.Size = new Vector2(160, 160);
            Portal1.Position = new Vector2(160, 400);
            Portal1.Visible = true;
            Portal1.Folder = this;

            GUIBitmap Portal2 = new GUIBitmap();
            Portal2.Style = style;
            Portal2.Bitmap = "data\\images\\UI\\SpotOfLuckUnlocked1";
            Portal2.Size = new Vector2(160, 160);
            Portal2.Position = new Vector2(950, 400);
            Portal2.Visible = true;
            Portal2.Folder = this;

            GUIBitmap arrow1 = new GUIBitmap();
            arrow1.Style = style;
            arrow1.Bitmap = "data\\images\\UI\\ArrowLeft1";
            arrow1.Size = new Vector2(140, 140);
            arrow1.Position = new Vector2(160, 310);
            arrow1.Visible = true;
            arrow1.Folder = this;

            GUIBitmap arrow2 = new GUIBitmap();
            arrow2.Style = style;
            arrow2.Bitmap = "data\\images\\UI\\ArrowRight1";
            arrow2.Size = new Vector2(140, 140);
            arrow2.Position = new Vector2(960, 310);
            arrow2.Visible = true;
            arrow2.Folder = this;

            GUIBitmap fish1 = new GUIBitmap();
            fish1.Style = style;
            fish1.Bitmap = "data\\images\\UI\\Theme1";
            fish1.Size = new Vector2(600, 600);
            // At 600 wide from x 340, this image spans 340 to 940, which fills the gap between the
            // left arrow (160 to 300) and the right arrow at 960.
            fish1.Position = new Vector2(340, 86);
            fish1.Visible = true;
            fish1.Folder = this;


            GUIBitmap title1 = new GUIBitmap();
            title1.Style = style;
            title1.Bitmap = "data\\images\\UI\\AdventureSelect1";
            title1.Size = new Vector2(768, 192);
            title1.Position = new Vector2(278, 30);
            title1.Visible = true;
            title1.Folder = this;
            

            // Both input setups run inside the constructor, so each new instance of the screen
            // binds its handlers again.
            SetupInputMap();
            SetupInputMap2();
 
        }

        #region IGUIScreen Members

        /// <summary>
        /// Waking the screen adds nothing, because all layout and input setup already happened in
        /// the constructor.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        #endregion
        /// <summary>
        /// The gamepad is found by name: the string gamepad plus player one's controller index, so
        /// index 0 gives gamepad0. A, B and X are break bindings, so their handlers run on release.
        /// The stick and pad directions are make bindings, so they run on press.
        /// </summary>
        private void SetupInputMap()
        {
            int gamepadIndex = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.A, null, new InputMap.BreakDelegate(On_A));
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.B, null, new InputMap.BreakDelegate(On_B));
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.X, null, new InputMap.BreakDelegate(On_X));
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, new InputMap.MakeDelegate(MoveLeft), null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, new InputMap.MakeDelegate(MoveRight), null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, new InputMap.MakeDelegate(MoveLeft), null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, new InputMap.MakeDelegate(MoveRight), null);
            // Vertical input has no handler on this screen, so up, down and the vertical stick
            // directions are bound with both delegates null.
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            InputMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
 




        }
        /// <summary>
        /// This works on player one's InputMap rather than the screen's own. Every gamepad control
        /// listed here is bound with no delegates, so the gamepad actions come only from the screen
        /// map filled in SetupInputMap.
        /// </summary>
        private void SetupInputMap2()
        {
            int gamepadIndex = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap playerMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.A, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Right, null,null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            playerMap.BindCommand(gamepadIndex, (int)XGamePadDevice.GamePadObjects.X, null, null);

            // The keyboard is optional: a negative index from FindDevice skips all keyboard
            // bindings and leaves gamepad control as the only input.
            int keyboardIndex = InputManager.Instance.FindDevice("keyboard");
            if (keyboardIndex >= 0)
            {
                // Space and Enter confirm on release, like gamepad A. Escape calls On_B on press,
                // while gamepad B acts on release.
                playerMap.BindCommand(keyboardIndex, (int)Keys.Space, null, new InputMap.BreakDelegate(On_A));
                playerMap.BindCommand(keyboardIndex, (int)Keys.Enter, null, new InputMap.BreakDelegate(On_A));
                playerMap.BindCommand(keyboardIndex, (int)Keys.Left, new InputMap.MakeDelegate(MoveLeft), null);
                playerMap.BindCommand(keyboardIndex, (int)Keys.Right, new InputMap.MakeDelegate(MoveRight), null);
                playerMap.BindCommand(keyboardIndex, (int)Keys.Escape, new InputMap.MakeDelegate(On_B), null);
                // A and D repeat the left and right arrow keys.
                playerMap.BindCommand(keyboardIndex, (int)Keys.A, new InputMap.MakeDelegate(MoveLeft), null);
                playerMap.BindCommand(keyboardIndex, (int)Keys.D, new InputMap.MakeDelegate(MoveRight), null);
            }
        }
        /// <summary>
        /// Adds nothing to drawing; it passes the offset and update rectangle straight to
        /// GUIBitmap.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {

            base.OnRender(offset, updateRect);
        }


        /// <summary>
        /// Plays the click before switching screens. Left passes 3 and right passes 2 to
        /// GotoAdventureSelect, so to change which screen each direction reaches, change these
        /// arguments.
        /// </summary>
        private void MoveLeft()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.GotoAdventureSelect(3);
        }

        private void MoveRight()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.GotoAdventureSelect(2);
        }
        /// <summary>
        /// Unlike the moves, this one requests the screen change before it plays its sound.
        /// </summary>
        private void On_A()
        {

            Game.Instance.GotoLevelSelect(1);
            Game.Instance.SoundGroup.PlaySound("Query");
        }

        /// <summary>
        /// Back plays no sound and hands control to the Game method below.
        /// </summary>
        private void On_B()
        {
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        /// <summary>
        /// Bound to gamepad X on the screen map, but its body is empty, so pressing X has no
        /// effect.
        /// </summary>
        private void On_X()
        {

        }

    }



}
