/*
 * Shows a full-screen image sized to its bitmap and waits for an accept input: A or Back on player
 * one's gamepad, or A, Enter or Escape on the keyboard, ends the pause and continues through
 * OnFinishedLoadSplashGarageGames.
 */
namespace StarterGame2D
{
    using GarageGames.Torque.GUI;
    using GarageGames.Torque.Sim;
    using Microsoft.Xna.Framework.Input;
    using GarageGames.Torque.Platform;

    class GuiThankScreen : GUIBitmap, IGUIScreen
    {
        public GuiThankScreen()
        {
            Name = "GuiThankScreen";
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            Style = style;
            Bitmap = "data\\images\\UI\\ThanksScreen";
            SetupInputMap();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        void SetupInputMap()
        {
            // The bindings use Player1ControllerIndex as it is when the screen is built, so it has
            // to be set before this screen is created.
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null,
                On_Accept);
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Back, null,
                On_Accept);
            int keybID = InputManager.Instance.FindDevice("keyboard");

            InputMap.BindCommand(keybID, (int)Keys.A, null, On_Accept);
            InputMap.BindCommand(keybID, (int)Keys.Enter, null, On_Accept);
            InputMap.BindCommand(keybID, (int)Keys.Escape, null, On_Accept);
        }

        /// <summary>
        /// Every bound input runs this same handler; the pause is ended before the next step is
        /// started.
        /// </summary>
        void On_Accept()
        {
            Game.Instance.EndPause();
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }
    }
}
