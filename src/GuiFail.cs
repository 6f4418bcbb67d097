/*
 * Shows the level-failed screen on a 1280x720 canvas. The constructor plays the fail sound, lays
 * out a background, a level label, high-score text and one bitmap per saved star, then binds
 * gamepad buttons. Y reloads the current level, A advances only when this level is not the last
 * and already has a completed save entry, and B resets the game state and returns to level select.
 * OnRender rewrites the label, high score and failed text before each draw, so they follow the
 * current GameState. Trial mode swaps LevelInfo and TotalLevels for TutLevelInfo and
 * TotalTrialLevels, and shows the buy bitmap.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Platform;
using GarageGames.Torque.PostProcess;
using GarageGames.Torque.Prim;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework.GamerServices;
 
namespace StarterGame2D
{
    public class GuiFail : GUISceneview, IGUIScreen
    {
        private GUITextStyle styleMain = new GUITextStyle();
        private GUITextStyle styleLarge = new GUITextStyle();
        private GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
        private GUIText _playerScore1, _highScore, _levelText;
        private GUIBitmap _star, _highStar;
        private GUIText _currentLevel;
        private GUIBitmap _menuBackground;
        private GUIBitmap _buyGame;

        /// <summary>
        /// The saved results this screen shows: TutLevelInfo in the trial, as GuiScore reads them,
        /// and LevelInfo in the full game.
        /// </summary>
        private System.Collections.Generic.List<LevelInformation> SavedLevelInfo
        {
            get { return Guide.IsTrialMode ? Game.Instance.SaveData.TutLevelInfo : Game.Instance.SaveData.LevelInfo; }
        }
 
        public GuiFail()
            : base()
        {
            GUIStyle guiStyle = new GUIStyle();
            this.Name = "GuiScore";
            this.Style = guiStyle;
            Size = new Vector2(1280, 720);
            Folder = GUICanvas.Instance;
            int starStep = 32;
            Vector2 highStarPosition = new Vector2(800, 175);
            // This sound plays while the screen is being constructed, so each GuiFail instance
            // plays it once, before any input is bound.
            Game.Instance.SoundGroup.PlaySound("fail");
            GUIBitmapStyle sizeToBitmapStyle = new GUIBitmapStyle();
            sizeToBitmapStyle.SizeToBitmap = true;
            sizeToBitmapStyle.PreserveAspectRatio = true;
 
            // This replaces the instance made by the field initializer. styleLarge below is built
            // the same way with the 36-point font and is used only by the level label.
            styleMain = new GUITextStyle();
            styleMain.FontType = @"data\fonts\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft;
            styleMain.PreserveAspectRatio = true;
 
            styleLarge = new GUITextStyle();
            styleLarge.FontType = @"data\fonts\Comic_Sans_36";
            styleLarge.TextColor[CustomColor.ColorBase] = Color.White;
            styleLarge.SizeToText = false;
            styleLarge.Alignment = TextAlignment.JustifyLeft;
            styleLarge.PreserveAspectRatio = true;
#region TrialScore2
            this._buyGame = new GUIBitmap();
            this._buyGame.Style = this.bitmapStyle;
            this._buyGame.Bitmap = @"data\images\XBUYING";
            _buyGame.Size = new Vector2(512, 64);
            this._buyGame.Folder = this;
            // It starts hidden. On each draw, OnRender shows it in trial mode and hides it
            // otherwise.
            this._buyGame.Visible = false;
            // All three branches set 400,600, so the client height does not move this control.
            if (Game.Instance.GameState.ClientHeight == 480)
                _buyGame.Position = new Vector2(400,600);
            else if (Game.Instance.GameState.ClientHeight == 1080)
                _buyGame.Position = new Vector2(400, 600);
            else
                _buyGame.Position = new Vector2(400, 600);
#endregion
            #region MenuBackground
            this._menuBackground = new GUIBitmap();
            this._menuBackground.Style = sizeToBitmapStyle;
            if (!Guide.IsTrialMode)
            {
                // The last level has no next level, so it gets the failed-only background.
                // Otherwise the full menu art appears only when the save data has an entry for
                // this level marked Completed. The Count test keeps the index in range: with 3
                // saved entries and CurrentLevelID 3, the conditional yields false without
                // indexing.
                if (Game.Instance.GameState.CurrentLevelID + 1 == Game.Instance.GameState.TotalLevels)
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenuFailed1";
                else if (Game.Instance.SaveData.LevelInfo.Count > Game.Instance.GameState.CurrentLevelID ? Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Completed : false)
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenu1All";
                else
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenuFailed1";
            }
            else
            {
                // In the trial, the last trial level has no next level either, so it gets the
                // failed-only background.
                if (Game.Instance.GameState.CurrentLevelID + 1 == Game.Instance.GameState.TotalTrialLevels)
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenuFailed1";
                else if (Game.Instance.SaveData.TutLevelInfo.Count > Game.Instance.GameState.CurrentLevelID ? Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Completed : false)
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenu1All";
                else
                    this._menuBackground.Bitmap = @"data\images\UI\MidStreamMenuFailed1";
            }
            this._menuBackground.Visible = true;
            // With SizeToBitmap set in sizeToBitmapStyle, the bitmap may resize the control, so this
            // explicit size may not be the final one.
            this._menuBackground.Size = new Vector2(650, 650);
            this._menuBackground.Position = new Vector2(325, 50);
            this._menuBackground.Layer = 0;
            this._menuBackground.Folder = this;
            #endregion
            #region Score1
            this._playerScore1 = new GUIText();
            this._playerScore1.Style = this.styleMain;
            this._playerScore1.Position = new Vector2(390,275); 
            this._playerScore1.Size = new Vector2(800, 200);
            this._playerScore1.Visible = true;
            this._playerScore1.Folder = this;
            this._playerScore1.Text = "";
            this._playerScore1.Layer = 1;
            #endregion
            #region Best score
            // This is left empty here. OnRender fills it when the save data has an entry for the
            // current level.
            this._highScore = new GUIText();
            this._highScore.Style = this.styleMain;
            this._highScore.Position = new Vector2(655, 90);
            this._highScore.Size = new Vector2(400, 120);
            this._highScore.Visible = true;
            this._highScore.Folder = this;
            this._highScore.Text = "";
            this._highScore.Layer = 1;
            #endregion
            #region Level Name       
            // OnRender sets this to the failed text on each draw.
            this._levelText = new GUIText();
            this._levelText.Style = this.styleMain;
            this._levelText.Position = new Vector2(390, 250);
            this._levelText.Size = new Vector2(400, 120);
            this._levelText.Visible = true;
            this._levelText.Folder = this;
            this._levelText.Text = "";

            _levelText.Layer = 1;
            #endregion
            #region Level #
            this._currentLevel = new GUIText();
            this._currentLevel.Style = this.styleLarge;
            this._currentLevel.Position = new Vector2(390, 100);
            this._currentLevel.Size = new Vector2(400, 120);
            this._currentLevel.Visible = true;
            this._currentLevel.Folder = this;
            // The starting label is built from the world number and the one-based level, so world
            // 2 with CurrentLevelID 4 reads "2-5". OnRender overwrites it from CurrentLevelNum and
            // uses a "T-" prefix in trial mode.
            this._currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelID + 1).ToString();
            this._currentLevel.Layer = 1;
            #endregion
            #region high score stars
            if (SavedLevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
            {
                // One 32x32 star per earned star, stepping right by starStep (32) from 800,175. Three
                // stars sit at x = 800, 832 and 864. Zero stars adds nothing.
                for (int i = 0; i < SavedLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; i++)
                {
                    // Each star is a new bitmap attached to this screen through Folder. The
                    // _highStar field keeps only the last one made.
                    this._highStar = new GUIBitmap();
                    this._highStar.Style = sizeToBitmapStyle;
                    this._highStar.Bitmap = @"data\images\UI\Star1";
                    this._highStar.Position = highStarPosition;
                    this._highStar.Size = new Vector2(32, 32);
                    this._highStar.Visible = true;
                    this._highStar.Folder = this;
                    highStarPosition.X = highStarPosition.X + starStep;
                }
            }
            #endregion

            bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = false;
            SetupInputMap();
        }

        private void SetupInputMap()
        {
            // The device is looked up by name, so controller index 1 looks for "gamepad1". All
            // three bindings below use that device.
            int device = InputManager.Instance.FindDevice( "gamepad" + Game.Instance.Player1ControllerIndex);
            // Y retries, A goes to the next level and B returns to level select.
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Y, new InputMap.MakeDelegate(RestartLevel), null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.A, new InputMap.MakeDelegate(NextLevel), null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.B, new InputMap.MakeDelegate(BackToMenu), null);
        }


        /// <summary>
        /// Clears the pause flag, ends the pause and reloads the level numbered CurrentLevelNum.
        /// CurrentLevelID is not changed, so the same save entry stays in use.
        /// </summary>
        public void RestartLevel()
        {
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.GameState.Paused = false;
            Game.Instance.EndPause();
            Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
        }

        public void NextLevel()
        {
            if (!Guide.IsTrialMode)
            {
                // Because & binds tighter than ?:, this reads (not last level & entry exists) ?
                // Completed : false. With TotalLevels 10 and CurrentLevelID 9 the test is false
                // and nothing runs, not even the sound. With ID 3, four or more saved entries and
                // entry 3 Completed, the ID becomes 4 and level CurrentLevelNum + 1 is loaded.
                if (Game.Instance.GameState.CurrentLevelID + 1 != Game.Instance.GameState.TotalLevels & Game.Instance.SaveData.LevelInfo.Count > Game.Instance.GameState.CurrentLevelID ? Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Completed : false)
                {
                    Game.Instance.SoundGroup.PlaySound("Confirmation");
                    Game.Instance.GameState.Paused = false;
                    Game.Instance.EndPause();
                    Game.Instance.GameState.CurrentLevelID += 1;
                    Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
                }
            }
            else if (Game.Instance.GameState.CurrentLevelID + 1 != Game.Instance.GameState.TotalTrialLevels & Game.Instance.SaveData.TutLevelInfo.Count > Game.Instance.GameState.CurrentLevelID ? Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Completed : false)
            {
                // This is the trial counterpart of the branch above, gated by TotalTrialLevels and
                // TutLevelInfo with the same precedence. The steps are the same, except that
                // Paused is cleared before the sound plays.
                Game.Instance.GameState.Paused = false;
                Game.Instance.SoundGroup.PlaySound("Confirmation");
                Game.Instance.EndPause();
                Game.Instance.GameState.CurrentLevelID += 1;
                Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
            }
        }

        /// <summary>
        /// Both branches play the confirmation sound and call ResetGame before leaving. The full
        /// game returns to the current world's level select, while the trial passes the fixed value
        /// 500.
        /// </summary>
        public void BackToMenu()
        {
            if (!Guide.IsTrialMode)
            {
                Game.Instance.SoundGroup.PlaySound("Confirmation");
                Game.Instance.GameState.ResetGame();
                Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
            }
            else
            {
                Game.Instance.SoundGroup.PlaySound("Confirmation");
                Game.Instance.GameState.ResetGame();
                Game.Instance.GotoLevelSelect(500);
            }
        }
        #region abc
        /// <summary>
        /// This runs before each draw of the screen, so the texts below track GameState changes
        /// made after construction. base.OnRender is called last, so the frame draws the updated
        /// values.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            if (!Guide.IsTrialMode)
            {
                this._currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }
            else
            {
                // As an example, CurrentLevelNum 2 shows "T-3".
                this._currentLevel.Text = "T-" +  (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }
            if (SavedLevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
            {
                // The newline puts the score under its heading. With no saved entry, the text
                // keeps whatever it held before, which is empty at first.
                this._highScore.Text = "HIGHSCORE: \n" + SavedLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
            }
            _menuBackground.Visible = true;

            _levelText.Text = "LEVEL FAILED!";

            if (Guide.IsTrialMode)
                _buyGame.Visible = true;

            else
                _buyGame.Visible = false;

            if (Game.Instance.GameState.Paused)
            {
                this._menuBackground.Visible = true;
            }
            base.OnRender(offset, updateRect);
        }
        #endregion
    }
}
