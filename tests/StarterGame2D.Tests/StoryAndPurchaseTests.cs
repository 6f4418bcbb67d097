/*
 * Covers the screens around play: the story scroller, game over with the high-score table, the buy
 * screen and the thank-you screen. Each test starts from Fresh, drives input through GameFixture,
 * and checks the screen type, the log tail, the game state and the save file read back from
 * storage. Tests that switch to paid mode restart with false in finally. The story tests install a
 * scene builder that registers a ready-made scrolling backdrop.
 */
using System.Linq;
using System.Reflection;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>Story, game over and high scores, buy and thank-you screens.</summary>
    [Collection("Game")]
    public class StoryAndPurchaseTests
    {
        /// <summary>
        /// Pad buttons as integer codes for GameFixture.Tap.
        /// </summary>
        private const int A = (int)GamePadObjects.A, B = (int)GamePadObjects.B, X = (int)GamePadObjects.X;
        /// <summary>
        /// Log tails expected on returning to each title; the space after GuiBlank is part of the
        /// logged line.
        /// </summary>
        private const string TrialTitle = "[scene] data\\levels\\PFPressStartScreenTrial1.txscene\n[screen] GuiBlank \n";
        private const string FullTitle = "[scene] data\\levels\\PFPressStartScreen1.txscene\n[screen] GuiBlank \n";

        private readonly GameFixture _game;

        public StoryAndPurchaseTests(GameFixture game) { _game = game; }

        /// <summary>
        /// The fixture log with carriage returns removed, so EndsWith checks use "\n" only.
        /// </summary>
        private string Log { get { return _game.Log.ToString().Replace("\r", ""); } }

        private static GUIControl Screen { get { return GUICanvas.Instance.ContentControl; } }

        /// <summary>
        /// The title, with the keys that screens earlier in the session bound on player 1's map
        /// (GuiStory, a level) cleared, as GotoLevelSelect clears them.
        /// </summary>
        private static void Fresh()
        {
            GameFixture.ToTitle();
            // Clears the bindings only on whichever controller is player 1.
            PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap.ClearControls();
        }

        /// <summary>Loads PFStory1 as the trial select's T-1 does, its scene holding a scrolling backdrop.</summary>
        private static T2DScroller LoadStory()
        {
            // The backdrop is built before the scene loads and registered by the builder only for
            // the PFStory1 path. It is returned so the test can read its scroll offset and rate.
            T2DScroller backdrop = new T2DScroller { Name = "StoryBackdrop" };
            backdrop.Components.AddComponent(new StoryScrollerComponent
            {
                ScrollSpeed = new Vector2(0, 0.2f), EndScrollPosition = new Vector2(0, 0.5f),
            });
            Game.Instance.SceneLoader.SceneBuilder = path =>
            {
                if (path.EndsWith("PFStory1.txscene"))
                    TorqueObjectDatabase.Instance.Register(backdrop);
            };
            // Level ID and number 0 make the story lead on to the first trial level, PFTrial1_1.
            Game.Instance.GameState.CurrentLevelID = 0;
            Game.Instance.GameState.CurrentLevelNum = 0;
            Game.Instance.LoadStory("PFStory1.txscene");
            return backdrop;
        }

        /// <summary>A rank's label on GuiGameOver (nothing is drawn, so its fields are read).</summary>
        private static GUIText Row(GUIControl screen, int rank)
        {
            // Reads the private field "_score" plus the 1-based rank by reflection. An unknown
            // rank gets null from GetField and then throws.
            return (GUIText)screen.GetType().GetField("_score" + rank, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        private static Color RowColor(GUIControl screen, int rank)
        {
            // The base color of the row's text style; the asserts expect Crimson only on the
            // player's own row.
            return ((GUITextStyle)Row(screen, rank).Style).TextColor[CustomColor.ColorBase];
        }

        [Fact]
        public void StoryScrollsToItsEndThenGoesOnToTheLevelItPreceded()
        {
            Fresh();
            T2DScroller backdrop = LoadStory();

            Assert.IsType<GuiStory>(Screen);
            Assert.True(Game.Instance.GameState.InStory);
            // At 0.2 a second, one second puts the offset near 0.2, inside 0.1 to 0.4. By four
            // seconds it would pass 0.5, so the test expects the scroll stopped at its end: rate
            // 0, offset 0.5 up to 0.52.
            GameFixture.Step(1000);
            Assert.InRange(backdrop.TextureOffsetY, 0.1f, 0.4f);
            GameFixture.Step(3000);
            Assert.Equal(0, backdrop.ScrollRateY);
            Assert.InRange(backdrop.TextureOffsetY, 0.5f, 0.52f);

            // A after the scroll has ended moves on to the level.
            GameFixture.Tap(0, A);

            Assert.EndsWith("[scene] data\\levels\\PFTrial1_1.txscene\n[screen] GuiPlay \n", Log);
            Assert.IsType<GuiPlay>(Screen);
            Assert.False(Game.Instance.GameState.InStory);
        }

        [Fact]
        public void StoryAfterTheLastLevelGoesToTheTitle()
        {
            Fresh();
            Guide.SimulateTrialMode(false);
            try
            {
                // As GuiScore leaves things before it loads PFStory2: every level saved, the last one played.
                GameState state = Game.Instance.GameState;
                // Adds completed entries until the count reaches TotalLevels. Each new ID is the
                // current count, so existing entries keep their IDs, and nothing is added if the
                // save is already full.
                while (Game.Instance.SaveData.LevelInfo.Count < state.TotalLevels)
                    Game.Instance.SaveData.LevelInfo.Add(new LevelInformation { LevelID = Game.Instance.SaveData.LevelInfo.Count, Completed = true });
                state.CurrentLevelID = state.TotalLevels - 1;
                Game.Instance.LoadStory("PFStory2.txscene");

                // The keyboard's Space also leaves the story.
                GameFixture.Tap(GameFixture.Keyboard, (int)Keys.Space);

                // The story scene is followed directly by the full title, since the game is now
                // paid.
                Assert.EndsWith("[scene] data\\levels\\PFStory2.txscene\n[screen] GuiStory \n" + FullTitle, Log);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        [Fact]
        public void GameOverOffersThePurchaseInTrialAndShowsTheTopFiveWhenPaid()
        {
            Fresh();
            // The score count is captured so the test can show a trial game over adds no score.
            int saved = Game.Instance.SaveData.Scores.Count;
            Game.Instance.GameState.PlayerTotalScore = 700;
            Game.Instance.GameOver();

            Assert.IsType<GuiGameOverPurchase>(Screen);
            Assert.Equal("Into", Game.Instance.MusicCue.Name);
            Assert.Equal(saved, Game.Instance.SaveData.Scores.Count);
            GameFixture.Tap(0, X);                       // nobody signed in: the sign-in guide, which changes nothing
            Assert.IsType<GuiGameOverPurchase>(Screen);
            GameFixture.Tap(0, A);
            // A takes the trial player back to the trial title.
            Assert.EndsWith(TrialTitle, Log);

            Guide.SimulateTrialMode(false);
            try
            {
                // Two existing scores by "Ace", 300 and 900, leave room for the new 700 within
                // five.
                Game.Instance.SaveData.Scores = new[] { 300, 900 }.Select(s => new HighScore { GamerTag = "Ace", Score = s }).ToList();
                Game.Instance.GameOver();

                // With nobody signed in, the score is saved under "Player 1".
                Assert.Equal("Player 1", Game.Instance.GameState.GamerTag);
                // The new 700 lands between 900 and 300: scores are kept highest first.
                Assert.Equal(new[] { 900, 700, 300 }, Game.Instance.SaveData.Scores.Select(s => s.Score));
                SaveData file = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
                Assert.Contains(file.Scores, s => s.Score == 700 && s.GamerTag == "Player 1");
                // A short step lets the game-over table appear.
                GameFixture.Step(20);
                Assert.IsType<GuiGameOver>(Screen);
                GUIControl table = Screen;
                Assert.StartsWith("1. Ace.", Row(table, 1).Text);
                // Rank 2 is the player's score: the name, then at least one dot of padding, then
                // 700.
                Assert.Matches(@"^2\. Player 1\.+700$", Row(table, 2).Text);
                Assert.Equal(Color.Crimson, RowColor(table, 2));
                Assert.NotEqual(Color.Crimson, RowColor(table, 1));
                Assert.NotEqual(Color.Crimson, RowColor(table, 3));
                Assert.Contains(table.FolderObjects.OfType<GUIText>(), t => t.Text == "Player Total Score: 700");

                GameFixture.Tap(GameFixture.Keyboard, (int)Keys.Enter);
                Assert.EndsWith(FullTitle, Log);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        /// <summary>
        /// The cases cover a list under five, a score lower than the fifth, and a score that pushes
        /// out the lowest.
        /// </summary>
        [Theory]
        [InlineData(new[] { 500 }, 0, new[] { 500, 0 })]                                       // under five every score goes in
        [InlineData(new[] { 400, 900, 500, 800, 600 }, 300, new[] { 900, 800, 600, 500, 400 })]  // lower than the fifth: left out
        [InlineData(new[] { 400, 900, 500, 800, 600 }, 700, new[] { 900, 800, 700, 600, 500 })]  // higher: the lowest goes
        public void GameOverKeepsTheTopFiveInOrder(int[] scores, int total, int[] expected)
        {
            Fresh();
            Guide.SimulateTrialMode(false);
            try
            {
                Game.Instance.SaveData.Scores = scores.Select(s => new HighScore { GamerTag = "Ace", Score = s }).ToList();
                // Reset first, so the final assert shows GameOver itself set or left the flag.
                Game.Instance.GameState.HighScore = false;
                Game.Instance.GameState.PlayerTotalScore = total;
                Game.Instance.GameOver();

                Assert.Equal(expected, Game.Instance.SaveData.Scores.Select(s => s.Score));
                // The flag is true only when the player's entry made the kept list, so it is false
                // in the case where 300 is left out.
                Assert.Equal(Game.Instance.SaveData.Scores.Any(s => s.GamerTag == "Player 1"), Game.Instance.GameState.HighScore);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        [Fact]
        public void BuyScreenResumesExitsOnlyWithTheOptionAndThanksOncePaid()
        {
            Fresh();
            LoadStory();
            // X during the story opens the buy screen.
            GameFixture.Tap(0, X);

            Assert.IsType<GuiBuyScreen>(Screen);
            GUIBitmap buy = (GUIBitmap)Screen;
            Assert.Equal("data\\images\\UI\\buyscreen", buy.Bitmap);
            // Game time scale is 0 while the buy screen shows and comes back above 0 when A
            // resumes the story.
            Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
            GameFixture.Tap(0, B);                       // no exit option: B does nothing
            GameFixture.Tap(0, X);                       // nobody signed in: the sign-in guide, which changes nothing
            Assert.Same(buy, Screen);
            Assert.False(Game.Instance.IsExiting);
            GameFixture.Tap(0, A);
            Assert.IsType<GuiStory>(Screen);
            Assert.True(Game.Instance.Engine.GameTimeScale > 0);
            Assert.False(Game.Instance.GameState.InMenu);

            try
            {
                // From the trial title's second item (TrialMenuComponent.Select): the level has ended.
                GameFixture.ToTitle();
                // Set as the trial title's second item sets it; screens are then set directly
                // instead of being reached by navigation.
                Game.Instance.GameState.ExitOptionOn = true;
                GUICanvas.Instance.SetContentControl(new GuiBuyScreen());
                GameFixture.Tap(0, A);
                Assert.EndsWith(TrialTitle, Log);
                GUICanvas.Instance.SetContentControl(new GuiBuyScreen());
                // B exits the game only now that the exit option is on.
                GameFixture.Tap(0, B);
                Assert.True(Game.Instance.IsExiting);

                // Switching to paid mode and running one tick is enough for the buy screen to show
                // the thank-you screen.
                Guide.SimulateTrialMode(false);
                Game.Instance.Tick();
                Assert.IsType<GuiThankScreen>(Screen);
                GameFixture.Tap(0, A);
                Assert.EndsWith(FullTitle, Log);
                Assert.False(Game.Instance.GameState.TrialMode);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }
    }
}
