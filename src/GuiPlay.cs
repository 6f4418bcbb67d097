/*
 * Gameplay overlay that draws the score and high score readouts, a pause panel with the current
 * level label, and a purchase banner during trial play. The constructor builds every control once
 * and parents each one to this sceneview through Folder. OnRender then pulls values from
 * Game.Instance.GameState, Game.Instance.SaveData and Guide.IsTrialMode on every frame, rewriting
 * texts and toggling visibility before the base class draws the children. The screen therefore
 * follows the current game state without any event wiring, and nothing else needs to call into it
 * once it is the active content.
 */
using System.Linq;
using GarageGames.Torque.GUI;
using GarageGames.Torque.PNG;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using System.IO.IsolatedStorage;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Materials;

namespace StarterGame2D
{
    /// <summary>
    /// The main gameplay GUI, mostly overlays of particular elements.
    /// </summary>
    public class GuiPlay : GUISceneview, IGUIScreen
    {
        /// <summary>
        /// Labels and values are separate controls laid out in pairs: labels at x 640 and values at
        /// x 770, with the score row at y 70 and the high score row at y 35.
        /// </summary>
        GUIText _scoreText;
        GUIText _score;
        GUIText _highScoreText;
        GUIText _highScore;
        GUIText _levelNumberText;
        GUITextStyle styleMain = new GUITextStyle();
        GUITextStyle stylePoints = new GUITextStyle();
        GUITextStyle styleBig = new GUITextStyle();
        GUIBitmap _pauseBackground;
        GUIBitmap _muteSound;
        GUIBitmap _buyGame;
        GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

        /// <summary>
        /// Constructor setups the control and properties.
        /// </summary>
        public GuiPlay()
        {
            GUIStyle mainStyle = new GUIStyle();
            Name = "GuiPlay";
            Style = mainStyle;
            Size = new Vector2(1280, 720);    // in level editor we render fullscreen
            Folder = GUICanvas.Instance;

            GUIBitmapStyle topStyleSmall = new GUIBitmapStyle();
            topStyleSmall.SizeToBitmap = true;
            topStyleSmall.PreserveAspectRatio = true;

            // styleMain and stylePoints are set up with identical values but are separate objects,
            // so changing one later does not alter the other's controls.
            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter; // Note: The alignment is with respect to the GUIText. Because this
            styleMain.PreserveAspectRatio = true;

            stylePoints = new GUITextStyle();
            stylePoints.FontType = "data\\fonts\\Comic_Sans_24";
            stylePoints.TextColor[CustomColor.ColorBase] = Color.White;
            stylePoints.SizeToText = false;
            stylePoints.Alignment = TextAlignment.JustifyCenter; // Note: The alignment is with respect to the GUIText. Because this
            stylePoints.PreserveAspectRatio = true;

            // Used only by the level number label, which is shown with the pause panel.
            styleBig = new GUITextStyle();
            styleBig.FontType = "data\\fonts\\Comic_Sans_36";
            styleBig.TextColor[CustomColor.ColorBase] = Color.White;
            styleBig.SizeToText = false;
            styleBig.Alignment = TextAlignment.JustifyLeft; // Note: The alignment is with respect to the GUIText. Because this
            styleBig.PreserveAspectRatio = true;                // GUIText is inside a GUISceneview below, this alignment will
                                                                // be with respect to the GUISceneview and not the whole screen.
            //-----------

            _scoreText = new GUIText();
            _scoreText.Style = styleMain;
            _scoreText.Position = new Vector2(640, 70);
            _scoreText.Size = new Vector2(400, 120);
            _scoreText.Visible = true;
            _scoreText.Folder = this;
            _scoreText.Text = "";
            //-----------


            _score = new GUIText();
            _score.Style = stylePoints;
            _score.Position = new Vector2(770, 70);
            _score.Size = new Vector2(400, 120);
            _score.Visible = true;
            _score.Folder = this;
            _score.Text = "";
            //-----------


            _highScoreText = new GUIText();
            _highScoreText.Style = styleMain;
            _highScoreText.Position = new Vector2(640, 35);
            _highScoreText.Size = new Vector2(400, 120);
            _highScoreText.Visible = true;
            _highScoreText.Folder = this;
            _highScoreText.Text = "";
            _highScoreText.Layer = 1;
            //-----------


            _highScore = new GUIText();
            _highScore.Style = stylePoints;
            _highScore.Position = new Vector2(770, 35);
            _highScore.Size = new Vector2(400, 120);
            _highScore.Visible = true;
            _highScore.Folder = this;
            _highScore.Text = "";
            _highScore.Layer = 1;
            //-----------

            //-----------

            

            _pauseBackground = new GUIBitmap();
            _pauseBackground.Style = bitmapStyle;
            _pauseBackground.Bitmap = "data\\images\\UI\\PissedPause1";
            _pauseBackground.Size = new Vector2(650, 650);
            _pauseBackground.Folder = this;
            _pauseBackground.Visible = false;
            _pauseBackground.Position = new Vector2(325, 50);



            _levelNumberText = new GUIText();
            _levelNumberText.Style = styleBig;
            _levelNumberText.Position = new Vector2(390, 100);
            _levelNumberText.Size = new Vector2(400, 120);
            _levelNumberText.Visible = false;
            _levelNumberText.Folder = this;
            // This text only stands until the first render, where OnRender rebuilds it from
            // CurrentLevelNum rather than CurrentLevelID.
            if (!Guide.IsTrialMode)
            {
                _levelNumberText.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelID + 1).ToString();
            }
            else
            {
                _levelNumberText.Text = "T-" + (Game.Instance.GameState.CurrentLevelID + 1).ToString();
            }

