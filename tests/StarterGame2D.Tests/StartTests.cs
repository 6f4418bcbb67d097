/*
 * Checks what happens at program start by reading the fixture's text log. The log is marked from
 * the title, Main is called and game time is stepped, then the lines written since the mark are
 * compared in order. The paid test restarts in paid mode and restarts with false in its finally
 * block.
 */
using System;
using System.Linq;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace StarterGame2D.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture _game;

        public StartTests(GameFixture game) { _game = game; }

        [Fact]
        public void StartShowsBothSplashesThenTheTrialTitle()
        {
            GameFixture.ToTitle();
            // Log length before Main, so only lines written by this start are compared.
            int mark = _game.Log.ToString().Length;
            Game.Main();
            GameFixture.Step(5000);

            // Trimming each line removes carriage returns and the trailing space after GuiBlank.
            // The final "" comes from the log ending in a newline.
            string[] lines = _game.Log.ToString().Substring(mark).Split('\n').Select(l => l.Trim()).ToArray();
            Assert.Equal(new[]
            {
                @"[screen] GuiSplashScreen data\images\splashStudio",
                @"[screen] GuiSplashScreen data\images\TX_BG",
                @"[scene] data\levels\PFPressStartScreenTrial1.txscene",
                "[screen] GuiBlank",
                "",
            }, lines);
            Assert.IsType<GuiBlank>(GUICanvas.Instance.ContentControl);
            // The trial title plays the "king" cue.
            Assert.Equal("king", Game.Instance.MusicCue.Name);
            Assert.True(Game.Instance.GameState.TrialMode);
        }

        [Fact]
        public void PaidStartLoadsTheFullTitle()
        {
            try
            {
                GameFixture.Restart(true);

                // Carriage returns are removed so the check holds whichever line ending the log
                // uses. Here the tail must be the full title scene, not the trial one.
                Assert.EndsWith("[scene] data\\levels\\PFPressStartScreen1.txscene\n[screen] GuiBlank \n",
                    _game.Log.ToString().Replace("\r", ""));
                Assert.False(Game.Instance.GameState.TrialMode);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }
    }
}
