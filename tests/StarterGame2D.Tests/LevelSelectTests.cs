using System;
using System.Linq;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>The world level selects (1-5) and the trial select, driven with pad buttons and keys.</summary>
    [Collection("Game")]
    public class LevelSelectTests
    {
        private const int Up = (int)GamePadObjects.Up, Down = (int)GamePadObjects.Down, Left = (int)GamePadObjects.Left, Right = (int)GamePadObjects.Right, A = (int)GamePadObjects.A, B = (int)GamePadObjects.B, X = (int)GamePadObjects.X, Y = (int)GamePadObjects.Y;
        private const int Enter = (int)Keys.Enter, Escape = (int)Keys.Escape, Space = (int)Keys.Space;

        private readonly GameFixture _game;

        public LevelSelectTests(GameFixture game) { _game = game; }

        /// <summary>A save with 105 levels and 7 trials, none completed and without stars.</summary>
        internal static SaveData Save()
        {
            SaveData save = new SaveData();
            for (int i = 0; i < 105; i++)
                save.LevelInfo.Add(new LevelInformation { LevelID = i });
            for (int i = 0; i < 7; i++)
                save.TutLevelInfo.Add(new LevelInformation { LevelID = i });
            return save;
        }

        /// <summary>Makes the given save the one the game has read.</summary>
        internal static void UseSave(SaveData save)
        {
            Game.Instance.SaveData = save;
            Game.Instance.GameState.SaveFileLoaded = true;
        }


        private static GUIControl Screen { get { return GUICanvas.Instance.ContentControl; } }

        /// <summary>Top-left corner of a grid slot (the trial select has one row, lower down).</summary>
        private static Vector2 Slot(int slot)
        {
            return Screen is GuiTrialSelect1 ? new Vector2(185 + 132 * slot, 325) : new Vector2(185 + 132 * (slot % 7), 225 + 132 * (slot / 7));
        }

        private static GUIBitmap[] Bitmaps(string name)
        {
            return Screen.FolderObjects.OfType<GUIBitmap>().Where(b => b.Bitmap.EndsWith("\\" + name)).ToArray();
        }

        /// <summary>The bitmap of the tile drawn for a slot (the first one put at its corner).</summary>
        private static string Tile(int slot)
        {
            return Screen.FolderObjects.OfType<GUIBitmap>().First(b => b.Position == Slot(slot)).Bitmap;
        }

        private static int Stars(int slot)
        {
            Vector2 corner = Slot(slot);
            return Bitmaps("Star1").Count(s => s.Position.Y == corner.Y + 70 && s.Position.X >= corner.X && s.Position.X < corner.X + 128);
        }

        private string Since(int mark) { return _game.Log.ToString().Substring(mark).Replace("\r", ""); }

        [Fact]
        public void WorldSelectPlaysUnlockedSlotsAndLeavesToTitleOrOptions()
        {
            GameFixture.ToTitle();
            Guide.SimulateTrialMode(false);
            try
            {
                SaveData save = Save();
                save.LevelInfo[0].Completed = true;
                save.LevelInfo[0].Stars = 3;
                UseSave(save);

                Game.Instance.GotoLevelSelect(1);
                Assert.IsType<GuiLevelSelect1>(Screen);
                Assert.Equal(3, Stars(0));

                // Down enters the grid; Up back to the world row and Down again leave the tile
                // where it was once its pop is over.
                GameFixture.Tap(0, Down);
                GameFixture.Tap(0, Up);
                GameFixture.Tap(0, Down);
                GameFixture.Step(300);
                Assert.Equal(Slot(0), Bitmaps("LevelUnlocked1High")[0].Position);

                // Slot 3 is locked (level 2 not completed): A does nothing.
                GameFixture.Tap(0, Right);
                GameFixture.Tap(0, Right);
                GameFixture.Tap(0, A);
                Assert.IsType<GuiLevelSelect1>(Screen);

                // Slot 2 follows a completed level: Enter plays it.
                int mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, Left);
                GameFixture.Tap(GameFixture.Keyboard, Enter);
                Assert.IsType<GuiPlay>(Screen);
                Assert.Contains("[scene] data\\levels\\AFLevel1_2.txscene", Since(mark));
                Assert.Equal(1, Game.Instance.GameState.CurrentLevelID);
                Assert.Equal(1, Game.Instance.GameState.CurrentLevelNum);

                // Slot 1 plays the story first, with the level recorded for after it.
                Game.Instance.GotoLevelSelect(1);
                GameFixture.Tap(0, Down);
                GameFixture.Tap(GameFixture.Keyboard, Space);
                Assert.IsType<GuiStory>(Screen);
                Assert.Equal("AFLevel1_1.txscene", Game.Instance.GameState.CurrentLevel);
                Assert.Equal(0, Game.Instance.GameState.CurrentLevelID);

                // Left/Right on the world row open the other worlds.
                Game.Instance.GotoLevelSelect(1);
                GameFixture.Tap(0, Right);
                Assert.IsType<GuiLevelSelect2>(Screen);
                GameFixture.Tap(0, Right);
                Assert.IsType<GuiLevelSelect3>(Screen);
                GameFixture.Tap(0, Left);
                Assert.IsType<GuiLevelSelect2>(Screen);

                // B (each world) and Escape go to the title; Y loads the options scene.
                foreach (int world in new[] { 1, 2, 3 })
                {
                    Game.Instance.GotoLevelSelect(world);
                    mark = _game.Log.ToString().Length;
                    GameFixture.Tap(0, B);
                    Assert.EndsWith("[scene] data\\levels\\PFPressStartScreen1.txscene\n[screen] GuiBlank \n", Since(mark));
                }
                Game.Instance.GotoLevelSelect(2);
                GameFixture.Tap(GameFixture.Keyboard, Escape);
                Assert.IsType<GuiBlank>(Screen);
                Game.Instance.GotoLevelSelect(3);
                mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, Y);
                Assert.Contains("[scene] data\\levels\\PFOptionsScreen1.txscene", Since(mark));
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        /// <summary>
        /// A slot is unlocked when the level before it is completed (its own completion does not
        /// count), world 1 slot 1 always, nothing in a world select in trial; trials unlock from
        /// TutLevelInfo. `completed` is the save entry marked completed (-1 none).
        /// </summary>
        [Theory]
        [InlineData(true, 1, 0, -1, true)]
        [InlineData(true, 1, 1, 0, true)]
        [InlineData(true, 1, 1, 1, false)]
        [InlineData(true, 2, 0, -1, false)]
        [InlineData(true, 3, 0, 41, true)]
        [InlineData(false, 1, 0, -1, false)]
        [InlineData(false, 500, 1, 0, true)]
        public void SlotsUnlockFromTheSave(bool paid, int world, int slot, int completed, bool unlocked)
        {
            GameFixture.ToTitle();
            SaveData before = Game.Instance.SaveData;
            bool loaded = Game.Instance.GameState.SaveFileLoaded;
            Guide.SimulateTrialMode(!paid);
            try
            {
                SaveData save = Save();
                if (completed >= 0)
                    (world == 500 ? save.TutLevelInfo : save.LevelInfo)[completed].Completed = true;
                UseSave(save);

                Game.Instance.GotoLevelSelect(world);

                Assert.Equal(unlocked, Tile(slot).Contains("Unlocked"));
            }
            finally
            {
                if (paid)
                    GameFixture.Restart(false);
                else
                {
                    Game.Instance.SaveData = before;
                    Game.Instance.GameState.SaveFileLoaded = loaded;
                }
            }
        }

        [Theory]
        [InlineData(4, 63)]
        [InlineData(5, 84)]
        public void WorldsFourAndFiveOpenOnTheirOwnSliceOfTheSave(int world, int first)
        {
            GameFixture.ToTitle();
            Guide.SimulateTrialMode(false);
            try
            {
                SaveData save = Save();
                save.LevelInfo[first - 1].Completed = true;
                save.LevelInfo[first].Stars = 2;
                UseSave(save);
                int mark = _game.Log.ToString().Length;

                Game.Instance.GotoLevelSelect(world);
                GameFixture.Step(1000);
                GameFixture.Tap(0, Down);
                GameFixture.Tap(0, Up);
                GameFixture.Step(1000);

                Assert.Equal("GuiLevelSelect" + world, Screen.GetType().Name);
                Assert.DoesNotContain("Error", Since(mark));
                Assert.Contains("Unlocked", Tile(0));
                Assert.DoesNotContain("Unlocked", Tile(1));
                Assert.Equal(2, Stars(0));
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        /// <summary>
        /// Up puts back what its cancel leaves popped: the tile when the grid's top row leaves for
        /// the bubbles, the bubble when the bubble row already has focus, also when Down and Up
        /// come before the opening pop of the bubble is over.
        /// </summary>
        [Fact]
        public void UpRestoresThePoppedTileAndBubble()
        {
            GameFixture.ToTitle();
            try
            {
                UseSave(Save());
                Game.Instance.GotoLevelSelect(2);

                GameFixture.Tap(0, Down);
                GameFixture.Tap(0, Up);
                GameFixture.Tap(0, Up);
                GameFixture.Step(300);

                GUIBitmap bubble = Bitmaps("Level2Bubble1Selected")[0];
                Assert.Equal(new Vector2(556, 50), bubble.Position);
                Assert.Equal(new Vector2(176, 176), bubble.Size);
                GUIBitmap tile = Bitmaps("LevelLockedHigh2")[0];
                Assert.Equal(Slot(0), tile.Position);
                Assert.Equal(new Vector2(128, 128), tile.Size);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        [Fact]
        public void TrialSelectPlaysUnlockedTrialsAndLeavesToTitleOrOptions()
        {
            GameFixture.ToTitle();
            SaveData before = Game.Instance.SaveData;
            bool loaded = Game.Instance.GameState.SaveFileLoaded;
            try
            {
                SaveData save = Save();
                save.TutLevelInfo[0].Completed = true;
                save.TutLevelInfo[1].Stars = 2;
                UseSave(save);

                Game.Instance.GotoLevelSelect(500);
                Assert.IsType<GuiTrialSelect1>(Screen);
                Assert.Equal(new[] { "T-1", "T-2" }, Screen.FolderObjects.OfType<GUIText>().Select(t => t.Text));
                Assert.Equal(2, Stars(1));

                // T-3 is locked: A does nothing.
                GameFixture.Tap(0, Right);
                GameFixture.Tap(0, Right);
                GameFixture.Tap(0, A);
                Assert.IsType<GuiTrialSelect1>(Screen);

                // T-2 loads its trial level with GuiPlay.
                int mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, Left);
                GameFixture.Tap(0, A);
                Assert.IsType<GuiPlay>(Screen);
                Assert.Contains("[scene] data\\levels\\PFTrial1_2.txscene", Since(mark));
                Assert.Equal(1, Game.Instance.GameState.CurrentLevelID);

                // T-1 plays the story first.
                Game.Instance.GotoLevelSelect(500);
                mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, A);
                Assert.IsType<GuiStory>(Screen);
                Assert.Contains("[scene] data\\levels\\PFStory1.txscene", Since(mark));
                Assert.Equal("PFTrial1_1.txscene", Game.Instance.GameState.CurrentLevel);

                // X goes to the trial title, Y to the options.
                Game.Instance.GotoLevelSelect(500);
                mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, X);
                Assert.EndsWith("[scene] data\\levels\\PFPressStartScreenTrial1.txscene\n[screen] GuiBlank \n", Since(mark));
                Game.Instance.GotoLevelSelect(500);
                mark = _game.Log.ToString().Length;
                GameFixture.Tap(0, Y);
                Assert.Contains("[scene] data\\levels\\PFOptionsScreen1.txscene", Since(mark));
            }
            finally
            {
                Game.Instance.SaveData = before;
                Game.Instance.GameState.SaveFileLoaded = loaded;
                GameFixture.ToTitle();
            }
        }
    }
}
