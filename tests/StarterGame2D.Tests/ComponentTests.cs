/*
 * Runs the game's scene components through whole levels. Each test gives Level a builder that
 * fills trial level 1's scene with hand-made objects, lets NextLevel load that level, then moves
 * the shared game forward one fixed step at a time with Tick, GameFixture.Step or StepUntil and
 * checks positions, scores, registrations and menu state. Obj builds unregistered templates, Reg
 * puts an object into the object database, and Add does both, attaching components before
 * registering. All tests share Game.Instance, its GameState, the input maps and the static device
 * flags, so tests that change these put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Scene components do what their code says once a level scene attaches them. Each test
    /// builds what the level's scene would hold and starts it as the game does (Game.NextLevel, trial
    /// level 1), then steps the game.
    /// </summary>
    [Collection("Game")]
    public class ComponentTests
    {
        /// <summary>
        /// xUnit supplies the "Game" collection's shared GameFixture here. Tests in one collection
        /// run one after another, which matters because every test drives the same static
        /// Game.Instance.
        /// </summary>
        public ComponentTests(GameFixture game) { }

        /// <summary>
        /// Scores, continues, pause and menu flags that the tests read and reset all live on this
        /// one GameState.
        /// </summary>
        private static GameState State { get { return Game.Instance.GameState; } }

        /// <summary>Goes to the title, then plays trial level 1 with the given scene contents.</summary>
        private static void Level(Action build)
        {
            // The level load starts from the title screen rather than from wherever the previous
            // test stopped.
            GameFixture.ToTitle();
            // Only the scene whose path ends in PFTrial1_1.txscene gets the test's objects; any
            // other scene loaded on the way is built empty. The tests read what build made right
            // after Level returns.
            Game.Instance.SceneLoader.SceneBuilder = path => { if (path.EndsWith("PFTrial1_1.txscene")) build(); };
            Game.Instance.NextLevel(0);
        }

        /// <summary>A named, placed object with components, not registered (a template).</summary>
        private static T Obj<T>(T obj, string name, float x, float y, params TorqueComponent[] components) where T : T2DSceneObject
        {
            obj.Name = name;
            obj.Position = new Vector2(x, y);
            // Components go in while the object is still unregistered, so they are already
            // attached when Reg registers it or when a spawner copies the template.
            foreach (TorqueComponent component in components)
                obj.Components.AddComponent(component);
            return obj;
        }

        private static T Reg<T>(T obj) where T : T2DSceneObject
        {
            // Registration puts the object into the running scene. Templates skip this step, and
            // only their copies appear.
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        private static T Add<T>(T obj, string name, float x, float y, params TorqueComponent[] components) where T : T2DSceneObject
        {
            return Reg(Obj(obj, name, x, y, components));
        }

        /// <summary>Gives the object a collision component, as a scene's solid objects have.</summary>
        private static T Solid<T>(T obj) where T : T2DSceneObject
        {
            // CollidesWith set to AllObjects lets the object meet any other object type. The
            // balls, walls, zones and banners in these scenes need this for their contacts.
            obj.Collision.CollidesWith = TorqueObjectType.AllObjects;
            return obj;
        }

        /// <summary>A solid object moving at the given velocity, not registered.</summary>
        private static T2DStaticSprite Mover(string name, float x, float y, float vx, float vy)
        {
            // The object is left unregistered so the caller can still set collision callbacks
            // before Reg, as the crate, kicker and crab tests do.
            T2DStaticSprite obj = Solid(Obj(new T2DStaticSprite(), name, x, y));
            obj.Physics.Velocity = new Vector2(vx, vy);
            return obj;
        }

        private static T2DSceneObject Find(string name)
        {
            // Finds only registered objects. A template built with Obj alone is never found, so a
            // hit is the live object or a copy carrying the template's name.
            return TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(name);
        }

        private static bool StepUntil(Func<bool> done, float ms)
        {
            // Each Tick adds one TargetElapsedTime, about 16.7 ms at the 166667-tick default,
            // until done holds or ms of game time have run. For example, 1000 ms is at most 60
            // ticks.
            for (double t = 0; t < ms && !done(); t += Game.Instance.TargetElapsedTime.TotalMilliseconds)
                Game.Instance.Tick();
            // done is asked once more so that a condition met on the last step still counts; false
            // tells the caller the time ran out.
            return done();
        }

        // ---------------------------------------------------------------- scene dressing and objects

        [Fact]
        public void DressingTurnsBobsSpawnsBubblesThatExpireAndSwitchesTheMusic()
        {
            // The builder runs during the level load, so these are set by the time Level returns.
            T2DSceneObject wheel = null, cog = null, fish = null;
            Cue before = null;
            Level(() =>
            {
                wheel = Add(new T2DStaticSprite(), "Wheel", 0, 0, new RotationComponent { RotationSpeed = 90, RotationAmount = 15 });
                cog = Add(new T2DStaticSprite(), "Cog", 20, 0, new RotationComponent { RotationSpeed = 90, RotationAmount = 15, CounterClockRotation = true });
                fish = Add(new T2DStaticSprite(), "Fish", 100, 0, new FSBodyComponent(),
                    new FloatComponent { Float = true, StartTimeOffset = 500, DistanceLimit = 5, BobVelocityUp = -10, BobVelocityDown = 5 });
                // A template the vent only copies. Rising at 30 per second, each copy should cover
                // its 20-unit limit in about 667 ms.
                T2DStaticSprite bubble = Obj(new T2DStaticSprite(), "Bubble", 0, 0, new DistanceLimitComponent { DistanceLimit = 20 });
                bubble.Physics.VelocityY = -30;
                // Spawns from y = 50 every 400 to 600 ms, and SpawnOnce false keeps it spawning.
                Add(new T2DStaticSprite(), "Vent", 200, 50, new FloatComponent { SpawnTemplate = bubble, MinSpawnTime = 400, MaxSpawnTime = 600, SpawnOnce = false });
                // Read before the jukebox registers, so this is the level's earlier music, which
                // MainMusic on the jukebox should stop.
                before = Game.Instance.MusicCue;
                Add(new T2DStaticSprite(), "Jukebox", 0, 0, new SoundEffectComponent { SoundEffect = "level2", MainMusic = true });
            });

            Assert.False(before.IsPlaying);
            Assert.Equal("level2", Game.Instance.MusicCue.Name);
            Assert.True(Game.Instance.MusicCue.IsPlaying);

            // StartTimeOffset is 500 ms, so at 400 ms the fish has not yet left (100, 0).
            GameFixture.Step(400);
            Assert.Equal(new Vector2(100, 0), fish.Position);
            GameFixture.Step(600);
            // After 1000 ms in all the wheel is expected at 150, and the cog, turning the other
            // way, at -150.
            Assert.Equal(150f, wheel.Rotation);
            Assert.Equal(-150f, cog.Rotation);

            HashSet<T2DSceneObject> bubbles = new HashSet<T2DSceneObject>();
            float lowest = 0;
            bool rose = false;
            // 150 ticks is about 2.5 s of game time.
            for (int i = 0; i < 150; i++)
            {
                Game.Instance.Tick();
                List<T2DSceneObject> alive = TorqueObjectDatabase.Instance.FindRegisteredObjects<T2DSceneObject>().Where(o => o.Name == "Bubble").ToList();
                // With a life of about 667 ms and spawns at least 400 ms apart, one or two bubbles
                // are alive at any tick.
                Assert.InRange(alive.Count, 1, 2);
                foreach (T2DSceneObject b in alive)
                {
                    // Bubbles start at y = 50 and are gone once they have risen 20, so each live
                    // one sits between 30 and 50, with 1 of slack.
                    Assert.InRange(b.Position.Y, 29f, 50f);
                    bubbles.Add(b);
                }
                lowest = Math.Max(lowest, fish.Position.Y);
                // VelocityY below zero means the fish is moving up, at its BobVelocityUp of -10.
                rose |= fish.Physics.VelocityY < 0;
            }
            // About 2.5 s at one spawn per 400 to 600 ms gives four to six new bubbles, plus up to
            // two already alive when the loop began.
            Assert.InRange(bubbles.Count, 4, 8);
            // Bobbing down at 5 per second, the fish should stop near its DistanceLimit of 5 below
            // y = 0.
            Assert.InRange(lowest, 5f, 6f);
            Assert.True(rose);
        }

        /// <summary>Float and pig spawners: once (the default), not at all, or every 500 ms by default.</summary>
        [Fact]
        public void SpawnersSpawnOnceNotAtAllOrEveryHalfSecondAsTheirFlagsSay()
        {
            Level(() =>
            {
                // Default flags give one shot only.
                Add(new T2DStaticSprite(), "FloatOnce", 0, 0, new FloatComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "FloatOnceShot", 0, 0) });
                Add(new T2DStaticSprite(), "FloatOff", 0, 0, new FloatComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "FloatOffShot", 0, 0), SpawnEnabled = false });
                Add(new T2DStaticSprite(), "FloatOn", 0, 0, new FloatComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "FloatOnShot", 0, 0), SpawnOnce = false });
                Add(new T2DStaticSprite(), "PigOnce", 0, 0, new FSBodyComponent { IsStatic = true },
                    new PigComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "PigOnceShot", 0, 0) });
                Add(new T2DStaticSprite(), "PigOff", 0, 0, new FSBodyComponent { IsStatic = true },
                    new PigComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "PigOffShot", 0, 0), SpawnEnabled = false });
                Add(new T2DStaticSprite(), "PigOn", 0, 0, new FSBodyComponent { IsStatic = true },
                    new PigComponent { SpawnTemplate = Obj(new T2DStaticSprite(), "PigOnShot", 0, 0), SpawnOnce = false });
            });

            // 2000 ms is four 500 ms periods, so a repeating spawner makes four or five shots,
            // depending on whether one comes at the start.
            GameFixture.Step(2000);
            // Float and pig spawners must agree on all three cases.
            foreach (string kind in new[] { "Float", "Pig" })
            {
                Assert.Equal(1, GameFixture.Count(kind + "OnceShot"));
                Assert.Equal(0, GameFixture.Count(kind + "OffShot"));
                Assert.InRange(GameFixture.Count(kind + "OnShot"), 4, 5);
            }
        }

        /// <summary>
        /// Reversing runs back through node 2 to node 1; restarting goes from node 3 straight to
        /// node 1 again.
        /// </summary>
        [Theory]
        [InlineData(true, "1,2,3,2,1,2,3")]
        [InlineData(false, "1,2,3,1,2,3,1")]
        public void PatrolFollowsThePathNodesThenReversesOrRestarts(bool reverse, string expected)
        {
            AiPathFollowingComponent ai = null;
            Level(() =>
            {
                // Path1 to Path3 sit at x = 10, 20, 30, and the component is given only their
                // shared prefix.
                for (int i = 1; i <= 3; i++)
                    Add(new T2DSceneObject(), "Path" + i, 10 * i, 0);
                ai = new AiPathFollowingComponent { PathName = "Path", Speed = 30, ReverseAtEndOfPath = reverse };
                Add(new T2DStaticSprite(), "Guard", 0, 0, ai);
            });

            List<int> nodes = new List<int>();
            // Records each change of CurrentPathNode until seven nodes are seen or 400 ticks,
            // about 6.7 s, pass. At 30 per second each 10-unit leg takes about 333 ms.
            for (int i = 0; i < 400 && nodes.Count < 7; i++)
            {
                Game.Instance.Tick();
                if (nodes.Count == 0 || nodes[nodes.Count - 1] != ai.CurrentPathNode)
                    nodes.Add(ai.CurrentPathNode);
            }
            Assert.Equal(expected, string.Join(",", nodes));
        }

        [Fact]
        public void FocusTriggerFadesAPopUpInOnTheCameraHoldsItThenFadesAndRemovesIt()
        {
            T2DSceneCamera camera = null;
            T2DStaticSprite banner = null;
            Level(() =>
            {
                camera = Add(new T2DSceneCamera(), "Camera", 0, 0);
                // The banner is solid so the trigger zone at the same spot detects it.
                banner = Reg(Solid(Obj(new T2DStaticSprite(), "Banner", 100, 0, new ObjectFocusComponent
                {
                    CameraName = "Camera", Position = new Vector2(0, -20), DisplayTime = 1, FadeInSpeed = 2, FadeOutSpeed = 2, UnregisterOnFadeOut = true
                })));
                Add(new T2DSceneObject(), "FocusZone", 100, 0, new T2DTriggerComponent { OnEnter = ColliderActionComponent.ShowObjectFocus });
            });

            // The banner stays invisible until the trigger shows it.
            Assert.Equal(0f, banner.VisibilityLevel);
            GameFixture.Step(250);
            // FadeInSpeed 2 reaches full visibility in half a second, so visibility is about 0.5
            // after 250 ms.
            Assert.InRange(banner.VisibilityLevel, 0.3f, 0.7f);
            // The banner follows the camera: camera (50, 10) plus the focus Position (0, -20)
            // gives (50, -10) on the next tick.
            camera.Position = new Vector2(50, 10);
            Game.Instance.Tick();
            Assert.Equal(new Vector2(50, -10), banner.Position);
            GameFixture.Step(1000);
            // 1.25 s after the start, the fade-in is long done.
            Assert.Equal(1f, banner.VisibilityLevel);
            // After DisplayTime 1 s the banner fades out in another 0.5 s, and UnregisterOnFadeOut
            // removes it within the 1.5 s allowed.
            Assert.True(StepUntil(() => !banner.IsRegistered, 1500));
            Assert.Equal(0f, banner.VisibilityLevel);
        }

        [Fact]
        public void ContactsAndTimersTransformObjectsIntoTheirTemplatesForPoints()
        {
            T2DSceneObject crate = null, barrel = null, egg = null;
            Level(() =>
            {
                crate = Obj(new T2DStaticSprite(), "Crate", 0, 0, new TransformerComponent
                {
                    TransformerAnimationTemplate = Obj(new T2DStaticSprite(), "Planks", 0, 0), TransformAnimationOffset = new Vector2(0, 2),
                    TransformEffect = Obj(new T2DParticleEffect(), "Dust", 0, 0), EffectOffset = new Vector2(0, -3), ScorePoints = 50
                });
                // The crate is registered only after this callback is set. ColliderActionSelf
                // makes the crate transform itself when the ball hits it.
                crate.Collision.OnCollision = ColliderActionComponent.ColliderActionSelf;
                Reg(crate);
                // The ball starts 20 left of the crate at 30 per second, so contact comes well
                // inside the 800 ms stepped below.
                Reg(Mover("Ball", -20, 0, 30, 0));
                barrel = Add(Solid(new T2DStaticSprite()), "Barrel", 0, 100,
                    new TransformerComponent { TransformerAnimationTemplate = Obj(new T2DStaticSprite(), "Staves", 0, 0), ScorePoints = 20 });
                T2DStaticSprite kicker = Mover("Kicker", -20, 100, 30, 0);
                // ColliderActionOther makes the kicker transform what it hits, the barrel, and not
                // itself.
                kicker.Collision.OnCollision = ColliderActionComponent.ColliderActionOther;
                Reg(kicker);
                egg = Add(new T2DStaticSprite(), "Egg", 0, 200,
                    new TransformerComponent { TimedTranform = true, TranformLength = 1, TransformerAnimationTemplate = Obj(new T2DStaticSprite(), "Chick", 0, 0) });
            });

            GameFixture.Step(800);
            Assert.False(crate.IsRegistered);
            // Offsets are from the transformed object's position: crate (0, 0) plus (0, 2) and (0,
            // -3).
            Assert.Equal(new Vector2(0, 2), Find("Planks").Position);
            Assert.Equal(new Vector2(0, -3), Find("Dust").Position);
            Assert.False(barrel.IsRegistered);
            Assert.Equal(new Vector2(0, 100), Find("Staves").Position);
            // 50 for the crate plus 20 for the barrel.
            Assert.Equal(70, State.PlayerLevelScore);
            Assert.Equal(70, State.PlayerTotalScore);
            Assert.True(egg.IsRegistered);
            // TranformLength is 1 s, so at 800 ms the egg has not changed yet.
            Assert.Null(Find("Chick"));

            // 1.2 s in all is past the 1 s mark, so the chick replaces the egg at the egg's
            // position.
            GameFixture.Step(400);
            Assert.False(egg.IsRegistered);
            Assert.Equal(new Vector2(0, 200), Find("Chick").Position);
        }

        [Fact]
        public void ATimedTransformWithOnlyAnEffectHappensOnce()
        {
            Level(() => Add(new T2DStaticSprite(), "Alarm", 0, 0, new TransformerComponent
            {
                TimedTranform = true, TranformLength = 1, TransformEffect = Obj(new T2DParticleEffect(), "Flash", 0, 0), ScorePoints = 10
            }));

            // Two seconds covers two 1 s periods; one Flash and 10 points show that the transform
            // fired only once.
            GameFixture.Step(2000);
            Assert.Equal(1, GameFixture.Count("Flash"));
            Assert.Equal(10, State.PlayerLevelScore);
        }

        /// <summary>A ball that falls into a warp zone above which the zone's targets lie.</summary>
        private static T2DSceneObject WarpScene(WarpComponent warp, float zoneWidth)
        {
            // A solid zone 10 high and zoneWidth wide sits 20 below the ball and carries the given
            // warp. WarpObjects on its collision sends what touches it through that warp.
            T2DStaticSprite zone = Add(Solid(new T2DStaticSprite { Size = new Vector2(zoneWidth, 10) }), "Drain", 0, 20, warp);
            zone.Collision.OnCollision = ColliderActionComponent.WarpObjects;
            // The ball has a body so it can fall onto the zone, and carries the
            // WarpObjectComponent that the warp acts on.
            return Add(Solid(new T2DStaticSprite()), "Ball", 0, 0, new FSBodyComponent(), new WarpObjectComponent());
        }

        [Fact]
        public void WarpTeleportsAfterItsDelayTakesLivesAndRunningOutEndsOnTheTrialGameOverScreen()
        {
            T2DSceneObject ball = null;
            Level(() =>
            {
                T2DSceneObject exit = Add(new T2DSceneObject(), "Exit", 0, -30);
                ball = WarpScene(new WarpComponent { WarpToObject = exit, DelaySeconds = 0.25f, ScorePoints = 10, ReduceLives = true, SoundEffect = "warp" }, 10);
            });

            // Continues start at 3, as the random-warp test, which spends none, ends with 3; the
            // first warp leaves 2.
            Assert.True(StepUntil(() => State.Continues == 2, 2000));
            // Once warped, the ball is at the exit (0, -30) and hidden.
            Assert.Equal(new Vector2(0, -30), ball.Position);
            Assert.False(ball.Visible);
            Assert.Equal(10, State.PlayerTotalScore);
            GameFixture.Step(100);
            // Still at the exit 100 ms later, so the ball is held during the 0.25 s delay instead
            // of falling.
            Assert.Equal(new Vector2(0, -30), ball.Position);
            GameFixture.Step(200);
            // By 300 ms the delay is over and the ball shows again.
            Assert.True(ball.Visible);

            // Continues reach 0 on the third warp, and the ball is still in play then.
            Assert.True(StepUntil(() => State.Continues == 0, 5000));
            Assert.True(ball.IsRegistered);
            // The fourth warp, with no continues left, removes the ball and ends the game.
            Assert.True(StepUntil(() => !ball.IsRegistered, 3000));
            Assert.Equal("GAME OVER", State.CurrentMission);
            Assert.True(State.LevelComplete);
            // Four warps at 10 points each.
            Assert.Equal(40, State.PlayerTotalScore);
            // The game-over screen does not appear at once; the play screen stays for a while.
            Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);

            // After 5 s the purchase variant of the game-over screen takes over, because Guide
            // reports trial mode by default.
            GameFixture.Step(5000);
            Assert.IsType<GuiGameOverPurchase>(GUICanvas.Instance.ContentControl);
            Assert.True(State.InMenu);
        }

        [Fact]
        public void RandomWarpLandsOnEachOfTheGroupsTargetsNumberedFromOneAndOnNothingElse()
        {
            T2DSceneObject ball = null;
            // Three targets, Hole1 to Hole3, numbered from one and all at y = 0.
            float[] holes = { -40, 0, 40 };
            Level(() =>
            {
                for (int i = 0; i < holes.Length; i++)
                    Add(new T2DSceneObject(), "Hole" + (i + 1), holes[i], 0);
                // A 200-wide zone catches the ball wherever a warp drops it.
                ball = WarpScene(new WarpComponent { RandomWarp = true, WarpGroupName = "Hole", NumOfWarps = 3 }, 200);
            });

            HashSet<float> landed = new HashSet<float>();
            int warps = 0;
            float y = ball.Position.Y;
            for (int i = 0; i < 2000 && warps < 30; i++)
            {
                Game.Instance.Tick();
                // The ball only falls between warps, so any drop in Y, which is a move upward,
                // counts as a warp.
                if (ball.Position.Y < y)
                {
                    warps++;
                    // Every target lies at y = 0.
                    Assert.Equal(0f, ball.Position.Y);
                    landed.Add(ball.Position.X);
                }
                y = ball.Position.Y;
            }
            Assert.Equal(30, warps);
            // Sorted, the landing x values must equal the holes exactly: each hole was hit and
            // nothing else.
            Assert.Equal(holes, landed.OrderBy(x => x));
            // ReduceLives is not set, so no continue is spent.
            Assert.Equal(3, State.Continues);
        }

        [Fact]
        public void MountPutsACloneOfItsTemplateOnTheOwnersLinkPointUntilTheOwnerGoes()
        {
            T2DSceneObject fish = null;
            Level(() =>
            {
                // Obj1OwnedByMount ties the copy's life to the fish.
                fish = Obj(new T2DStaticSprite(), "Fish1", 0, 0,
                    new MountComponent { MountObject1 = Obj(new T2DStaticSprite(), "Hat", 0, 0), Obj1LinkPoint = "Head", Obj1OwnedByMount = true });
                // The Head link point is (0, -1) in the fish's own units; the hat is expected at
                // (0, -5) from the fish, five times that.
                fish.LinkPoints.AddLinkPoint("Head", new Vector2(0, -1), 0);
                fish.Physics.VelocityX = 20;
                Reg(fish);
            });

            // The copy takes the owner's name plus Mount1, not the template's name Hat.
            T2DSceneObject hat = Find("Fish1Mount1");
            Assert.Equal(new Vector2(0, -5), hat.Position);
            GameFixture.Step(1000);
            // At 20 per second for 1 s the fish moves about 20, and the hat keeps the same (0, -5)
            // offset.
            Assert.InRange(fish.Position.X, 19f, 21f);
            Assert.Equal(fish.Position + new Vector2(0, -5), hat.Position);

            // Deleting the owner takes the owned mount with it on the next tick.
            fish.MarkForDelete = true;
            Game.Instance.Tick();
            Assert.False(hat.IsRegistered);
        }

        [Fact]
        public void HitsAndTriggersPlayTheObjectsAnimationForPointsAndTheOtherObjectsLater()
        {
            T2DAnimatedSprite bell = null, lamp = null, gong = null;
            Level(() =>
            {
                lamp = Add(new T2DAnimatedSprite(), "Lamp", 50, 0);
                // When struck by the ball, the bell plays its own animation, scores 25, and starts
                // the lamp's animation 0.5 s later.
                bell = Obj(new T2DAnimatedSprite(), "Bell", 0, 0,
                    new AnimationComponent { PlayMyAnimation = true, ScorePoints = 25, PlayOtherObjAnim = lamp, OtherDelaySeconds = 0.5f });
                bell.Collision.OnCollision = ColliderActionComponent.PlayMyAnimation;
                Reg(bell);
                Reg(Mover("Ball", -20, 0, 30, 0));
                // The gong is triggered, not struck: the pebble entering its trigger plays it for
                // 5 points.
                gong = Add(new T2DAnimatedSprite(), "Gong", 0, 100, new AnimationComponent { PlayMyAnimation = true, ScorePoints = 5 },
                    new T2DTriggerComponent { OnEnter = ColliderActionComponent.PlayAnimationComponent });
                // The pebble has the same start and speed as the ball, 100 lower, so both contacts
                // fall on the same tick.
                Reg(Mover("Pebble", -20, 100, 30, 0));
            });

            Assert.False(bell.IsAnimationPlaying);
            Assert.True(StepUntil(() => bell.IsAnimationPlaying, 1000));
            Assert.True(gong.IsAnimationPlaying);
            // 25 plus 5.
            Assert.Equal(30, State.PlayerLevelScore);
            Assert.False(lamp.IsAnimationPlaying);
            // Past the 0.5 s delay.
            GameFixture.Step(550);
            Assert.True(lamp.IsAnimationPlaying);
        }

        [Fact]
        public void FinishedOrTimedAnimationsChangeIntoTheirTemplatesAndOneShotsRemoveThemselves()
        {
            T2DAnimatedSprite blast = null;
            T2DSceneObject fuse = null;
            Level(() =>
            {
                // Smoke is a template whose copy removes itself once its 0.5 s animation ends.
                T2DAnimatedSprite smoke = Obj(new T2DAnimatedSprite(), "Smoke", 0, 0, new OneShotComponent());
                smoke.AnimationData = new T2DAnimationData { AnimationDuration = 0.5f };
                smoke.PlayAnimation();
                // When its own 0.5 s animation finishes, the blast changes into the smoke and
                // scorch templates and, with RemoveWhenFinished, goes.
                blast = Obj(new T2DAnimatedSprite(), "Blast", 10, 10, new ChangeAnimationComponent
                {
                    ChangeAnimationTemplate = smoke, ChangeAnimationOffset = new Vector2(0, -5),
                    ChangeAnimationTemplate2 = Obj(new T2DStaticSprite(), "Scorch", 0, 0), ChangeAnimationOffset2 = new Vector2(3, 0),
                    RemoveWhenFinished = true
                });
                blast.AnimationData = new T2DAnimationData { AnimationDuration = 0.5f };
                blast.PlayAnimation();
                Reg(blast);
                fuse = Add(Solid(new T2DStaticSprite()), "Fuse", 100, 0,
                    new ChangeAnimationComponent { TimedChangeAnim = true, ChangeTimeLength = 2, ChangeAnimationTemplate = Obj(new T2DStaticSprite(), "Flame", 0, 0) });
            });

            // At 400 ms the 0.5 s animation is still running; by 600 ms it has finished.
            GameFixture.Step(400);
            Assert.True(blast.IsRegistered);
            Assert.Null(Find("Smoke"));
            GameFixture.Step(200);
            Assert.False(blast.IsRegistered);
            T2DSceneObject puff = Find("Smoke");
            // Offsets are from the blast at (10, 10): (0, -5) gives (10, 5) and (3, 0) gives (13,
            // 10).
            Assert.Equal(new Vector2(10, 5), puff.Position);
            Assert.Equal(new Vector2(13, 10), Find("Scorch").Position);
            // The smoke copy's own 0.5 s animation ends within 700 ms, while the static scorch
            // stays.
            Assert.True(StepUntil(() => !puff.IsRegistered, 700));
            Assert.NotNull(Find("Scorch"));

            Assert.Null(Find("Flame"));
            // The fuse changes 2 s after the start, and at least 2.3 s has passed by now.
            GameFixture.Step(1200);
            Assert.Equal(new Vector2(100, 0), Find("Flame").Position);
            Assert.True(fuse.IsRegistered);
            // A timed change leaves the fuse registered but with collisions switched off.
            Assert.False(fuse.CollisionsEnabled);
        }

        [Fact]
        public void FadeOutOnCreateFadesAndRemovesOnlyWhatAsksToBeRemoved()
        {
            T2DStaticSprite debris = null, ghost = null;
            Level(() =>
            {
                debris = Add(new T2DStaticSprite { Material = new LightingMaterial() }, "Debris", 0, 0,
                    new T2DFadeoutComponentLighted { FadeOutOnCreate = true, FadeSeconds = 0.5f, RemoveOnFadeout = true });
                ghost = Add(new T2DStaticSprite { Material = new LightingMaterial() }, "Ghost", 20, 0,
                    new T2DFadeoutComponentLighted { FadeOutOnCreate = true, FadeSeconds = 0.5f });
            });

            // FadeOutOnCreate has already made the lighting material translucent.
            Assert.True(debris.Material.IsTranslucent);
            GameFixture.Step(250);
            // Half of the 0.5 s FadeSeconds has gone, so visibility is 0.5, checked to three
            // decimals.
            Assert.Equal(0.5f, debris.VisibilityLevel, 3);
            GameFixture.Step(1000);
            // Only the debris asks to be removed. The ghost stays registered, with visibility
            // pushed below 0.
            Assert.False(debris.IsRegistered);
            Assert.True(ghost.IsRegistered);
            Assert.True(ghost.VisibilityLevel < 0);
        }

        [Fact]
        public void TitleSelectionPopsAndWobblesTheSelectedButtonAndSettlesTheOldOne()
        {
            T2DAnimatedSprite[] items = new T2DAnimatedSprite[2];
            T2DAnimationData normal = new T2DAnimationData { AnimationCycle = true }, selected = new T2DAnimationData { AnimationCycle = true };
            // Saved for the finally block, which puts it back after the title input below.
            int controller = Game.Instance.Player1ControllerIndex;
            GameFixture.ToTitle();
            try
            {
                // No path filter: every scene loaded from here gets the start object, buttons
                // menu0 and menu1 20 apart, and the trial menu that groups them by the "menu"
                // prefix.
                Game.Instance.SceneLoader.SceneBuilder = path =>
                {
                    Add(new T2DStaticSprite(), "start", 0, 0);
                    for (int i = 0; i < items.Length; i++)
                        items[i] = Add(new T2DAnimatedSprite(), "menu" + i, 0, 20 * i, new MenuButtonComponent
                        {
                            DefaultAnimation = normal, SelectedAnimation = selected, Pop = true, PopSize = 1.5f, PopLength = 200,
                            Wobble = true, WobbleAmount = 10, WobbleSpeed = 40
                        });
                    Add(new T2DSceneObject(), "Menu", 0, 0, new TrialMenuComponent { MenuGroupName = "menu", NumOfMenuItems = 2 });
                };
                // Finishing the splash loads the title scene, which the builder above fills.
                Game.Instance.OnFinishedLoadSplashGarageGames();

                // Start on pad 0 selects the first button: it gets the selected animation and pops
                // to 1.5 times its 10-unit size, (15, 15).
                GameFixture.Tap(0, (int)GamePadObjects.Start);
                Assert.Same(selected, items[0].AnimationData);
                Assert.Equal(new Vector2(15, 15), items[0].Size);
                float min = 0, max = 0;
                // 60 ticks, about 1 s, outlasts the 200 ms pop and covers several wobbles.
                for (int i = 0; i < 60; i++)
                {
                    Game.Instance.Tick();
                    min = Math.Min(min, items[0].Rotation);
                    max = Math.Max(max, items[0].Rotation);
                }
                Assert.Equal(new Vector2(10, 10), items[0].Size);
                // The wobble swings exactly to plus and minus WobbleAmount, 10.
                Assert.Equal(10f, max);
                Assert.Equal(-10f, min);

                // Down moves to the second button, which pops, while the first returns to its
                // normal animation at rotation 0.
                GameFixture.Tap(0, (int)GamePadObjects.Down);
                Assert.Same(normal, items[0].AnimationData);
                Assert.Equal(0f, items[0].Rotation);
                Assert.Equal(new Vector2(15, 15), items[1].Size);
                GameFixture.Step(500);
                // 500 ms later the first button is still settled, and the second still wobbles
                // with its pop over.
                Assert.Equal(0f, items[0].Rotation);
                Assert.NotEqual(0f, items[1].Rotation);
                Assert.Equal(new Vector2(10, 10), items[1].Size);
            }
            finally
            {
                // Clears player 0's control mappings so later tests do not inherit them.
                PlayerManager.Instance.GetPlayer(0).InputMap.ClearControls();
                Game.Instance.Player1ControllerIndex = controller;
                // Back to a fresh title scene, built by the builder set above.
                GameFixture.ToTitle();
            }
        }

        [Fact]
        public void WalkersTurnAtWallsAndKillBirdDestroysWhatTouchesDownForItsPoints()
        {
            T2DSceneObject crab = null, bird = null;
            Level(() =>
            {
                Add(Solid(new T2DStaticSprite()), "WallL", -30, 0);
                Add(Solid(new T2DStaticSprite()), "WallR", 30, 0);
                crab = Mover("Crab", 0, 0, 20, 0);
                crab.Collision.OnCollision = ColliderActionComponent.ColliderChangeDirection;
                Reg(crab);
                Add(Solid(new T2DStaticSprite { Size = new Vector2(100, 10) }), "Water", 0, 120);
                bird = Obj(new T2DStaticSprite(), "Bird", 0, 100, new FSBodyComponent(), new DestructibleComponent { Health = 10, MaxHealth = 10, ScorePoints = 100 });
                bird.Collision.ResolveCollision = ColliderActionComponent.KillBird;
                Reg(bird);
            });

            Assert.True(StepUntil(() => crab.Physics.VelocityX < 0, 1500));
            Assert.True(crab.FlipX);
            Assert.True(StepUntil(() => crab.Physics.VelocityX > 0, 2500));
            Assert.False(crab.FlipX);
            Assert.InRange(crab.Position.X, -25f, 25f);

            Assert.False(bird.IsRegistered);
            Assert.Equal(100, State.PlayerLevelScore);
        }

        /// <summary>
        /// Destroyed objects score and go though debris has no body or a bomb fish's fragments
        /// have none (its blast fails).
        /// </summary>
        [Fact]
        public void DestroyedObjectsWithBodilessDebrisOrFragmentsStillScoreAndGo()
        {
            T2DSceneObject bird = null, bomb = null;
            Level(() =>
            {
                Add(Solid(new T2DStaticSprite { Size = new Vector2(100, 10) }), "Water", 0, 120);
                bird = Obj(new T2DStaticSprite(), "Bird", 0, 100, new FSBodyComponent(), new DestructibleComponent
                {
                    Health = 10, MaxHealth = 10, ScorePoints = 100, CloneOnDestruction = Obj(new T2DStaticSprite(), "Feather", 0, 0), NumberToClone = 2
                });
                bird.Collision.ResolveCollision = ColliderActionComponent.KillBird;
                Reg(bird);
                bomb = Obj(new T2DStaticSprite(), "Bomb", 30, 100, new FSBodyComponent(), new FSGeomComponent(),
                    new DestructibleComponent { Health = 10, MaxHealth = 10, ScorePoints = 50 },
                    new AngryBirdComponent { BombBird = true, SuperSound = "", BombMaterial = Obj(new T2DStaticSprite(), "Shrapnel", 0, 0) });
                bomb.Collision.ResolveCollision = ColliderActionComponent.KillBird;
                Reg(bomb);
            });

            Assert.True(StepUntil(() => !bird.IsRegistered && !bomb.IsRegistered, 2000));
            Assert.Equal(150, State.PlayerLevelScore);
            Assert.NotNull(Find("BirdClone1"));
        }

        // ---------------------------------------------------------------- flippers, pause and weapons

        [Fact]
        public void FlipperTriggersDriveTheFlippersStartPausesAndBackLeavesForTheMenu()
        {
            Dictionary<string, T2DSceneObject> flippers = new Dictionary<string, T2DSceneObject>();
            T2DSceneObject ball = null;
            int controller = Game.Instance.Player1ControllerIndex;
            float scale = Game.Instance.Engine.GameTimeScale;
            try
            {
                // Player 1 reads pad 0, where the trigger values below are set.
                Game.Instance.Player1ControllerIndex = 0;
                Level(() =>
                {
                    Add(new T2DSceneCamera(), "Camera", 0, 0);
                    Add(new T2DSceneObject(), "LevelInfo", 0, 0);
                    // Three flippers per side, left at x = -20 and right at x = 20, all at y = 50.
                    foreach (string name in new[] { "leftFlipper", "leftFlipper2", "leftFlipper3", "rightFlipper", "rightFlipper2", "rightFlipper3" })
                        flippers[name] = Add(new T2DStaticSprite(), name, name.StartsWith("left") ? -20 : 20, 50);
                    ball = Add(new T2DAnimatedSprite(), "Player", 0, 0, new MovementComponent { MoveSpeedX = 60 });
                });

                // Half pull on the left trigger, full pull on the right.
                InputManager.Instance.SetValue(0, (int)GamePadObjects.LeftTrigger, 0.5f);
                InputManager.Instance.SetValue(0, (int)GamePadObjects.RightTrigger, 1f);
                GameFixture.Step(500);
                // Flipper speed scales with the pull: 0.5 gives (30, -30) on the left, and 1 gives
                // (-60, -60) on the right.
                Assert.Equal(new Vector2(30, -30), flippers["leftFlipper3"].Physics.Velocity);
                Assert.Equal(new Vector2(-60, -60), flippers["rightFlipper"].Physics.Velocity);
                // Moving up, so y has dropped below its starting 50.
                Assert.True(flippers["leftFlipper"].Position.Y < 50);
                InputManager.Instance.SetValue(0, (int)GamePadObjects.LeftTrigger, 0);
                InputManager.Instance.SetValue(0, (int)GamePadObjects.RightTrigger, 0);
                Game.Instance.Tick();
                // Released triggers stop the flippers on the next tick.
                Assert.Equal(Vector2.Zero, flippers["leftFlipper"].Physics.Velocity);

                // Start pauses, and GameTimeScale 0 freezes game time.
                GameFixture.Tap(0, (int)GamePadObjects.Start);
                Assert.True(State.Paused);
                Assert.Equal(0f, Game.Instance.Engine.GameTimeScale);
                InputManager.Instance.SetValue(0, (int)GamePadObjects.LeftTrigger, 1f);
                Game.Instance.Tick();
                // While paused, a full trigger pull moves nothing.
                Assert.Equal(Vector2.Zero, flippers["leftFlipper"].Physics.Velocity);
                InputManager.Instance.SetValue(0, (int)GamePadObjects.LeftTrigger, 0);

                // Back from the pause leaves for the menu: the pause is cleared, time runs again,
                // and the level's player object is removed.
                GameFixture.Tap(0, (int)GamePadObjects.Back);
                Assert.True(State.InMenu);
                Assert.False(State.Paused);
                Assert.True(Game.Instance.Engine.GameTimeScale > 0);
                Assert.False(ball.IsRegistered);
            }
            finally
            {
                // Restores input, controller, time scale and pause even if an assertion failed,
                // since all of these are shared by later tests.
                PlayerManager.Instance.GetPlayer(0).InputMap.ClearControls();
                Game.Instance.Player1ControllerIndex = controller;
                Game.Instance.Engine.GameTimeScale = scale;
                State.Paused = false;
            }
        }

        [Fact]
        public void GameComponentPausesWhileTheWindowIsInactiveTheGuideShowsOrThePadIsUnplugged()
        {
            Level(() =>
            {
                Add(new T2DAnimatedSprite(), "Player", 0, 0);
                Add(new T2DSceneObject(), "Rules", 0, 0, new GameComponent());
            });
            // Each entry turns one pause cause on (true) or off (false): an inactive window, the
            // visible guide, or pad one unplugged.
            Action<bool>[] causes =
            {
                on => Game.Instance.IsActive = !on,
                on => Guide.IsVisible = on,
                on => GamePad.SetConnected(PlayerIndex.One, !on),
            };
            try
            {
                foreach (Action<bool> cause in causes)
                {
                    cause(true);
                    // One tick lets the game notice the cause before the timer is read.
                    Game.Instance.Tick();
                    float timer = State.GameTimer;
                    GameFixture.Step(100);
                    Assert.True(State.Paused);
                    // No game time is counted while paused.
                    Assert.Equal(timer, State.GameTimer);
                    cause(false);
                    // One tick after the cause goes, play resumes.
                    Game.Instance.Tick();
                    Assert.False(State.Paused);
                }
            }
            finally
            {
                // Puts every cause back even if an assertion failed, since these device flags are
                // static and shared by all tests.
                Game.Instance.IsActive = true;
                Guide.IsVisible = false;
                GamePad.SetConnected(PlayerIndex.One, true);
                State.Paused = false;
                State.GuidePaused = false;
            }
        }

        [Fact]
        public void FireWeaponEventShootsAProjectileCloneWhoseHitsDealTheWeaponsDamage()
        {
            // Shots of this weapon are meant to hit only objects of this type.
            TorqueObjectType enemy = TorqueObjectType.Get("enemy");
            DestructibleComponent deer = new DestructibleComponent { Health = 10, MaxHealth = 10, ScorePoints = 100 };
            Level(() =>
            {
                // A 2 by 2 template bullet moving at 60 per second. WeaponDamage on its collision
                // deals the weapon's HitPoints to what it hits.
                T2DStaticSprite bullet = Mover("Bullet", 0, 0, 60, 0);
                bullet.Size = new Vector2(2, 2);
                bullet.Collision.OnCollision = WeaponComponent.WeaponDamage;
                Add(new T2DStaticSprite(), "Hunter", 0, 0, new WeaponComponent { EnemyType = enemy, HitPoints = 5, ProjectileTemplate = bullet, FireWeaponEventName = "FireWeapon" });
                Add(Solid(new T2DStaticSprite { ObjectType = enemy }), "Deer", 40, 0, deer);
            });

            // Posting the event named in FireWeaponEventName fires one shot.
            TorqueEvent<string> fire = new TorqueEvent<string>("FireWeapon");
            TorqueEventManager.Instance.MgrPostEvent(fire, null);
            // The copy keeps the template's name and starts at the hunter's position.
            T2DSceneObject shot = Find("Bullet");
            Assert.Equal(Vector2.Zero, shot.Position);
            // The weapon sets the shot's CollidesWith to its EnemyType.
            Assert.Same(enemy, shot.Collision.CollidesWith);
            // The deer is 40 away, so a shot at 60 per second hits within about 0.67 s: 10 minus 5
            // leaves 5.
            GameFixture.Step(1000);
            Assert.Equal(5f, deer.Health);

            TorqueEventManager.Instance.MgrPostEvent(fire, null);
            // A second hit of 5 brings health to 0, so the deer goes and scores its 100.
            GameFixture.Step(1000);
            Assert.False(deer.Owner.IsRegistered);
            Assert.Equal(100, State.PlayerLevelScore);
        }

        /// <summary>
        /// A weapon spawned from a flipped template fires flipped shots, keeps its own shot when the
        /// event names no object, and hears no fire event once removed.
        /// </summary>
        [Fact]
        public void ASpawnedFlippedWeaponKeepsItsShotForAnUnknownNameAndStopsFiringOnceRemoved()
        {
            Level(() =>
            {
                // The archer template exists only inside the tent's spawner, and the tent makes
                // one copy with the default SpawnOnce.
                T2DStaticSprite archer = Obj(new T2DStaticSprite(), "Archer", 0, 0, new WeaponComponent
                {
                    ProjectileTemplate = Obj(new T2DStaticSprite(), "Dart", 0, 0), FireWeaponEventName = "FireWeapon", Flip = true
                });
                Add(new T2DStaticSprite(), "Tent", 0, 0, new FloatComponent { SpawnTemplate = archer });
            });
            // One tick so the spawned archer is registered and listening.
            Game.Instance.Tick();

            TorqueEvent<string> fire = new TorqueEvent<string>("FireWeapon");
            // The event names an unknown object, so the archer falls back to its own Dart.
            TorqueEventManager.Instance.MgrPostEvent(fire, "NoSuchShot");
            Assert.Equal(1, GameFixture.Count("Dart"));
            // Flip carries over to the shot.
            Assert.True(Find("Dart").FlipX);

            // Once removed, the archer must no longer hear the event, so the count stays at 1.
            Find("Archer").MarkForDelete = true;
            Game.Instance.Tick();
            TorqueEventManager.Instance.MgrPostEvent(fire, null);
            Assert.Equal(1, GameFixture.Count("Dart"));
        }

        // ---------------------------------------------------------------- objects of other kinds

        [Fact]
        public void AnimationsOnlyPlayOtherObjectsThatAnimateIncludingOnesSetAfterRegistration()
        {
            T2DAnimatedSprite bell = null, chime = null, drum = null, lamp = null;
            // Builds an animated sprite that plays its animation when hit, with its own ball 20 to
            // the left moving at 30 per second on the same row.
            T2DAnimatedSprite Struck(string name, float y, AnimationComponent component)
            {
                T2DAnimatedSprite sprite = Obj(new T2DAnimatedSprite(), name, 0, y, component);
                sprite.Collision.OnCollision = ColliderActionComponent.PlayMyAnimation;
                Reg(sprite);
                Reg(Mover(name + "Ball", -20, y, 30, 0));
                return sprite;
            }
            Level(() =>
            {
                // Post is a static sprite, so it has no animation to play.
                T2DStaticSprite post = Add(new T2DStaticSprite(), "Post", 50, 0);
                // A static sprite carrying an AnimationComponent; nothing strikes it.
                Add(new T2DStaticSprite(), "Sign", 50, 300, new AnimationComponent { PlayMyAnimation = true });
                lamp = Add(new T2DAnimatedSprite(), "Lamp", 50, 200);
                bell = Struck("Bell", 0, new AnimationComponent { PlayMyAnimation = true, PlayOtherObjAnim = post });
                chime = Struck("Chime", 100, new AnimationComponent { PlayMyAnimation = true, PlayOtherObjAnim = post, OtherDelaySeconds = 0.5f });
                drum = Struck("Drum", 200, new AnimationComponent { PlayMyAnimation = true });
            });
            // Set after registration; the drum's component must still play the lamp.
            drum.Components.FindComponent<AnimationComponent>().PlayOtherObjAnim = lamp;

            Assert.True(StepUntil(() => bell.IsAnimationPlaying, 1000));
            Assert.True(chime.IsAnimationPlaying);
            // All three rows share the same geometry, so they are hit on the same tick.
            Assert.True(drum.IsAnimationPlaying);
            Assert.True(lamp.IsAnimationPlaying);
            // The chime's delay passes with nothing scheduled for the post.
            GameFixture.Step(600);
        }

        [Fact]
        public void UntimedAnimationChangeOnAnObjectThatDoesNotAnimateChangesNothing()
        {
            T2DSceneObject rock = null;
            Level(() => rock = Add(new T2DStaticSprite(), "Rock", 0, 0,
                new ChangeAnimationComponent { ChangeAnimationTemplate = Obj(new T2DStaticSprite(), "Rubble", 0, 0), RemoveWhenFinished = true }));

            // An untimed change waits for an animation to finish, and a static sprite has none;
            // after 500 ms the rock is still there and no rubble exists.
            GameFixture.Step(500);
            Assert.True(rock.IsRegistered);
            Assert.Null(Find("Rubble"));
        }

        [Fact]
        public void FadeOutOnCreateRemovesAnObjectWithoutASpriteMaterial()
        {
            T2DSceneObject dust = null;
            Level(() => dust = Add(new T2DParticleEffect(), "Dust", 0, 0,
                new T2DFadeoutComponentLighted { FadeOutOnCreate = true, FadeSeconds = 0.5f, RemoveOnFadeout = true }));

            // A particle effect has no sprite material to make translucent, yet it still fades and
            // goes within 1 s.
            Assert.True(StepUntil(() => !dust.IsRegistered, 1000));
        }

        [Fact]
        public void FocusShowsAnObjectWithoutASpriteMaterialAgainEachTimeItsTriggerIsEntered()
        {
            T2DSceneObject label = null, zone = null;
            Level(() =>
            {
                Add(new T2DSceneCamera(), "Camera", 0, 0);
                // A solid plain scene object without UnregisterOnFadeOut, so it stays around to be
                // shown again.
                label = Add(Solid(new T2DSceneObject()), "Label", 100, 0,
                    new ObjectFocusComponent { CameraName = "Camera", Position = new Vector2(0, -20), DisplayTime = 1, FadeInSpeed = 2, FadeOutSpeed = 2 });
                zone = Add(new T2DSceneObject(), "FocusZone", 100, 0, new T2DTriggerComponent { OnEnter = ColliderActionComponent.ShowObjectFocus });
            });

            for (int shown = 0; shown < 2; shown++)
            {
                // It fades in to 1, then after DisplayTime fades back to 0.
                Assert.True(StepUntil(() => label.VisibilityLevel == 1f, 1000));
                Assert.True(StepUntil(() => label.VisibilityLevel == 0f, 3000));
                // Showing moved the label under the camera to (0, -20), away from the zone at
                // (100, 0). Moving the zone onto the label makes the label enter the trigger
                // again.
                zone.Position = label.Position;
            }
        }

        [Fact]
        public void ASpawnedFocusObjectKeepsItsTemplatesSettings()
        {
            Level(() =>
            {
                Add(new T2DSceneCamera(), "Camera", 30, 0);
                // A template with Activate set, so its copy shows itself without a trigger.
                T2DStaticSprite banner = Obj(new T2DStaticSprite(), "Banner", 0, 0,
                    new ObjectFocusComponent { Activate = true, CameraName = "Camera", Position = new Vector2(0, -20), DisplayTime = 1, FadeInSpeed = 2, FadeOutSpeed = 2 });
                // The fuse changes into a copy of the banner after 0.5 s.
                Add(new T2DStaticSprite(), "Fuse", 100, 0,
                    new ChangeAnimationComponent { TimedChangeAnim = true, ChangeTimeLength = 0.5f, ChangeAnimationTemplate = banner });
            });

            GameFixture.Step(600);
            T2DSceneObject spawned = Find("Banner");
            // Camera (30, 0) plus Position (0, -20).
            Assert.Equal(new Vector2(30, -20), spawned.Position);
            Assert.True(StepUntil(() => spawned.VisibilityLevel == 1f, 1000));
        }
    }
}
