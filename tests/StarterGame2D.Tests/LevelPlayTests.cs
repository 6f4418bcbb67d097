/*
 * Drives one level of the shared running game by tapping pad buttons and keys, stepping game time,
 * and then checking registered objects, the screen on show, the pause flags and the camera. Each
 * test starts from the title through StartLevel, which installs a LevelScene with a set number of
 * fish and starts level 1. Dispose puts back the pad connection, the play flags and the time
 * scale, then returns to the title, so tests sharing the one game instance don't inherit each
 * other's changes. Timed behaviour is checked by stepping to just before a moment and then to just
 * after it.
 */
using System;
using System.Linq;
using System.Reflection;
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>Play in a level: losing, spent fish and special moves, pause, camera.</summary>
    [Collection("Game")]
    public class LevelPlayTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this holds the time scale as it was before
        /// that test; Dispose writes it back after pause and buy screens have set it to 0.
        /// </summary>
        private readonly float _timeScale = Game.Instance.Engine.GameTimeScale;

        /// <summary>
        /// Asking for the fixture makes xUnit supply the one shared GameFixture, so the game has
        /// been started through Main and stepped to the title before any test here runs.
        /// </summary>
        public LevelPlayTests(GameFixture game) { }

        /// <summary>Restores what the tests change and leaves the level for the title.</summary>
        public void Dispose()
        {
            // The pad is reconnected first because a disconnected pad pauses play, as the pause
            // test shows. Leaving it off would pause every later test.
            GamePad.SetConnected(PlayerIndex.One, true);
            Game.Instance.GameState.NeverDie = false;
            Game.Instance.GameState.DisablePauseScreen = false;
            Game.Instance.GameState.Paused = false;
            Game.Instance.Engine.GameTimeScale = _timeScale;
            // This comes after the flags are cleared, so the title is reached with play unpaused
            // and normal time.
            GameFixture.ToTitle();
        }

        /// <summary>
        /// Pad 0 is the first gamepad device. Button codes are the GamePadObjects values, and the
        /// key codes below are Keys values sent to device GameFixture.Keyboard.
        /// </summary>
        private const int Pad = 0, Start = (int)GamePadObjects.Start, Back = (int)GamePadObjects.Back, RB = (int)GamePadObjects.RightShoulder, A = (int)GamePadObjects.A, X = (int)GamePadObjects.X, Y = (int)GamePadObjects.Y;
        private const int RThumbX = (int)GamePadObjects.RightThumbX, LeftTrigger = (int)GamePadObjects.LeftTrigger, RightTrigger = (int)GamePadObjects.RightTrigger;
        private const int Enter = (int)Keys.Enter, Escape = (int)Keys.Escape, D = (int)Keys.D, Q = (int)Keys.Q;

        /// <summary>
        /// The scene is installed before NextLevel(1), and the same instance is returned so the
        /// test can reach its fish, cats, cannon and camera points.
        /// </summary>
        private static LevelScene StartLevel(int fish)
        {
            GameFixture.ToTitle();
            LevelScene scene = new LevelScene { NumOfFish = fish }.Install();
            Game.Instance.NextLevel(1);
            return scene;
        }

        private static void StepUntilAtRest(T2DSceneObject fish)
        {
            // Steps 100 ms at a time, at most 100 times, which is 10 s of game time. A fish
            // already at rest takes no steps. A fish that never settles fails the assertion below
            // instead of looping forever.
            for (int i = 0; i < 100 && fish.Physics.Velocity != Vector2.Zero; i++)
                GameFixture.Step(100);
            Assert.Equal(Vector2.Zero, fish.Physics.Velocity);
        }

        /// <summary>
        /// Uses a strict 5-unit radius: (0,0) and (3,4) are exactly 5 apart, so they are not near.
        /// </summary>
        private static bool Near(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) < 5; }

        /// <summary>
        /// Builds an unregistered sprite with a physics body, named so the tests can count the
        /// objects spawned from it. Bird templates also get a geom and an AngryBirdComponent.
        /// </summary>
        private static T2DAnimatedSprite Template(string name, bool bird = false)
        {
            T2DAnimatedSprite template = new T2DAnimatedSprite { Name = name };
            template.Components.AddComponent(new FSBodyComponent());
            if (bird)
            {
                template.Components.AddComponent(new FSGeomComponent());
                template.Components.AddComponent(new AngryBirdComponent());
            }
            return template;
        }

        private static bool PausePanelShown()
        {
            // Fails the test unless play is on screen. The panel is then read from the private
            // _pauseBackground field by reflection; if that field is renamed, GetField returns
            // null and the call throws.
            GuiPlay play = Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
            FieldInfo panel = typeof(GuiPlay).GetField("_pauseBackground", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((GUIBitmap)panel.GetValue(play)).Visible;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UsedUpFishWithCatsLeftAtRestLoseTheLevelUnlessNeverDie(bool neverDie)
        {
            // This is set before the level starts, so the flag is in force when the only fish is
            // spent.
            Game.Instance.GameState.NeverDie = neverDie;
            LevelScene scene = StartLevel(1);
            // Tapping A launches the one fish. 9 s is then allowed for it to land and rest while
            // the cat stays registered.
            GameFixture.Tap(Pad, A);
            GameFixture.Step(9000);

            Assert.True(scene.Cats[0].IsRegistered);
            if (neverDie)
                Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
            else
                Assert.IsType<GuiFail>(GUICanvas.Instance.ContentControl);
        }

        [Fact]
        public void AFishAtRestIsDestroyedThreeSecondsLater()
        {
            // Two fish are given, so one is still left after this launch.
            LevelScene scene = StartLevel(2);
            GameFixture.Tap(Pad, A);
            StepUntilAtRest(scene.Fish[0]);

            // Destruction is bracketed: the fish is still there 2.7 s after rest and gone by 3.6
            // s. Since rest is found in 100 ms steps, rest may have come up to 100 ms earlier.
            GameFixture.Step(2700);
            Assert.True(scene.Fish[0].IsRegistered);
            GameFixture.Step(900);
            Assert.False(scene.Fish[0].IsRegistered);
        }

        /// <summary>
        /// A cat that destroys on impact rests on the ground, which has no destructible, and
        /// destroys the fish that hits it.
        /// </summary>
        [Fact]
        public void ACatThatDestroysOnImpactRestsOnTheGroundAndDestroysTheFishThatHitsIt()
        {
            GameFixture.ToTitle();
            // Unlike StartLevel, this sets LevelSpeedVariance before installing. The cat and
            // cannon are then moved and 500 ms is stepped so the cat can settle on the ground
            // before the shot.
            LevelScene scene = new LevelScene { NumOfFish = 1, LevelSpeedVariance = 3 }.Install();
            Game.Instance.NextLevel(1);
            scene.Cats[0].Components.FindComponent<DestructibleComponent>().DestroyOnImpact = true;
            scene.Cats[0].Position = new Vector2(35, 35);
            scene.Cannon.Position = new Vector2(0, 33);
            scene.Cannon.Rotation = 0;
            GameFixture.Step(500);

            GameFixture.Tap(Pad, A);
            GameFixture.Step(1000);
            // The cat survives its own landing and the hit, while the fish that struck it is gone
            // within 1 s.
            Assert.True(scene.Cats[0].IsRegistered);
            Assert.False(scene.Fish[0].IsRegistered);
        }

        [Theory]
        [InlineData("WoodPecker")]
        [InlineData("BombBird")]
        [InlineData("BlueJay")]
        [InlineData("BomberBird")]
        [InlineData("ImplodeBird")]
        [InlineData("CatFish")]
        [InlineData("Nemo")]
        public void YFiresTheSpecialMoveOfTheLaunchedFish(string move)
        {
            LevelScene scene = StartLevel(1);
            T2DAnimatedSprite fish = scene.Fish[0];
            AngryBirdComponent bird = fish.Components.FindComponent<AngryBirdComponent>();
            T2DAnimationData kirby = new T2DAnimationData();
            switch (move)
            {
                case "WoodPecker": bird.WoodPecker = true; break;
                case "BombBird": bird.BombBird = true; bird.BombMaterial = Template("Fragment"); bird.BombAnimation = Template("Blast"); break;
                case "BlueJay": bird.BlueJay = true; bird.LittleBlueJay = Template("Jay", true); break;
                case "BomberBird": bird.BomberBird = true; bird.BombObject = Template("Bomb"); break;
                case "ImplodeBird":
                    bird.ImplodeBird = true;
                    bird.ImplodeDistance = 1000;
                    // The chained assignment gives the cat the "cat" object type and makes the
                    // implode target that same type. Together with the 1000 distance, this puts
                    // the cat in reach.
                    bird.ImplodeObjects = scene.Cats[0].ObjectType = TorqueObjectType.Get("cat");
                    break;
                case "CatFish": bird.CatFish = true; bird.BlackHoleDistance = 1000; break;
                // A fresh animation instance is used so Assert.Same can prove the fish switched to
                // exactly this one.
                case "Nemo": bird.Nemo = true; bird.NemoSpeed = 80; bird.NemoMass = 5; bird.NemoKirbyAnimation = kirby; break;
            }
            GameFixture.Tap(Pad, A);
            // The fish flies for 300 ms, and its velocity is sampled just before Y fires the move.
            GameFixture.Step(300);
            Vector2 before = fish.Physics.Velocity;
            GameFixture.Tap(Pad, Y);

            switch (move)
            {
                case "WoodPecker":
                    // Horizontal speed is quadrupled, compared to 3 decimal places: 20 before
                    // gives 80.
                    Assert.Equal(4 * before.X, fish.Physics.VelocityX, 3);
                    break;
                case "BombBird":
                    Assert.Equal(500, Game.Instance.Camera.ShakeMagnitude);
                    // Eight copies of the Fragment template and one Blast are counted by name, and
                    // the shaking camera and removed fish show the bomb went off at once.
                    Assert.Equal(8, GameFixture.Count("Fragment"));
                    Assert.Equal(1, GameFixture.Count("Blast"));
                    Assert.False(fish.IsRegistered);
                    break;
                case "BlueJay":
                    Assert.Equal(3, GameFixture.Count("Jay"));
                    // Three Jay copies exist, and the camera now follows one of them in place of
                    // the removed fish.
                    Assert.Equal("Jay", Game.Instance.Camera.MountedTo.Name);
                    Assert.False(fish.IsRegistered);
                    break;
                case "BomberBird":
                    Assert.Equal(2 * before.X, fish.Physics.VelocityX, 3);
                    Assert.True(fish.Physics.VelocityY < 0);
                    // The dropped bomb is found by its template name. It falls straight down while
                    // the fish's horizontal speed doubles and it rises.
                    T2DSceneObject bomb = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Bomb");
                    Assert.Equal(0, bomb.Physics.VelocityX);
                    Assert.True(bomb.Physics.VelocityY >= 50);
                    break;
                case "ImplodeBird":
                    Assert.False(scene.Cats[0].IsRegistered);
                    Assert.False(fish.IsRegistered);
                    break;
                case "CatFish":
                    // Removal is bracketed: the cat is pulled in within 1.5 s of Y, and the fish
                    // goes between 1.5 s and 3.5 s after Y.
                    GameFixture.Step(1500);
                    Assert.False(scene.Cats[0].IsRegistered);
                    Assert.True(fish.IsRegistered);
                    GameFixture.Step(2000);
                    Assert.False(fish.IsRegistered);
                    break;
                case "Nemo":
                    Assert.Equal(0, fish.Physics.VelocityX);
                    // After the move the fish drops straight down at no less than NemoSpeed, with
                    // the mass and animation set above.
                    Assert.True(fish.Physics.VelocityY >= 80);
                    Assert.Equal(5, fish.Components.FindComponent<FSBodyComponent>().Mass);
                    Assert.Same(kirby, fish.AnimationData);
                    break;
            }
        }

        /// <summary>
        /// A cat fish whose removal falls due while the window is inactive (play paused, time
        /// running) is removed after play resumes.
        /// </summary>
        [Fact]
        public void ACatFishDueWhilePlayIsPausedGoesAfterItResumes()
        {
            LevelScene scene = StartLevel(1);
            T2DAnimatedSprite fish = scene.Fish[0];
            AngryBirdComponent bird = fish.Components.FindComponent<AngryBirdComponent>();
            bird.CatFish = true;
            bird.BlackHoleDistance = 1000;
            // Objects named Player and Rules, the latter with a GameComponent, are registered for
            // this test before the launch.
            TorqueObjectDatabase.Instance.Register(new T2DAnimatedSprite { Name = "Player" });
            T2DSceneObject rules = new T2DSceneObject { Name = "Rules" };
            rules.Components.AddComponent(new GameComponent());
            TorqueObjectDatabase.Instance.Register(rules);
            try
            {
                GameFixture.Tap(Pad, A);
                GameFixture.Step(300);
                GameFixture.Tap(Pad, Y);
                // About 1 s after Y the fish is still due to go. The window is then made inactive
                // for 3 s, which pauses play while ticks continue, past the time the removal would
                // otherwise fall due.
                GameFixture.Step(1000);
                Game.Instance.IsActive = false;
                GameFixture.Step(3000);
                Assert.True(Game.Instance.GameState.Paused);
                Assert.True(fish.IsRegistered);

                Game.Instance.IsActive = true;
                // Once the window is active again, play resumes and the delayed removal takes
                // place within 3 s.
                GameFixture.Step(3000);
                Assert.False(Game.Instance.GameState.Paused);
                Assert.False(fish.IsRegistered);
            }
            finally
            {
                // This runs even if an assertion fails, so later tests sharing the game don't
                // start with an inactive window or a guide pause set.
                Game.Instance.IsActive = true;
                Game.Instance.GameState.GuidePaused = false;
            }
        }

        [Fact]
        public void PauseFreezesTimeAndItsButtonsResumeBuyRestartOrLeave()
        {
            LevelScene scene = StartLevel(2);
            GameFixture.Tap(Pad, Start);
            // TorqueTime is sampled right after pausing. It must be unchanged after 500 ms of
            // ticks.
            float frozen = Game.Instance.Engine.TorqueTime;
            GameFixture.Step(500);
            Assert.True(Game.Instance.GameState.Paused);
            Assert.Equal(frozen, Game.Instance.Engine.TorqueTime);
            Assert.True(PausePanelShown());
            Game.Instance.GameState.DisablePauseScreen = true;
            // With DisablePauseScreen set, one short step hides the panel while play stays paused.
            GameFixture.Step(20);
            Assert.False(PausePanelShown());
            Game.Instance.GameState.DisablePauseScreen = false;

            GameFixture.Tap(Pad, A);
            Assert.False(Game.Instance.GameState.Paused);
            Assert.True(Game.Instance.Engine.GameTimeScale > 0);
            Assert.False(PausePanelShown());
            // The A that resumed play did not also launch a fish: the first fish's body is still
            // static.
            Assert.True(scene.Fish[0].Components.FindComponent<FSBodyComponent>().IsStatic);

            GameFixture.Tap(GameFixture.Keyboard, Escape);
            Assert.True(Game.Instance.GameState.Paused);
            GameFixture.Tap(GameFixture.Keyboard, Enter);
            Assert.False(Game.Instance.GameState.Paused);

            // Disconnecting the first pad pauses play within a 20 ms step and stops game time
            // outright.
            GamePad.SetConnected(PlayerIndex.One, false);
            GameFixture.Step(20);
            Assert.True(Game.Instance.GameState.Paused);
            Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
            GamePad.SetConnected(PlayerIndex.One, true);
            GameFixture.Tap(Pad, Start);
            Assert.False(Game.Instance.GameState.Paused);

            GameFixture.Tap(Pad, X);
            // The buy screen is matched by type name, and time is stopped while it shows. A
            // returns to play with time running.
            Assert.Equal("GuiBuyScreen", GUICanvas.Instance.ContentControl.GetType().Name);
            Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
            GameFixture.Tap(Pad, A);
            Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
            Assert.True(Game.Instance.Engine.GameTimeScale > 0);

            GameFixture.Tap(GameFixture.Keyboard, Escape);
            GameFixture.Tap(Pad, Y);
            // Escape pauses and Y restarts. A load count of two is the first load plus the
            // restart, and play comes back unpaused.
            Assert.Equal(2, scene.Loaded.Count);
            Assert.False(Game.Instance.GameState.Paused);
            Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);

            GameFixture.Tap(Pad, Start);
            // Start pauses, and Back leaves the level for the trial select screen.
            GameFixture.Tap(Pad, Back);
            Assert.IsType<GuiTrialSelect1>(GUICanvas.Instance.ContentControl);
        }

        [Fact]
        public void CameraPansZoomsJumpsAndReturnsToTheStartAfterTheFishRests()
        {
            LevelScene scene = StartLevel(3);
            T2DSceneCamera camera = scene.Camera;
            // The camera gets 3 s to settle at the start point before any input.
            GameFixture.Step(3000);
            Assert.True(Near(scene.CameraStart.Position, camera.Position));

            InputManager.Instance.SetValue(Pad, RThumbX, 1);
            GameFixture.Step(500);
            InputManager.Instance.SetValue(Pad, RThumbX, 0);
            // A full right-stick deflection held for 500 ms must move the camera more than 100
            // units to the right.
            Assert.True(camera.Position.X > scene.CameraStart.Position.X + 100);

            float zoom = camera.Zoom;
            InputManager.Instance.SetValue(Pad, RightTrigger, 1);
            GameFixture.Step(100);
            InputManager.Instance.SetValue(Pad, RightTrigger, 0);
            Assert.True(camera.Zoom > zoom);
            InputManager.Instance.SetValue(Pad, LeftTrigger, 1);
            GameFixture.Step(100);
            InputManager.Instance.SetValue(Pad, LeftTrigger, 0);
            // Equal times on the right and left triggers zoom in and then back out to the same
            // zoom, within 3 decimal places.
            Assert.Equal(zoom, camera.Zoom, 3);

            GameFixture.Tap(Pad, RB);
            GameFixture.Step(1000);
            // RB jumps the camera to the snap point within 1 s, and Q brings it back to the start.
            Assert.True(Near(scene.CameraSnap.Position, camera.Position));
            GameFixture.Tap(GameFixture.Keyboard, Q);
            GameFixture.Step(1000);
            Assert.True(Near(scene.CameraStart.Position, camera.Position));

            // Panning as the fish flies turns auto camera off: no following, no swing to the snap point.
            InputManager.Instance.Press(Pad, A);
            // D is held together with the launch, so the pan happens while the fish is in flight.
            InputManager.Instance.Press(GameFixture.Keyboard, D);
            GameFixture.Step(100);
            InputManager.Instance.Release(Pad, A);
            InputManager.Instance.Release(GameFixture.Keyboard, D);
            GameFixture.Step(20);
            // The position is sampled after the release settles. It must hold for 1.5 s without
            // drifting toward the snap point.
            Vector2 panned = camera.Position;
            GameFixture.Step(1500);
            Assert.Equal(panned, camera.Position);
            Assert.False(Near(scene.CameraSnap.Position, camera.Position));

            // With auto camera on again (next launch), the camera goes back 5 s after the fish rests.
            GameFixture.Step(4000);
            // The next tap launches the second fish, with auto camera on again.
            GameFixture.Tap(Pad, A);
            StepUntilAtRest(scene.Fish[1]);
            GameFixture.Step(4000);
            // The return is bracketed: the camera is still away 4 s after the fish rests, and back
            // at the start by 7 s.
            Assert.False(Near(scene.CameraStart.Position, camera.Position));
            GameFixture.Step(3000);
            Assert.True(Near(scene.CameraStart.Position, camera.Position));
        }
    }
}
