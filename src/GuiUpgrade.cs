/*
 * Builds the results screen shown after a level on a 1280x720 view. The constructor plays a sound,
 * lays out a background, text labels and rows of star bitmaps for the stars just earned and the
 * best stars in save data, then binds gamepad buttons. Y, A and B run RestartLevel, NextLevel and
 * BackToMenu, which read and change the shared Game.Instance.GameState to reload a level, advance,
 * load a story scene, show the buy screen or return to level select. OnRender rewrites the
 * state-dependent text and visibility on every draw before the base view renders its children.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Platform;

namespace StarterGame2D
{
    /// <summary>
    /// Child controls join this view by setting their Folder to this instance, which is how every
    /// bitmap and label below is attached.
    /// </summary>
    public class GuiUpgrade : GUISceneview, IGUIScreen
    {
        private GUIText _playerScore1;
        private GUIText _highScore;
        private GUIText _levelText;
        /// <summary>
        /// _star and _highStar keep only the last bitmap made by their loops; earlier stars stay on
        /// screen because each was parented to this view.
        /// </summary>
        private GUIBitmap _star;
        private GUIBitmap _highStar;
        private GUIBitmap _highScoreImg;
        private GUIText _currentLevel;
        private GUIBitmap _menuBackground;
        private GUIBitmap _buyGame;
        /// <summary>
        /// styleMain and styleLarge get new instances in the constructor, so these initial ones are
        /// replaced before any label uses them.
        /// </summary>
        private GUITextStyle styleMain = new GUITextStyle();
        private GUITextStyle styleLarge = new GUITextStyle();
        /// <summary>
        /// _buyGame takes this instance before the constructor assigns a new one to the field, so
        /// the later assignment does not reach _buyGame.
        /// </summary>
        private GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

        public GuiUpgrade()
        {
            GUIStyle guiStyle;
            guiStyle = new GUIStyle();
            base.Name = "GuiUpgrade";
            base.Style = guiStyle;
            base.Size = new Vector2(1280f, 720f);
            base.Folder = GUICanvas.Instance;
            // Horizontal step between stars; at 32 it equals the 32-pixel star width, so stars sit
            // edge to edge.
            var spacer = 32;
            // Earned stars start at X 550, so three stars land at 550, 582 and 614.
            var starPoint = new Vector2(550, 400);
            var hsStarPoint = new Vector2(800f, 175f);

            // The sound plays as soon as the screen is constructed, not when it is first drawn.
            Game.Instance.SoundGroup.PlaySound("success");

            GUIBitmapStyle guiBitmapStyle;
            guiBitmapStyle = new GUIBitmapStyle();
            guiBitmapStyle.SizeToBitmap = true;
            guiBitmapStyle.PreserveAspectRatio = true;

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
            _buyGame.Style = bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
            _buyGame.Size = new Vector2(512, 64);
            _buyGame.Folder = this;
            _buyGame.Visible = false;

            // All three branches set (400, 600), so a client height of 1080, 480 or anything else
            // gives the same position.
            switch (Game.Instance.GameState.ClientHeight)
            {
                case 1080:
                    _buyGame.Position = new Vector2(400, 600);
                    break;

                case 480:
                    _buyGame.Position = new Vector2(400, 600);
                    break;

                default:
                    _buyGame.Position = new Vector2(400, 600);
                    break;

            }
            _menuBackground = new GUIBitmap();
            _menuBackground.Style = guiBitmapStyle;
            _menuBackground.Bitmap = "data\\images\\UI\\MidStreamMenu1All";
            _menuBackground.Visible = true;
            _menuBackground.Size = new Vector2(650f, 650f);
            _menuBackground.Position = new Vector2(325f, 50f);
            _menuBackground.Layer = 0;
            _menuBackground.Folder = this;

            _playerScore1 = new GUIText();
            _playerScore1.Style = styleMain;
            _playerScore1.Position = new Vector2(390, 275);
            _playerScore1.Size = new Vector2(800, 200);
            _playerScore1.Visible = true;
            _playerScore1.Folder = this;
            _playerScore1.Text = "";
            _playerScore1.Layer = 1;
            _highScore = new GUIText();
            _highScore.Style = styleMain;
            _highScore.Position = new Vector2(655, 90);
            _highScore.Size = new Vector2(400, 120);
            _highScore.Visible = true;
            _highScore.Folder = this;
            _highScore.Text = "";
            _highScore.Layer = 1;
            _levelText = new GUIText();
            _levelText.Style = styleMain;
            _levelText.Position = new Vector2(390, 250);
            _levelText.Size = new Vector2(400, 120);
            _levelText.Visible = true;
            _levelText.Folder = this;
            _levelText.Text = "";
            _levelText.Layer = 1;
            _currentLevel = new GUIText();
            _currentLevel.Style = styleLarge;
            _currentLevel.Position = new Vector2(390, 100);
            _currentLevel.Size = new Vector2(400, 120);
            _currentLevel.Visible = true;
            _currentLevel.Folder = this;

            // World and one-based level, e.g. world 2 with CurrentLevelNum 0 reads "2-1"; OnRender
            // rewrites this on every draw.
            _currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();

            _currentLevel.Layer = 1;

            _highScoreImg = new GUIBitmap();
            _highScoreImg.Style = guiBitmapStyle;
            _highScoreImg.Bitmap = "data\\images\\UI\\NewHighScore1";
            _highScoreImg.Position = new Vector2(700, 270);
            _highScoreImg.Size = new Vector2(200, 200);
            // Starts hidden; OnRender shows it once GameState.HighScore is true.
            _highScoreImg.Visible = false;
            _highScoreImg.Folder = this;

            // One star per star earned this run; a count of zero or less draws none.
            for (int starCounter = 0; starCounter < Game.Instance.GameState.PlayerLevelStars; starCounter++)
            {
                _star = new GUIBitmap();
                _star.Style = guiBitmapStyle;
                _star.Bitmap = "data\\images\\UI\\Star1";
                _star.Position = starPoint;
                _star.Size = new Vector2(32, 32);
                _star.Visible = true;
                _star.Folder = this;
                starPoint.X += spacer;
            }
            // Any exception while reading saved stars is swallowed, keeping the stars already
            // added and letting the rest of the constructor run.
            try
            {
                // Outside trial, worlds below 4 and worlds 4 and 5 both read LevelInfo; a trial or
                // world 6 and up falls to TutLevelInfo. The single & evaluates both trial flags
                // before && tests the world.
                if (!Guide.IsTrialMode & !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 4)
                {
                    // Best stars come from saved data indexed by CurrentLevelID; one star is drawn
                    // per saved star, each shifted right by spacer (32), so three stars sit at X
                    // 800, 832 and 864.
                    for (int starCounter = 0; starCounter < Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; starCounter++)
                    {
                        _highStar = new GUIBitmap();
                        _highStar.Style = guiBitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = hsStarPoint;
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hsStarPoint.X += spacer;
                    }
                }
                else if (!Guide.IsTrialMode & !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 6)
                {
                    for (int starCounter = 0; starCounter < Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; starCounter++)
                    {
                        _highStar = new GUIBitmap();
                        _highStar.Style = guiBitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = hsStarPoint;
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hsStarPoint.X += spacer;
                    }
                }
                else
                {
                    // Best stars here come from TutLevelInfo at the same CurrentLevelID.
                    for (int starCounter = 0; starCounter < Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; starCounter++)
                    {
                        _highStar = new GUIBitmap();
                        _highStar.Style = guiBitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = hsStarPoint;
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hsStarPoint.X += spacer;
                    }
                }
            }
            catch
            {
            }

            bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = false;
            // Bindings are made last, after every control exists, so a button press only reaches a
            // fully built screen.
            this.SetupInputMap();
        }

        /// <summary>
        /// Binds the gamepad of the player-one controller index to restart, next level and back to
        /// menu.
        /// </summary>
        private void SetupInputMap()
        {
            int device;

            // The device name is "gamepad" plus the player-one index, e.g. index 0 looks up
            // "gamepad0".
            device = InputManager.Instance.FindDevice("gamepad" + Game.Instance.Player1ControllerIndex);

            // Each binding gives only a make delegate; the null leaves the second delegate slot
            // empty.
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.Y, new InputMap.MakeDelegate(this.RestartLevel), null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.A, new InputMap.MakeDelegate(this.NextLevel), null);
            InputMap.BindCommand(device, (int)XGamePadDevice.GamePadObjects.B, new InputMap.MakeDelegate(this.BackToMenu), null);
        }

        /// <summary>
        /// Clears the pause flag and ends the pause, then reloads the same CurrentLevelNum;
        /// CurrentLevelID is left unchanged.
        /// </summary>
        public void RestartLevel()
        {
            Game.Instance.GameState.Paused = false;
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.EndPause();
            Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
        }

        public void NextLevel()
        {
            if (!Guide.IsTrialMode & !Game.Instance.GameState.TrialMode)
            {
                // Full version: when LevelInfo holds every level and this is the last ID (e.g.
                // TotalLevels 20, count 20, ID 19), the story scene loads instead of another
                // level.
                if (Game.Instance.SaveData.LevelInfo.Count == Game.Instance.GameState.TotalLevels & Game.Instance.GameState.CurrentLevelID == (Game.Instance.GameState.TotalLevels - 1))
                {
                    Game.Instance.LoadStory("PFStory2.txscene");
                }
                else if (Game.Instance.SaveData.LevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
                {
                    // Reached when LevelInfo.Count exceeds CurrentLevelID. The ID and the level
                    // number both move forward by one, so they stay in step; if neither branch
                    // matches, pressing A does nothing.
                    Game.Instance.GameState.Paused = false;
                    Game.Instance.EndPause();
                    Game.Instance.SoundGroup.PlaySound("Query");
                    Game.Instance.GameState.CurrentLevelID += 1;
                    Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
                }
            }
            else
            {
                // Reached with the console trial flag or the game's TrialMode set. If only
                // TrialMode is set, OnFinishedLoadSplashGarageGames runs, and a console trial goes
                // on to the TutLevelInfo checks.
                if (!Guide.IsTrialMode & Game.Instance.GameState.TrialMode)
                {
                    Game.Instance.OnFinishedLoadSplashGarageGames();
                }
                else if (Game.Instance.SaveData.TutLevelInfo.Count == Game.Instance.GameState.TotalTrialLevels && Game.Instance.GameState.CurrentLevelID == (Game.Instance.GameState.TotalTrialLevels - 1))
                {
                    // On the last trial level with every trial level saved (e.g. TotalTrialLevels
                    // 5, count 5, ID 4), the buy screen replaces the canvas content.
                    Game.Instance.GameState.ExitOptionOn = false;
                    Game.Instance.SoundGroup.PlaySound("menuclick");

                    GuiBuyScreen buyScreen;
                    buyScreen = new GuiBuyScreen();
                    GUICanvas.Instance.SetContentControl(buyScreen);
                }
                else if (Game.Instance.SaveData.TutLevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
                {
                    // Same advance as the full version, gated by TutLevelInfo.Count exceeding
                    // CurrentLevelID.
                    Game.Instance.GameState.Paused = false;
                    Game.Instance.EndPause();
                    Game.Instance.SoundGroup.PlaySound("Query");
                    Game.Instance.GameState.CurrentLevelID += 1;
                    Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
                }
            }
        }


        public void BackToMenu()
        {
            // Both paths reset game state before level select opens. The full version opens the
            // current world, and a console trial passes 500 instead of a world number.
            if (!Guide.IsTrialMode)
            {
                Game.Instance.GameState.ResetGame();
                Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
            }
            else
            {
                Game.Instance.GameState.ResetGame();
                Game.Instance.GotoLevelSelect(500);
            }
        }

        public override void OnRender(Vector2 offset, RectangleF
             updateRect)
        {
            // The label is rebuilt on every draw, so it tracks GameState changes while the screen
            // is up; in a trial it reads e.g. "T-3" for CurrentLevelNum 2.
            if (!Guide.IsTrialMode)
            {
                _currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }
            else
            {
                _currentLevel.Text = "T-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            }
            // The newline puts the final score on a second line under the heading.
            _playerScore1.Text = "SCORE: " + "\n" + Game.Instance.GameState.PlayerLevelScoreFinal;
            if (!Guide.IsTrialMode & !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 4)
            {
                _highScore.Text = "HIGHSCORE: " + "\n";
            }
            else if (!Guide.IsTrialMode & !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 6)
            {
                _highScore.Text = "HIGHSCORE: " + "\n";
            }
            else
            {
                _highScore.Text = "HIGHSCORE: " + "\n";
            }
            _menuBackground.Visible = true;

            // Concatenation uses the string form of the SaveData object itself.
            _levelText.Text = "Player name:" + Game.Instance.SaveData;
            // Nothing here hides the image again, so once shown it stays visible.
            if (Game.Instance.GameState.HighScore)
            {
                _highScoreImg.Visible = true;
            }

            // The buy image follows the console trial flag on every draw.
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

            // The base view draws the children only after all the text and visibility above is
            // updated for this frame.
            base.OnRender(offset, updateRect);
        }

    }
}
