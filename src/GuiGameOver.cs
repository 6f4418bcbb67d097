/*
 * Builds a game-over screen on a prepared bitmap that shows the player's total score and up to
 * five leaderboard rows, and leaves the screen when A or Enter is pressed. The constructor sets up
 * three text styles, creates the text controls as children of this screen, then binds input. Every
 * render rebuilds the rows from Game.Instance.SaveData.Scores, padding each gamer tag with dots
 * before its score. A row switches to the crimson style when its score equals the player's total
 * and GameState.HighScore is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.T2D.UI;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using System.Xml.Serialization;

namespace StarterGame2D
{
    //Game screen, name could be anything but currently pass level
    class GuiGameOver : GUIBitmap, IGUIScreen

    {
        /// <summary>
        /// Shows the player's total score; its text is set once in the constructor.
        /// </summary>
        GUIText _playerTotalScore;
        /// <summary>
        /// Each row N uses two controls: _scoreN holds rank, gamer tag, dot leader and score in the
        /// left-justified style, while _scoreNn uses the right-justified style, is shifted left by
        /// z and is given empty text.
        /// </summary>
        GUIText _score1;
        GUIText _score1n;
        GUIText _score2;
        GUIText _score2n;
        GUIText _score3;
        GUIText _score3n;
        GUIText _score4;
        GUIText _score4n;
        GUIText _score5;
        GUIText _score5n;

        int _currentSelection;
        /// <summary>
        /// Dot count for the row currently being built in OnRender; recomputed on every loop pass,
        /// so it only holds the last row's value between renders.
        /// </summary>
        int _leaderLength;

        //main text
        GUITextStyle styleMain = new GUITextStyle();

        //score text
        GUITextStyle styleScore = new GUITextStyle();

        //high score text
        GUITextStyle styleHigh = new GUITextStyle();

        GUIButton option3 = new GUIButton();

        /// Base the gui on a bitmap previously prepared for this screen.
        public GuiGameOver()
        {
            Name = "GuiLevelComplete";
            GUIStyle bitmapStyle = new GUIBitmapStyle();
            this.Style = bitmapStyle;
            this.Bitmap = "data\\images\\ui\\thanksscreen";

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Arcade16";
            styleMain.TextColor[CustomColor.ColorBase] = Color.Black;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft;
            styleMain.PreserveAspectRatio = true;

            styleScore = new GUITextStyle();
            styleScore.FontType = "data\\fonts\\Arcade16";
            styleScore.TextColor[CustomColor.ColorBase] = Color.Black;
            styleScore.SizeToText = false;
            styleScore.Alignment = TextAlignment.JustifyRight;
            styleScore.PreserveAspectRatio = true;

            styleHigh = new GUITextStyle();
            styleHigh.FontType = "data\\fonts\\Arcade16";
            styleHigh.TextColor[CustomColor.ColorBase] = Color.Crimson;
            styleHigh.SizeToText = false;
            styleHigh.Alignment = TextAlignment.JustifyLeft;
            styleHigh.PreserveAspectRatio = true;


            // Layout values: x is the left edge, y the baseline, h the row spacing and z the left
            // shift of the right-justified column; row N sits at y + h * N, so row 1 is at 200 and
            // row 5 at 400, and the total score line at y - h = 100.
            float x = 250;
            float y = 150;
            float h = 50;
            float z = -50;

            _playerTotalScore = new GUIText();
            _playerTotalScore.Style = styleMain;
            _playerTotalScore.Size = new Vector2(650, 120);
            _playerTotalScore.Position = new Vector2(x, y - h * (1));
            _playerTotalScore.Visible = true;
            _playerTotalScore.Folder = this;
            // The total is read only here, so a later change to PlayerTotalScore does not show
            // until a new screen is built.
            _playerTotalScore.Text = "Player Total Score: " + Game.Instance.GameState.PlayerTotalScore;

            _score1n = new GUIText();
            _score1n.Style = styleScore;
            _score1n.Size = new Vector2(750, 200);
            _score1n.Position = new Vector2(x + z, y + h * (1));
            _score1n.Visible = true;
            _score1n.Folder = this;
            _score1n.Text = "";

            _score1 = new GUIText();
            _score1.Style = styleMain;
            _score1.Size = new Vector2(750, 200);
            _score1.Position = new Vector2(x, y + h * (1));
            _score1.Visible = true;
            _score1.Folder = this;
            _score1.Text = "1. ";

            _score2n = new GUIText();
            _score2n.Style = styleScore;
            _score2n.Size = new Vector2(750, 200);
            _score2n.Position = new Vector2(x + z, y + h * (2));
            _score2n.Visible = true;
            _score2n.Folder = this;
            _score2n.Text = "";

            _score2 = new GUIText();
            _score2.Style = styleMain;
            _score2.Size = new Vector2(750, 200);
            _score2.Position = new Vector2(x, y + h * (2));
            _score2.Visible = true;
            _score2.Folder = this;
            _score2.Text = "2. ";

            _score3n = new GUIText();
            _score3n.Style = styleScore;
            _score3n.Size = new Vector2(750, 200);
            _score3n.Position = new Vector2(x + z, y + h * (3));
            _score3n.Visible = true;
            _score3n.Folder = this;
            _score3n.Text = "";

            _score3 = new GUIText();
            _score3.Style = styleMain;
            _score3.Size = new Vector2(750, 200);
            _score3.Position = new Vector2(x, y + h * (3));
            _score3.Visible = true;
            _score3.Folder = this;
            _score3.Text = "3. ";

            _score4n = new GUIText();
            _score4n.Style = styleScore;
            _score4n.Size = new Vector2(750, 200);
            _score4n.Position = new Vector2(x + z, y + h * (4));
            _score4n.Visible = true;
            _score4n.Folder = this;
            _score4n.Text = "";

            _score4 = new GUIText();
            _score4.Style = styleMain;
            _score4.Size = new Vector2(750, 200);
            _score4.Position = new Vector2(x, y + h * (4));
            _score4.Visible = true;
            _score4.Folder = this;
            _score4.Text = "4. ";

            _score5n = new GUIText();
            _score5n.Style = styleScore;
            _score5n.Size = new Vector2(750, 200);
            _score5n.Position = new Vector2(x + z, y + h * (5));
            _score5n.Visible = true;
            _score5n.Folder = this;
            _score5n.Text = "";

            _score5 = new GUIText();
            _score5.Style = styleMain;
            _score5.Size = new Vector2(750, 200);
            _score5.Position = new Vector2(x, y + h * (5));
            _score5.Visible = true;
            _score5.Folder = this;
            _score5.Text = "5. ";




            // Bound after all controls exist, so the select handler can fire only on a fully built
            // screen.
            SetupInputMap();




        }

        /// <summary>
        /// Does nothing on wake; every row is refreshed in OnRender instead.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {

        }

        private void SetupInputMap()
        {
            // Both the A button on player one's controller and the keyboard Enter key go to the
            // same handler.
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, On_Option1_Select);

            int keyboard = InputManager.Instance.FindDevice("keyboard");
            InputMap.BindCommand(keyboard, (int)Keys.Enter, null, On_Option1_Select);
        }

        public override void OnRender(Vector2 offset, GarageGames.Torque.MathUtil.RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);

            // Walks every saved score, but only indexes 0 to 4 have a row; entries past the fifth
            // are measured and then ignored.
            for (int i = 0; i < Game.Instance.SaveData.Scores.Count; i++)
            {
                // Estimates width from character counts at 2.6 units per character, with the cast
                // truncating; a 4-digit score gives (int)10.4 = 10, so this is 45 - 10 = 35.
                int scoreLeaderLength = 45 - ((int)(Game.Instance.SaveData.Scores[i].Score.ToString().Length * 2.6));

                // Continuing the example, character is 50 + 35 = 85.
                int character = 50 + scoreLeaderLength;

                

                // An 8-character gamer tag gives (int)20.8 = 20, so the leader is 85 - 20 = 65,
                // and the loop below adds 64 dots; a leader of 1 or less adds none.
                _leaderLength = character - ((int)(Game.Instance.SaveData.Scores[i].GamerTag.Length * 2.6));

                // The five branches are identical apart from the control they fill and the rank
                // prefix.
                if (i == 0)
                {
                    // Text is rebuilt from the rank prefix on every render, so dots and scores do
                    // not pile up across frames.
                    _score1.Text = "1. " + Game.Instance.SaveData.Scores[i].GamerTag;

                    for (int ii = 1; ii < _leaderLength; ii++)
                    {
                        _score1.Text = _score1.Text + ".";
                    }

                    // Any row whose score ties the player's total is highlighted while HighScore
                    // is set; nothing here ever sets the style back to styleMain.
                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) && (Game.Instance.GameState.HighScore))
                    {
                        _score1.Style = styleHigh;
                    }

                    // The score goes after the dots, so shorter tags and scores get more dots and
                    // the row ends near the same place.
                    _score1.Text = _score1.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }
                if (i == 1)
                {
                    // Same as the first row, for index 1.
                    _score2.Text = "2. " + Game.Instance.SaveData.Scores[i].GamerTag;

                    for (int ii = 1; ii < _leaderLength; ii++)
                    {
                        _score2.Text = _score2.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) && (Game.Instance.GameState.HighScore))
                    {
                        _score2.Style = styleHigh;
                    }

                    _score2.Text = _score2.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }

                if (i == 2)
                {
                    // Same as the first row, for index 2.
                    _score3.Text = "3. " + Game.Instance.SaveData.Scores[i].GamerTag;

                    for (int ii = 1; ii < _leaderLength; ii++)
                    {
                        _score3.Text = _score3.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) && (Game.Instance.GameState.HighScore))
                    {
                        _score3.Style = styleHigh;
                    }

                    _score3.Text = _score3.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }

                if (i == 3)
                {
                    // Same as the first row, for index 3.
                    _score4.Text = "4. " + Game.Instance.SaveData.Scores[i].GamerTag;
                    
                    for (int ii = 1; ii < _leaderLength; ii++)
                    {
                        _score4.Text = _score4.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) && (Game.Instance.GameState.HighScore))
                    {
                        _score4.Style = styleHigh;
                    }

                    _score4.Text = _score4.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }

                if (i == 4)
                {
                    // Same as the first row, for index 4.
                    _score5.Text = "5. " + Game.Instance.SaveData.Scores[i].GamerTag;

                    for (int ii = 1; ii < _leaderLength; ii++)
                    {
                        _score5.Text = _score5.Text + ".";
                    }

                    if ((Game.Instance.GameState.PlayerTotalScore == Game.Instance.SaveData.Scores[i].Score) && (Game.Instance.GameState.HighScore))
                    {
                        _score5.Style = styleHigh;
                    }

                    _score5.Text = _score5.Text + Game.Instance.SaveData.Scores[i].Score.ToString();
                }


            }

            

           
           
        }

        private void Select()
        {
           

        }

        /// <summary>
        /// Bound to A and Enter in SetupInputMap.
        /// </summary>
        private void On_Option1_Select()
        {
            // The click sound is started before control passes to the game, which moves on to the
            // next screen.
            Game.Instance.SoundGroup.PlaySound("menuclick");
            Game.Instance.OnFinishedLoadSplashGarageGames();
        }

        private void On_Option2_Select()
        {
        }




    }
}
