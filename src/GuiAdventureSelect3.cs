/*
 * Builds a full-screen adventure select page from one background bitmap and seven child bitmaps at
 * fixed pixel positions, and routes input to page navigation. The constructor lays out the
 * children and then binds input twice. SetupInputMap wires gamepad buttons through this control's
 * own InputMap using parallel arrays. SetupInputMap2 binds player 1's InputMap, giving its gamepad
 * objects no handlers and mapping keyboard keys to the same handlers. Left and right call
 * Game.Instance.GotoAdventureSelect with pages 2 and 1, back goes to
 * Game.Instance.OnFinishedLoadSplashGarageGames, and confirm only plays a sound.
 */
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.XNA;
using GarageGames.Torque.TorqueScript;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Materials;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.MathUtil;

namespace StarterGame2D
{
    public class GuiAdventureSelect3 : GUIBitmap, IGUIScreen
    {
        private GUIBitmap _leftArrow;
        private GUIBitmap _rightArrow;
        private GUIBitmap _adventureGraphic;

        /// <summary>
        /// Creates each child once and keeps no reference to it; the children are reachable only
        /// through this control as their Folder, so changing one later needs a field.
        /// </summary>
        public GuiAdventureSelect3()
        {
            Name = "GuiAdventureSelect3";

            //setup the styles
            GUIBitmapStyle style = new GUIBitmapStyle();
            // The same style instance goes to this screen and to every child below, so editing a
            // property on it changes all eight bitmaps at once.
            style.SizeToBitmap = true;
            style.PreserveAspectRatio = true;
            Style = style;

            Bitmap = "data\\images\\UI\\LevelSelectScreen2";


            GUIBitmap backIcon = new GUIBitmap();
            backIcon.Style = style;
            backIcon.Bitmap = "data\\images\\UI\\BBackIcon1";
            backIcon.Size = new Vector2(128, 128);
            backIcon.Position = new Vector2(174, 90);
            backIcon.Visible = true;
            // Setting Folder to this screen attaches the icon as its child, the same way every
            // bitmap below is attached.
            backIcon.Folder = this;

            GUIBitmap spotOfLuckIcon = new GUIBitmap();
            spotOfLuckIcon.Style = style;
            spotOfLuckIcon.Bitmap = "data\\images\\UI\\SpotOfLuckUnlocked1";
            spotOfLuckIcon.Size = new Vector2(160, 160);
            spotOfLuckIcon.Position = new Vector2(160, 400);
            spotOfLuckIcon.Visible = true;
            spotOfLuckIcon.Folder = this;

            GUIBitmap reverseIcon = new GUIBitmap();
            reverseIcon.Style = style;
            reverseIcon.Bitmap = "data\\images\\UI\\Theme1";
            reverseIcon.Size = new Vector2(160, 160);
            reverseIcon.Position = new Vector2(950, 400);
            reverseIcon.Visible = true;
            reverseIcon.Folder = this;

            GUIBitmap arrowLeft = new GUIBitmap();
            arrowLeft.Style = style;
            arrowLeft.Bitmap = "data\\images\\UI\\ArrowLeft1";
            arrowLeft.Size = new Vector2(140, 140);
            // Both arrows sit on the row at y 310; at 140 pixels wide the left one spans x 160 to
            // 300 and the right one x 960 to 1100.
            arrowLeft.Position = new Vector2(160, 310);
            arrowLeft.Visible = true;
            arrowLeft.Folder = this;

            GUIBitmap arrowRight = new GUIBitmap();
            arrowRight.Style = style;
            arrowRight.Bitmap = "data\\images\\UI\\ArrowRight1";
            arrowRight.Size = new Vector2(140, 140);
            arrowRight.Position = new Vector2(960, 310);
            arrowRight.Visible = true;
            arrowRight.Folder = this;

            GUIBitmap spotOfLuck = new GUIBitmap();
            spotOfLuck.Style = style;
            spotOfLuck.Bitmap = "data\\images\\UI\\Theme3";
            spotOfLuck.Size = new Vector2(600, 600);
            // The 600x600 centre image covers x 340 to 940, which fits between the left arrow
            // ending at 300 and the right arrow starting at 960.
            spotOfLuck.Position = new Vector2(340, 86);
            spotOfLuck.Visible = true;
            spotOfLuck.Folder = this;

            GUIBitmap adventureSelect1 = new GUIBitmap();
            adventureSelect1.Style = style;
            adventureSelect1.Bitmap = "data\\images\\UI\\AdventureSelect1";
            adventureSelect1.Size = new Vector2(768, 192);
            // The banner is 768 wide from x 278, so it spans x 278 to 1046 along the top.
            adventureSelect1.Position = new Vector2(278, 30);
            adventureSelect1.Visible = true;
            adventureSelect1.Folder = this;

            // The first call binds into this control's InputMap and the second into the InputMap
            // of player 1 from PlayerManager, so gamepad and keyboard handlers end up in different
            // maps.
            SetupInputMap();       
            SetupInputMap2();
        }