            //-----------

            
            _buyGame = new GUIBitmap();
            _buyGame.Style = bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
            
            _buyGame.Size = new Vector2(512, 64);
            _buyGame.Folder = this;
            _buyGame.Visible = false;

            // All three branches give the same position, so the banner sits at (400, 600) whatever
            // ClientHeight holds.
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
            _pauseBackground.Style = bitmapStyle;
            _buyGame.Style = bitmapStyle;
        }

        /// <summary>
        /// Render function for this UI scene.
        /// </summary>
        /// <param name="offset">The offset position that we want to render from (added to control position).</param>
        /// <param name="updateRect">Rectangle to clip rendering to for this control</param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // Labels and values are rewritten on every frame, so score changes show up on the next
            // render without any notification.
            _scoreText.Text = "SCORE:";
            _score.Text = Game.Instance.GameState.PlayerTotalScore.ToString();
            // Any exception from the save data lookup, such as CurrentLevelID falling outside the
            // collection, shows "0" instead of stopping the render.
            try
            {
                _highScoreText.Text = "HIGHSCORE:";
                // Outside trial play, worlds below 6 read LevelInfo indexed by CurrentLevelID, and
                // the first two branches perform the same lookup; with WorldNumber 6 or higher and
                // no trial, no branch runs and _highScore keeps its previous text, which is empty
                // until something sets it.
                if ((Game.Instance.GameState.WorldNumber < 4) && !Guide.IsTrialMode)
                {
                    _highScore.Text = Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
                }
                else if ((Game.Instance.GameState.WorldNumber < 6) && !Guide.IsTrialMode)
                {
                    _highScore.Text = Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
                }
                else if (Guide.IsTrialMode)
                {
                    // Trial play reads TutLevelInfo instead of LevelInfo, using the same
                    // CurrentLevelID index.
                    _highScore.Text = Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
                }
            }
            catch
            {
                _highScore.Text = "0";                          // Use for when storage type fails
            }
            // The shown number is one-based, so WorldNumber 2 with CurrentLevelNum 4 reads "2-5",
            // and in trial play the same level reads "T-5".
            if (!Guide.IsTrialMode)
            {
                _levelNumberText.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }
            else
            {
                _levelNumberText.Text = "T-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }

            // The purchase banner is tied directly to trial mode and is re-evaluated every frame.
            if (Guide.IsTrialMode)
            {
                _buyGame.Visible = true;
            }
            else
            {
                _buyGame.Visible = false;
            }

            // The pause panel and level label appear together only when the game is paused and the
            // pause screen is not disabled; both are hidden in every other case.
            if (Game.Instance.GameState.Paused && !Game.Instance.GameState.DisablePauseScreen)
            {
                _pauseBackground.Visible = true;
                _levelNumberText.Visible = true;
            }
            else
            {
                _pauseBackground.Visible = false;
                _levelNumberText.Visible = false;
            }

            // The base call comes last so the texts and visibility set above are the ones drawn in
            // this same frame.
            base.OnRender(offset, updateRect);
        }
    }
}
