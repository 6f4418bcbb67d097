/*
 * Shows the trial purchase screen and picks its image by whether the exit option is on. It binds
 * A, B and X release handlers and leaves the directions without action. On every render it checks
 * Guide.IsTrialMode, and once the game is no longer a trial it replaces the canvas content with a
 * new GuiThankScreen. A resumes into the story or play screen, or after a finished level returns
 * through OnFinishedLoadSplashGarageGames. B exits only when the exit option is on, and X opens
 * the marketplace for a player who can buy, or else the sign-in guide.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using GarageGames.Torque.Sim;

namespace StarterGame2D
{
    internal class GuiBuyScreen : GarageGames.Torque.GUI.GUIBitmap, IGUIScreen
    {
        // gamepad object codes used by the input map
        private const int GamepadUp = 1;
        private const int GamepadDown = 2;
        private const int GamepadLeft = 4;
        private const int GamepadRight = 8;
        /// <summary>
        /// Each code is a single bit; for example A is 1024 = 2^10, so no two codes overlap.
        /// </summary>
        private const int GamepadA = 1024;
        private const int GamepadB = 2048;
        private const int GamepadX = 4096;
        private const int StickUp = 65536;
        private const int StickDown = 131072;
        private const int StickLeft = 262144;
        private const int StickRight = 524288;

        public GuiBuyScreen()
        {
            Name = "GuiBuyScreen";

            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            Style = style;

            // The image follows ExitOptionOn, the same flag On_B checks before exiting, so
            // buyscreen2 is shown exactly when B can exit.
            if (Game.Instance.GameState.ExitOptionOn)
                this.Bitmap = "data\\images\\UI\\buyscreen2";
            else
                this.Bitmap = "data\\images\\UI\\buyscreen";

            SetupInputMap();
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        /// <summary>
        /// Binds two groups: A, B and X with release handlers, then eight D-pad and stick
        /// directions with no handlers. The first group passes Player1ControllerIndex itself as the
        /// device code, while the second passes the id returned by FindDevice.
        /// </summary>
        private void SetupInputMap()
        {
            //here we setup the device codes
            int controllermapid = InputManager.Instance.FindDevice(
                "gamepad" + Game.Instance.Player1ControllerIndex);
			//Each Command is comprised of 4 parts
			int[] deviceCodes = {
									Game.Instance.Player1ControllerIndex, 
									Game.Instance.Player1ControllerIndex,
                                    Game.Instance.Player1ControllerIndex};
			int[] buttonCodes = {	GamepadA,
                                    GamepadB,
                                    GamepadX};
			InputMap.MakeDelegate[] makeMethods = { 
                                                    null, null, null};
			InputMap.BreakDelegate[] breakMethods = {	new InputMap.BreakDelegate(On_A),
                                                    new InputMap.BreakDelegate(On_B),
                                                    new InputMap.BreakDelegate(On_X)                                                    
			};

			// Store the commands in our input map
			for (int i = 0; i < deviceCodes.Length; i++)
				InputMap.BindCommand(deviceCodes[i], buttonCodes[i], makeMethods[i], breakMethods[i]);


			int[] deviceCodes2 = { 	controllermapid, controllermapid, controllermapid, controllermapid, 
                                   controllermapid, controllermapid, controllermapid, controllermapid };
			int[] buttonCodes2 = {	GamepadUp, GamepadDown, 
									GamepadLeft, GamepadRight, 
									StickUp, StickDown, 
									StickLeft, StickRight };

			// Store the commands in our input map
			for (int i = 0; i < deviceCodes2.Length; i++)
				InputMap.BindCommand(deviceCodes2[i], buttonCodes2[i], null, null);

            return;
        }


        /// <summary>
        /// Checked on every render, so the first frame after Guide.IsTrialMode turns false swaps in
        /// the thank-you screen.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            //if the game is no longer in trial mode we want to purchase the game
            if(!Guide.IsTrialMode)
            {
                GuiThankScreen screen = new GuiThankScreen();
                GUICanvas.Instance.SetContentControl(screen);                
            }

            // Base rendering still runs on the frame the content is swapped.
            base.OnRender(offset, updateRect);
        }


        /// <summary>
        /// Ends the pause before switching screens; InStory chooses between a new GuiStory and a
        /// new GuiPlay.
        /// </summary>
        private void On_A()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");

            if (!Game.Instance.GameState.LevelComplete)
            {
                Game.Instance.EndPause();
                Game.Instance.GameState.InMenu = false;
                if (Game.Instance.GameState.InStory)
                {
                    GuiStory screen = new GuiStory();
                    GUICanvas.Instance.SetContentControl(screen);
                }
                else
                {
                    GuiPlay screen = new GuiPlay();
                    GUICanvas.Instance.SetContentControl(screen);
                }
            }
            else
            {
                // After a completed level play does not resume; the pause ends and control passes
                // to OnFinishedLoadSplashGarageGames.
                Game.Instance.EndPause();
                Game.Instance.OnFinishedLoadSplashGarageGames();
            }
        }

        /// <summary>
        /// When ExitOptionOn is false this does nothing, not even the click sound.
        /// </summary>
        private void On_B()
        {
            if (Game.Instance.GameState.ExitOptionOn)
            {
                Game.Instance.SoundGroup.PlaySound("menuclick");

                TorqueEngineComponent.Instance.Exit();
            }
        }

        private void On_X()
        {
            Game.Instance.SoundGroup.PlaySound("menuclick");

            // Casts the controller index straight to the enum, so index 0 becomes PlayerIndex.One.
            PlayerIndex index = (PlayerIndex)Game.Instance.Player1ControllerIndex;

            // A player who cannot buy gets the sign-in guide instead, with one pane and only
            // online accounts.
            if (CanBuyGame(index))
            {
                Guide.ShowMarketplace(index);
            }
            else
                Guide.ShowSignIn(1, true);
        }



        /// <summary>
        /// Returns true only when a gamer is signed in at that controller index, is signed in to
        /// Live and has the privilege to buy content; the first failed check returns false.
        /// </summary>
        public bool CanBuyGame(PlayerIndex player)
        {
            // Get the first available signed-in user.
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            // Check if the guy is signed in to live
            if (gamer == null)
                return false;

            if (!gamer.IsSignedInToLive)
                return false;

            if (!gamer.Privileges.AllowPurchaseContent)
                return false;

            return true;
        }
    }
}