        /// <summary>
        /// Specifies that were entering this GUI, passes in the list of parents that should be visible while this GUI
        /// is displayed.
        /// </summary>
        /// <param name="mainGUI">The GuiMain that is calling this function</param>
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        /// <summary>
        /// Binds eleven gamepad commands from four parallel arrays, where index i of each array
        /// forms one binding. For example, index 5 pairs the gamepad with the D-pad Left object,
        /// MoveLeft as the make handler and no break handler. The arrays must keep the same length
        /// and order, because the loop walks deviceCodes.Length and reads the other three at the
        /// same index.
        /// </summary>
        private void SetupInputMap()
        {
            // The device name is built from the controller index, so index 0 looks up "gamepad0".
            int controlDeviceID =
                InputManager.Instance.FindDevice("gamepad" +
                                                 Game.Instance.Player1ControllerIndex);
            int[] deviceCodes =
                {controlDeviceID, controlDeviceID, controlDeviceID,                                     // A | B | X
                 controlDeviceID, controlDeviceID, controlDeviceID, controlDeviceID,                   // Left Right
                 controlDeviceID, controlDeviceID, controlDeviceID, controlDeviceID};                  // Up Down
            int[] buttonCodes =
                {(int)XGamePadDevice.GamePadObjects.A, (int)XGamePadDevice.GamePadObjects.B, (int)XGamePadDevice.GamePadObjects.X,
                 (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, (int)XGamePadDevice.GamePadObjects.Left, (int)XGamePadDevice.GamePadObjects.Right,
                 (int)XGamePadDevice.GamePadObjects.Up, (int)XGamePadDevice.GamePadObjects.Down, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, (int)XGamePadDevice.GamePadObjects.LeftThumbDown};
            // Stick and D-pad left and right call the move handlers on make, so a press changes
            // page at once; up and down get no handler at all.
            InputMap.MakeDelegate[] makeMethods = {null, null, null,
                                                   new InputMap.MakeDelegate(MoveLeft), new InputMap.MakeDelegate(MoveRight),
                                                   new InputMap.MakeDelegate(MoveLeft), new InputMap.MakeDelegate(MoveRight),
                                                   null, null, null, null };
            // The face buttons act on break rather than make, so A, B and X fire when the button
            // is released.
            InputMap.BreakDelegate[] breakMethods = {new InputMap.BreakDelegate(On_A), new InputMap.BreakDelegate(On_B), new InputMap.BreakDelegate(On_X), 
                                                     null, null, null, null,
                                                     null, null, null, null };

            // Store the commands in our input map
            for (int i = 0; i < deviceCodes.Length; i++)
                InputMap.BindCommand(deviceCodes[i], buttonCodes[i], makeMethods[i], breakMethods[i]);
        }

        /// <summary>
        /// Every gamepad object here is bound in player 1's map with both delegates null, so none
        /// of them triggers anything through that map; only the keyboard keys get handlers.
        /// </summary>
        private void SetupInputMap2()
        {
            int controlDeviceID =
                InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);
            InputMap inputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;

            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.A, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Left, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Right, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Up, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.Down, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
            inputMap.BindCommand(controlDeviceID, (int)XGamePadDevice.GamePadObjects.X, null, null);

            //setup the keyboard
            int keyboardDevice = InputManager.Instance.FindDevice("keyboard");
            // FindDevice gives a negative id when no keyboard is found, and then no keys are
            // bound.
            if (keyboardDevice >= 0)
            {
                // Space and Enter confirm on release, matching gamepad A.
                inputMap.BindCommand(keyboardDevice, (int)Keys.Space, null, new InputMap.BreakDelegate(On_A));
                inputMap.BindCommand(keyboardDevice, (int)Keys.Enter, null, new InputMap.BreakDelegate(On_A));
                inputMap.BindCommand(keyboardDevice, (int)Keys.Left, new InputMap.MakeDelegate(MoveLeft), null);
                inputMap.BindCommand(keyboardDevice, (int)Keys.Right, new InputMap.MakeDelegate(MoveRight), null);
                // Escape runs On_B on press, while gamepad B runs it on release.
                inputMap.BindCommand(keyboardDevice, (int)Keys.Escape, new InputMap.MakeDelegate(On_B), null);
                // A and D repeat the arrow keys for left and right.
                inputMap.BindCommand(keyboardDevice, (int)Keys.A, new InputMap.MakeDelegate(MoveLeft), null);
                inputMap.BindCommand(keyboardDevice, (int)Keys.D, new InputMap.MakeDelegate(MoveRight), null);
            }
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);
        }

        /// <summary>
        /// Plays the click and then asks Game to show adventure select page 2.
        /// </summary>
        private void MoveLeft()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.GotoAdventureSelect(2);
        }

        /// <summary>
        /// Right leads to page 1 in the same way.
        /// </summary>
        private void MoveRight()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.GotoAdventureSelect(1);
        }

        /// <summary>
        /// Confirm only plays a sound; nothing is started from this page.
        /// </summary>
        private void On_A()
        {
            Game.Instance.SoundGroup.PlaySound("Thud2");
        }

        /// <summary>
        /// Back leaves through Game.Instance.OnFinishedLoadSplashGarageGames, the same call
        /// GuiBuyScreen makes after a completed level.
        /// </summary>
        private void On_B()
        {
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        /// <summary>
        /// X is bound on release but does nothing.
        /// </summary>
        private void On_X()
        {
        }
    }
}
