using System;
using System.Linq;
using System.Reflection;
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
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
    [Collection("Game")]
    public class LevelTests
    {
        private const int Pad = 0, A = (int)GamePadObjects.A, B = (int)GamePadObjects.B, Y = (int)GamePadObjects.Y, Space = (int)Keys.Space, Escape = (int)Keys.Escape;
        private readonly GameFixture _game;

        public LevelTests(GameFixture game) { _game = game; }

        /// <summary>
        /// From the title, plays level <paramref name="levelId"/> of the current mode the way the
        /// selects do (CurrentLevelID, WorldNumber, then NextLevel with the level's number) on a
        /// fresh save, which <see cref="Run"/> puts back afterwards.
        /// </summary>
        private static LevelScene Play(LevelScene scene, int levelId = 0)
        {
            GameFixture.ToTitle();
            scene.Install();
            Game.Instance.GameState.WorldNumber = levelId / 21 + 1;
            Game.Instance.GameState.CurrentLevelID = levelId;
            Game.Instance.NextLevel(Guide.IsTrialMode ? levelId : levelId % 21);
            return scene;
        }

        /// <summary>Runs a test on a fresh save and puts the game's save back (also on disk) after.</summary>
        private static void Run(Action test)
        {
            SaveData saved = Game.Instance.SaveData;
            Game.Instance.SaveData = new SaveData();
            try { test(); }
            finally
            {
                Game.Instance.SaveData = saved;
                StorageManager.Instance.SaveData(saved, "playerscore");
            }
        }

        private static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private int Launches { get { return _game.Log.ToString().Split('\n').Count(l => l.StartsWith("Current Fish>>>>>")); } }

        private static void Hold(int device, int code, float ms)
        {
            InputManager.Instance.Press(device, code);
            GameFixture.Step(ms);
            InputManager.Instance.Release(device, code);
            GameFixture.Step(50);
        }

        [Fact]
        public void LevelStartsOnTheSnapPointThenPansToTheStart()
        {
            LevelScene scene = Play(new LevelScene(), 1);

            Assert.Equal(new[] { @"data\levels\PFTrial1_2.txscene" }, scene.Loaded);
            Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
            Assert.Equal("level", Game.Instance.MusicCue.Name);
            Assert.Equal(scene.CameraSnap.Position, scene.Camera.Position);
            GameFixture.Step(4000);
            Assert.True(Vector2.Distance(scene.CameraStart.Position, scene.Camera.Position) < 5);
        }

        /// <summary>
        /// The tutorial of a level not seen yet comes 1 s in, once; A closes it, Y restarts,
        /// B goes back to the trial select. Space launches afterwards (the tutorial's keys left with it).
        /// </summary>
        [Theory]
        [InlineData(A, "GuiPlay", 1)]
        [InlineData(Y, "GuiPlay", 2)]
        [InlineData(B, "GuiTrialSelect1", 1)]
        public void TutorialComesOnceAndItsButtonsLeadOn(int button, string screen, int loads)
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene { TutorialLevel = 2 });
                GameFixture.Step(900);
                Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
                GameFixture.Step(200);
                Assert.IsType<GuiTutorial>(GUICanvas.Instance.ContentControl);
                Assert.Equal(2, Game.Instance.SaveData.TutorialLevel);

                GameFixture.Tap(Pad, button);
                GameFixture.Step(1500);
                Assert.Equal(screen, GUICanvas.Instance.ContentControl.GetType().Name);
                Assert.Equal(loads, scene.Loaded.Count);
                if (screen == "GuiPlay")
                {
                    int launches = Launches;
                    GameFixture.Tap(GameFixture.Keyboard, Space);
                    Assert.Equal(launches + 1, Launches);
                }
            });
        }

        /// <summary>Arrows and the left stick move the cannon; DPad left and '-' set the power within 0..83.2.</summary>
        [Fact]
        public void CannonMovesAndThePowerMeterStaysInRange()
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene());
                Vector2 start = scene.Cannon.Position;
                Hold(GameFixture.Keyboard, (int)Keys.Up, 500);
                Assert.InRange(start.Y - scene.Cannon.Position.Y, 9, 11);
                Assert.Equal(Vector2.Zero, scene.Cannon.Physics.Velocity);

                InputManager.Instance.SetValue(Pad, (int)GamePadObjects.LeftThumbX, 0.5f);
                GameFixture.Step(50);
                Assert.Equal(10, scene.Cannon.Physics.VelocityX);
                InputManager.Instance.SetValue(Pad, (int)GamePadObjects.LeftThumbX, 0);

                Hold(Pad, (int)GamePadObjects.Left, 5000);
                Assert.InRange(scene.Meter.Size.Y, 83.2f, 83.45f);
                Hold(GameFixture.Keyboard, (int)Keys.OemMinus, 8000);
                Assert.Equal(new Vector2(18, 0), scene.Meter.Size);
            });
        }

        /// <summary>
        /// Space puts fish 1 at the cannon mouth with rotation x power x variance, the cannon
        /// animates and the camera follows; while paused Space only resumes; nothing after the last fish.
        /// </summary>
        [Fact]
        public void SpaceLaunchesTheNextFishFromTheCannon()
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene { LevelSpeedVariance = 1.5f });
                scene.Cannon.Rotation = 60;
                int launches = Launches;
                GameFixture.Tap(GameFixture.Keyboard, Space);

                T2DSceneObject fish = scene.Fish[0];
                Assert.Equal(30, fish.Physics.VelocityX, 3);
                Vector2 mouth = scene.Cannon.GetWorldLinkPosition(new Vector2(1, 0), 0, Vector2.Zero);
                Assert.True(Vector2.Distance(mouth, fish.Position) < 3);
                Assert.True(scene.Cannon.IsAnimationPlaying);
                GameFixture.Step(200);
                Assert.Equal(fish.Position, scene.Camera.Position);

                GameFixture.Tap(GameFixture.Keyboard, Escape);
                Assert.True(Game.Instance.GameState.Paused);
                GameFixture.Tap(GameFixture.Keyboard, Space);
                Assert.False(Game.Instance.GameState.Paused);
                Assert.Equal(launches + 1, Launches);

                GameFixture.Tap(GameFixture.Keyboard, Space);
                GameFixture.Tap(GameFixture.Keyboard, Space);
                Assert.Equal(launches + 2, Launches);
            });
        }

        /// <summary>
        /// A fast hit takes the cat through its damage stage, the next one kills it: effect,
        /// debris, score (shown by GuiPlay), removal. The cannon is low and near the cat so the fish
        /// hits nearly level: a shot to the left hurts like one to the right.
        /// </summary>
        [Theory]
        [InlineData(0f, 35f)]
        [InlineData(180f, -35f)]
        public void FastHitsDamageThenDestroyTheCat(float rotation, float catX)
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene { LevelSpeedVariance = 3, CatLevelsOfDamage = 1 });
                scene.Cannon.Rotation = rotation;
                scene.Cannon.Position = new Vector2(0, 33);
                T2DAnimatedSprite cat = scene.Cats[0];
                cat.Position = new Vector2(catX, 35);
                DestructibleComponent life = cat.Components.FindComponent<DestructibleComponent>();
                T2DAnimationData hurt = new T2DAnimationData();
                life.AnimatedObject = true;
                life.AnimDmgLevel1 = hurt;
                life.DestructionEffect = new T2DParticleEffect();
                life.CloneOnDestruction = new T2DSceneObject();
                life.CloneOnDestruction.Components.AddComponent(new FSBodyComponent());
                life.NumberToClone = 2;

                GameFixture.Tap(GameFixture.Keyboard, Space);
                GameFixture.Step(2000);
                Assert.Equal(5, life.Health);
                Assert.Same(hurt, cat.AnimationData);
                Assert.True(cat.IsRegistered);

                GameFixture.Step(4000);
                GameFixture.Tap(GameFixture.Keyboard, Space);
                GameFixture.Step(2000);
                Assert.False(cat.IsRegistered);
                Assert.Equal(500, Game.Instance.GameState.PlayerLevelScore);
                Assert.Equal(1, Game.Instance.GameState.LevelKillCount);
                Assert.Equal("500", Field<GUIText>(GUICanvas.Instance.ContentControl, "_score").Text);
                Assert.NotEmpty(TorqueObjectDatabase.Instance.FindRegisteredObjects<T2DParticleEffect>());
                Assert.NotNull(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Cat1Clone1"));
            });
        }

        /// <summary>
        /// The cat dies to the first fish, both unused fish add their bonus, 20500 beats T-1's
        /// two-star mark (20000): GuiScore, and TutLevelInfo saved with the high score and stars.
        /// </summary>
        [Fact]
        public void KillingEveryCatWinsWithBonusStarsAndASave()
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene { NumOfFish = 3, CatHealth = 5, LevelSpeedVariance = 3, FishBonusPoints = 10000 });
                GameFixture.Tap(GameFixture.Keyboard, Space);
                GameFixture.Step(9000);
                Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
                GameFixture.Step(2000);

                Assert.IsType<GuiScore>(GUICanvas.Instance.ContentControl);
                Assert.Equal(20500, Game.Instance.GameState.PlayerLevelScoreFinal);
                Assert.Equal(2, Game.Instance.GameState.PlayerLevelStars);
                SaveData saved = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
                LevelInformation level = Assert.Single(saved.TutLevelInfo);
                Assert.Equal(20500, level.HighScore);
                Assert.Equal(2, level.Stars);
                Assert.True(level.Completed);
            });
        }

        /// <summary>
        /// In the trial, on T-2 (T-7 for the buy screen): GuiScore A goes on, Y replays, B goes
        /// back to the trial select; GuiFail A goes on only when the level was completed before.
        /// </summary>
        [Theory]
        [InlineData(true, A, false, 1, "PFTrial1_3")]
        [InlineData(true, Y, false, 1, "PFTrial1_2")]
        [InlineData(true, B, false, 1, "GuiTrialSelect1")]
        [InlineData(true, A, true, 6, "GuiBuyScreen")]
        [InlineData(false, A, true, 1, "PFTrial1_3")]
        [InlineData(false, A, false, 1, "GuiFail")]
        [InlineData(false, Y, false, 1, "PFTrial1_2")]
        [InlineData(false, B, false, 1, "GuiTrialSelect1")]
        public void ResultScreensLeadOn(bool won, int button, bool completedBefore, int levelId, string next)
        {
            Run(() =>
            {
                for (int i = 0; i <= levelId; i++)
                    Game.Instance.SaveData.TutLevelInfo.Add(new LevelInformation { Completed = i < levelId || completedBefore });
                LevelScene scene = Play(new LevelScene(), levelId);
                if (won)
                    scene.Level.LevelComplete();
                else
                    scene.Level.LevelFail();
                GameFixture.Tap(Pad, button);

                if (next.StartsWith("Gui"))
                    Assert.Equal(next, GUICanvas.Instance.ContentControl.GetType().Name);
                else
                    Assert.Equal(new[] { "PFTrial1_" + (levelId + 1), next }, scene.Loaded.Select(p => p.Substring(12, p.Length - 20)));
            });
        }

        /// <summary>GuiFail in the trial shows the trial's results for the level (as GuiScore does).</summary>
        [Fact]
        public void TrialFailScreenShowsTheTrialResults()
        {
            Run(() =>
            {
                for (int i = 0; i < 7; i++)
                    Game.Instance.SaveData.TutLevelInfo.Add(new LevelInformation { Completed = true, Stars = 3, HighScore = 25000 });
                LevelScene scene = Play(new LevelScene(), 1);
                scene.Level.LevelFail();
                GameFixture.Step(50);

                GUIControl fail = GUICanvas.Instance.ContentControl;
                Assert.Equal("HIGHSCORE: \n25000", Field<GUIText>(fail, "_highScore").Text);
                Assert.NotNull(Field<GUIBitmap>(fail, "_highStar"));
                Assert.Equal(@"data\images\UI\MidStreamMenu1All", Field<GUIBitmap>(fail, "_menuBackground").Bitmap);
            });
        }

        /// <summary>
        /// Paid (the test's own switch): GuiScore A after world 1's last level rolls over to world 2,
        /// after the last of all 63 plays PFStory2; a trial bought during play goes to the full
        /// title on Y and stays there.
        /// </summary>
        [Theory]
        [InlineData(false, 20, A, "AFLevel2_1.txscene", "GuiPlay")]
        [InlineData(false, 62, A, "PFStory2.txscene", "GuiStory")]
        [InlineData(true, 1, Y, "PFPressStartScreen1.txscene", "GuiBlank")]
        public void PaidResultsRollOverEndAndLeaveABoughtTrial(bool boughtInTrial, int levelId, int button, string scene, string screen)
        {
            try
            {
                Run(() =>
                {
                    for (int i = 0; i <= levelId; i++)
                    {
                        Game.Instance.SaveData.LevelInfo.Add(new LevelInformation { Completed = true });
                        Game.Instance.SaveData.TutLevelInfo.Add(new LevelInformation { Completed = true });
                    }
                    Guide.SimulateTrialMode(boughtInTrial);
                    LevelScene level = Play(new LevelScene(), levelId);
                    Guide.SimulateTrialMode(false);
                    level.Level.LevelComplete();
                    GameFixture.Tap(Pad, button);

                    Assert.EndsWith(@"\" + scene, _game.Log.ToString().Split('\n').Last(l => l.StartsWith("[scene]")).Trim());
                    Assert.Equal(screen, GUICanvas.Instance.ContentControl.GetType().Name);
                });
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        /// <summary>
        /// Paid: going on from the last level of the last world (5-21), as GuiScore's A goes on,
        /// leads to the full title; there is no world after it.
        /// </summary>
        [Fact]
        public void PaidNextLevelAfterTheLastWorldGoesToTheTitle()
        {
            Guide.SimulateTrialMode(false);
            try
            {
                GameFixture.ToTitle();
                Game.Instance.GameState.WorldNumber = Game.Instance.StaticWorldInfo.Count;
                Game.Instance.NextLevel(20);
                Game.Instance.NextLevel(21);

                string[] scenes = _game.Log.ToString().Split('\n').Where(l => l.StartsWith("[scene]")).Select(l => l.Trim()).ToArray();
                Assert.EndsWith(@"\AFLevel5_21.txscene", scenes[scenes.Length - 2]);
                Assert.EndsWith(@"\PFPressStartScreen1.txscene", scenes[scenes.Length - 1]);
                Assert.IsType<GuiBlank>(GUICanvas.Instance.ContentControl);
            }
            finally
            {
                GameFixture.Restart(false);
            }
        }

        /// <summary>
        /// Rest tests compare speeds: a fish flying up and to the left is neither removed as spent
        /// nor taken for the last fish at rest (which would end the level while it flies).
        /// </summary>
        [Fact]
        public void AFishFlyingLeftIsNotAtRest()
        {
            Run(() =>
            {
                LevelScene scene = Play(new LevelScene { NumOfFish = 1, LevelSpeedVariance = 2 });
                scene.Cannon.Rotation = 225;
                GameFixture.Tap(GameFixture.Keyboard, Space);
                GameFixture.Step(4000);

                Assert.True(scene.Fish[0].IsRegistered);
                Assert.True(scene.Fish[0].Physics.VelocityX < -40);
                Assert.False(Game.Instance.GameState.LevelComplete);
            });
        }
    }
}
