/*
 * Builds the level-complete screen and handles its gamepad choices. The constructor plays a sound
 * and lays out a background, score and level texts, a new-high-score badge, a buy banner and two
 * rows of star bitmaps, all parented to this view, then binds the first player's gamepad. Stars
 * for this run come from the game state, while best-run stars and the high score are read from
 * saved level records. OnRender rewrites the texts from shared game state on every draw, and Y, A
 * and B call RestartLevel, NextLevel and BackToMenu, which hand control back to the game object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XUI;
using GarageGames.Torque.Null;



namespace StarterGame2D
{
    public class GuiScore : GUISceneview, IGUIScreen
    {
        GUITextStyle styleMain = new GUITextStyle();
        GUITextStyle styleLarge = new GUITextStyle();
        /// <summary>
        /// Of the bitmaps built below, only the buy banner uses this field; the others get the
        /// constructor's local style of the same name, which sizes to its bitmap.
        /// </summary>
        GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
        public GuiScore()
        {
            // Default the name and values.
            Name = @"GuiScore";
            // The view covers a 1280x720 area and is attached straight to the canvas, so it draws
            // without a separate content-control switch.
            GUIStyle gui = new GUIStyle();
            Style = gui;
            Size = new Vector2(1280, 720);
            Folder = GUICanvas.Instance;
            // Horizontal spacing shared by both star rows: StarPosition is the left edge of the
            // run row, hStarPosition that of the best-run row.
            int starStep = 32;
            Vector2 StarPosition = new Vector2(550, 400);
            Vector2 hStarPosition = new Vector2(800, 175);
            Game.Instance.SoundGroup.PlaySound("success");

            // This local hides the field of the same name, so every plain bitmapStyle below refers
            // to it.
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = true;
            bitmapStyle.PreserveAspectRatio = true;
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
            _buyGame.Style = this.bitmapStyle;
            _buyGame.Bitmap = "data\\images\\XBUYING";
            
            
            _buyGame.Size = new Vector2(512, 64);
            _buyGame.Folder = this;
            _buyGame.Visible = false;

            // Whatever the client height, the buy banner lands at (400, 600).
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

            // The background sits on layer 0 so the texts on layer 1 draw over it.
            _menuBackground = new GUIBitmap();
            _menuBackground.Style = bitmapStyle;
            _menuBackground.Bitmap = "data\\images\\UI\\MidStreamMenu1All";
            _menuBackground.Visible = true;
            _menuBackground.Size = new Vector2(650, 650);
            _menuBackground.Position = new Vector2(325, 50);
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

            _highScore= new GUIText();
            _highScore.Style = styleMain;
            _highScore.Position = new Vector2(655, 90);
            _highScore.Size = new Vector2(400, 120);
            _highScore.Visible = true;
            _highScore.Folder = this;
            _highScore.Text = "";
            _highScore.Layer = 1;

            _levelText= new GUIText();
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
            // Shows world and one-based level, e.g. WorldNumber 2 with CurrentLevelNum 0 gives
            // "2-1"; OnRender rewrites it on each draw.
            _currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum + 1).ToString();
            _currentLevel.Layer = 1;

            // Stays hidden until OnRender sees the game state's HighScore flag.
            _highScoreImg = new GUIBitmap();
            _highScoreImg.Style = bitmapStyle;
            _highScoreImg.Bitmap = "data\\images\\UI\\NewHighScore1";
            _highScoreImg.Position = new Vector2(700, 270);
            _highScoreImg.Size = new Vector2(200, 200);
            _highScoreImg.Visible = false;
            _highScoreImg.Folder = this;

            // One star per star earned this run, laid left to right: with 3 stars they sit at x
            // 550, 582 and 614, all at y 400.
            for (var i = 0; i < Game.Instance.GameState.PlayerLevelStars; i++)
              {

                  // Each star is kept alive by its Folder parent; the field ends up holding only
                  // the last one made.
                  _star = new GUIBitmap();
                  _star.Style = bitmapStyle;
                  _star.Bitmap = "data\\images\\UI\\Star1";
                  _star.Position = new Vector2(StarPosition.X, StarPosition.Y);
                  _star.Size = new Vector2(32, 32);
                  _star.Visible = true;
                  _star.Folder = this;
                  // The step of 32 matches the star width, so the stars touch edge to edge.
                  StarPosition.X += starStep;
              }
            // If looking up the saved record throws, the empty catch leaves the screen without
            // best-run stars and construction continues to the input bindings.
            try
            {
                // The first two branches both read LevelInfo at CurrentLevelID; e.g. a non-trial
                // run in world 5 fails the first test and takes the second, while world 6 or any
                // trial falls to TutLevelInfo.
                if (!Guide.IsTrialMode && !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 4)
                {
                    for (var i = 0; i < Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; i++)
                    {

                        _highStar = new GUIBitmap();
                        _highStar.Style = bitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = new Vector2(hStarPosition.X, hStarPosition.Y);
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hStarPosition.X += starStep;
                    }
                }

                else if (!Guide.IsTrialMode && !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 6)
                {
                    for (var i = 0; i < Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; i++)
                    {

                        _highStar = new GUIBitmap();
                        _highStar.Style = bitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = new Vector2(hStarPosition.X, hStarPosition.Y);
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hStarPosition.X += starStep;
                    }
                }
                else 
                {
                    // Reached in trial mode or from world 6 up; the same ID indexes the tutorial
                    // records instead.
                    for (var i = 0; i < Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars; i++)
                    {

                        _highStar = new GUIBitmap();
                        _highStar.Style = bitmapStyle;
                        _highStar.Bitmap = "data\\images\\UI\\Star1";
                        _highStar.Position = new Vector2(hStarPosition.X, hStarPosition.Y);
                        _highStar.Size = new Vector2(32, 32);
                        _highStar.Visible = true;
                        _highStar.Folder = this;
                        hStarPosition.X += starStep;
                      
                    }
                }
            }
            catch { }
            

            // Runs after every control is built, so the banner keeps the style instance it was
            // given earlier.
            this.bitmapStyle = new GUIBitmapStyle();
            this.bitmapStyle.SizeToBitmap = false;

            // Bindings are made last, once all controls exist.
            this.SetupInputMap();
        }

        void SetupInputMap()
        {
            // The device name joins "gamepad" and the player's controller index, e.g. index 0
            // gives "gamepad0"; only that pad drives this screen.
            int controller = InputManager.Instance.FindDevice(@"gamepad"+Game.Instance.Player1ControllerIndex);

            InputMap.BindCommand(
                controller,
                (int)XGamePadDevice.GamePadObjects.Y,
                new InputMap.MakeDelegate(RestartLevel),
                null);

            InputMap.BindCommand(
               controller,
               (int)XGamePadDevice.GamePadObjects.A,
               new InputMap.MakeDelegate(NextLevel),
               null);
            InputMap.BindCommand(
               controller,
               (int)XGamePadDevice.GamePadObjects.B,
               new InputMap.MakeDelegate(BackToMenu),
               null);

        }

        /// <summary>
        /// Unpauses, then reloads the level by asking for the same CurrentLevelNum rather than the
        /// next one.
        /// </summary>
        public void RestartLevel()
        {
            Game.Instance.GameState.Paused = false;
            Game.Instance.SoundGroup.PlaySound("Confirmation");
            Game.Instance.EndPause();
            Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
        }

        /// <summary>
        /// Chooses what A does from trial state and saved progress: story scene after the last full
        /// level, buy screen after the last trial level, otherwise advance one level.
        /// </summary>
        public void NextLevel()
        {
            if (!Guide.IsTrialMode && !Game.Instance.GameState.TrialMode)
            {
               // With TotalLevels 20, the story loads only when all 20 records exist and
               // CurrentLevelID is 19.
               if((Game.Instance.SaveData.LevelInfo.Count == Game.Instance.GameState.TotalLevels) && (Game.Instance.GameState.CurrentLevelID == Game.Instance.GameState.TotalLevels - 1))
               {
                   Game.Instance.LoadStory("PFStory2.txscene");
               }
               else if (Game.Instance.SaveData.LevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
                {
                    // Reached only when there are more saved records than the current ID; if not,
                    // A does nothing.
                    Game.Instance.GameState.Paused = false;
              
                    Game.Instance.EndPause();
                    Game.Instance.SoundGroup.PlaySound("Query");
                   
                    // The ID and the level number are advanced separately: the ID here, the number
                    // by passing CurrentLevelNum + 1.
                    Game.Instance.GameState.CurrentLevelID+=1;

                   Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum+1);

                }

             
            }
            else
            {
                // The game-state trial flag without the platform trial flag leads to the game's
                // splash-finished handler instead of the next level.
                if (!Guide.IsTrialMode && Game.Instance.GameState.TrialMode)
                {
                    Game.Instance.OnFinishedLoadSplashGarageGames();
                }
                else if ((Game.Instance.SaveData.TutLevelInfo.Count == Game.Instance.GameState.TotalTrialLevels) && (Game.Instance.GameState.CurrentLevelID == Game.Instance.GameState.TotalTrialLevels - 1))
                    {
                        // Same last-level test as above, applied to tutorial records and
                        // TotalTrialLevels; the buy screen replaces this view as the canvas
                        // content.
                        Game.Instance.GameState.ExitOptionOn = false;
                        Game.Instance.SoundGroup.PlaySound("menuclick");
                        GuiBuyScreen buyScreen = new GuiBuyScreen();
                        GUICanvas.Instance.SetContentControl(buyScreen);
                    }
                else if (Game.Instance.SaveData.TutLevelInfo.Count > Game.Instance.GameState.CurrentLevelID)
                {
                    // Advances through tutorial records the same way as the full-game branch.
                    Game.Instance.GameState.Paused = false;

                    Game.Instance.EndPause();
                    Game.Instance.SoundGroup.PlaySound("Query");

                    Game.Instance.GameState.CurrentLevelID += 1;

                    Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum + 1);
                }
            }
        }

        /// <summary>
        /// Resets game state, then opens level select for the current world, or with 500 in trial
        /// mode.
        /// </summary>
        public void BackToMenu()
        {
            if (!Guide.IsTrialMode)
            {
                Game.Instance.GameState.ResetGame();

                // WorldNumber is read after ResetGame, so level select gets whatever value the
                // reset leaves.
                Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
             }
            else
            {
                Game.Instance.GameState.ResetGame();

                Game.Instance.GotoLevelSelect(500);
            }
        }
        /// <summary>
        /// Refreshes every text on each draw, so a score or high-score change made after
        /// construction shows on the next frame.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            if (!Guide.IsTrialMode)
            {
                _currentLevel.Text = Game.Instance.GameState.WorldNumber + "-" + (Game.Instance.GameState.CurrentLevelNum+1).ToString();
            }
            else
            {
                // Trial mode shows "T-" in place of the world, e.g. CurrentLevelNum 2 gives "T-3".
                _currentLevel.Text = "T-" + (Game.Instance.GameState.CurrentLevelNum+1).ToString();
            }
            _playerScore1.Text = "SCORE: \n" + Game.Instance.GameState.PlayerLevelScoreFinal;
            // The same branch tests as the constructor's best-star row pick which saved record
            // supplies the high score.
            if (!Guide.IsTrialMode && !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 4)
            {
                _highScore.Text = "HIGHSCORE: \n" + Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
            }
            else if (!Guide.IsTrialMode && !Game.Instance.GameState.TrialMode && Game.Instance.GameState.WorldNumber < 6)
            {
                _highScore.Text = "HIGHSCORE: \n" + Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
            }
            else
            {
                _highScore.Text = "HIGHSCORE: \n" + Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore.ToString();
            }
            _menuBackground.Visible = true;
            _levelText.Text = "LEVEL CLEARED!";
            // Once shown, the badge is never hidden again by this method.
            if(Game.Instance.GameState.HighScore)
            _highScoreImg.Visible = true;
            // The buy banner follows the platform trial flag on every draw.
            if(Guide.IsTrialMode)
           _buyGame.Visible = true;
           else
               _buyGame.Visible = false;

            if (Game.Instance.GameState.Paused)
            {
                _menuBackground.Visible = true;
            }


            base.OnRender(offset, updateRect);
        }

        /// <summary>
        /// Each field holds the last star made by its row's loop; the earlier stars stay reachable
        /// only through this view.
        /// </summary>
        GUIBitmap _star;
        GUIBitmap _highStar;

        /// <summary>
        /// Score and high-score texts put the number on a second line after the "\n".
        /// </summary>
        GUIText _playerScore1;
        GUIText _highScore;

        GUIText _levelText;
       
        GUIBitmap _highScoreImg;

        GUIText _currentLevel;
        GUIBitmap _menuBackground;
        GUIBitmap _buyGame;
    }
}
