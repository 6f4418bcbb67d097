/*
 * Shows a purchase screen bitmap and reacts to Player 1's controller buttons on it. One button
 * plays a click and calls Game.Instance.OnFinishedLoadSplashGarageGames, one does nothing, and one
 * opens the marketplace if CanBuyGame passes or the sign-in guide if it fails. Every render checks
 * trial mode and swaps the canvas content to a GuiThankScreen once the game is no longer a trial,
 * so a finished purchase is picked up on the next frame.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.MathUtil;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D
{
    public class GuiGameOverPurchase : GUIBitmap, IGUIScreen
    {
        public GuiGameOverPurchase()
        {
            Name = "GuiGameOverPurchase";

            GUIBitmapStyle newStyle = new GUIBitmapStyle();
            newStyle.SizeToBitmap = true;
            Style = newStyle;

            // The image to show on the title screen.
            Bitmap = @"data\images\UI\BuyScreen2";

            // Bind input.
           SetupInputMap();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        #region GUI Responses

        private void SetupInputMap()
        {
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, 1024, null, On_A);
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, 2048, null, On_B);
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, 4096, null, On_X);
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            if (Guide.IsTrialMode==false)
            {
                GuiThankScreen thankScreen = new GuiThankScreen();

                // A new GuiThankScreen replaces this control as canvas content, but base rendering
                // still draws this screen for the current frame.
                GUICanvas.Instance.SetContentControl(thankScreen);
            }
            base.OnRender(offset, updateRect);
        }
        private void On_A()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }
        private void On_B()
        {

        }
        private void On_X()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");
            // The stored controller index is cast to the PlayerIndex enum that the gamer-services
            // calls take.
            PlayerIndex mIndex = (PlayerIndex)Game.Instance.Player1ControllerIndex;
            if (CanBuyGame(mIndex))
            {
                Guide.ShowMarketplace(mIndex);
            }
            else
            {
                // Opens one sign-in pane limited to online profiles, so a Live account can be
                // signed in.
                Guide.ShowSignIn(1, true);
            }
        }
        public bool CanBuyGame(PlayerIndex player)
        {
            // Checks run in this order: signed-in gamer, Live connection, purchase privilege. The
            // null test comes first so the later property reads are never made on a missing gamer.
            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player] == null)
            {
                return false;
            }
            else
            {
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player].IsSignedInToLive == false)
                {
                    return false;
                }
                else
                {
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player].Privileges.AllowPurchaseContent == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }


        #endregion
    }
}
