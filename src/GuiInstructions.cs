using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework.Input;


namespace StarterGame2D
{
   /// <summary>
   /// Thank-you screen shown as the full-size bitmap; any bound key or button returns to the main
   /// menu.
   /// </summary>
   internal class GuiInstructions : GUIBitmap,  IGUIScreen
   {

       public GuiInstructions()
       {
           Name = "GuiInstructions";

           GUIBitmapStyle newStyle = new GUIBitmapStyle();
           newStyle.SizeToBitmap = true;
           Style = newStyle;

           // The image to show on the title screen.
           Bitmap = @"data\images\ui\thanksscreen";

           // Bind input.
           SetupInputMap();
       }

       public void OnMainScreenWake(GUIControl mainGUI)
       {
       }

       #region GUI Responses

       private void SetupInputMap()
       {
           // The A and Back buttons and the A, Enter and Escape keys all run the same handler, so
           // every bound input leaves the screen.
           InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, On_Accept);
           InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Back, null, On_Accept);
           
           // The keyboard is looked up by device name, since its index differs from the controller
           // index.
           int kbIndex = InputManager.Instance.FindDevice("keyboard");
           InputMap.BindCommand(kbIndex, (int)Keys.A, null, On_Accept);
           InputMap.BindCommand(kbIndex, (int)Keys.Enter, null, On_Accept);
           InputMap.BindCommand(kbIndex, (int)Keys.Escape, null, On_Accept);
       }

       private void On_Accept()
       {
           Game.Instance.OnFinishedLoadSplashGarageGames();
       }

       #endregion
   }
}
