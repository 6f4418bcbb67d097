/*
 * Tests the full and trial title scenes: claiming a controller, menu navigation and the cheat
 * codes typed in code mode. OnTitle gives each test a fresh save folder and a started game, with
 * BuildTitle supplying the title objects. Afterwards it clears every player's bindings, deletes
 * the folder and restarts with false. Selected reads which menu item is highlighted by comparing
 * each item's animation data by reference. HoldStart and Enter drive code mode, and SavedFile
 * reads the effect of each code back from storage.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>The title scenes (full and trial), their menus and the cheat codes entered there.</summary>
    [Collection("Game")]
    public class TitleMenuTests
    {
        private const int Start = (int)GamePadObjects.Start, Back = (int)GamePadObjects.Back, Up = (int)GamePadObjects.Up, Down = (int)GamePadObjects.Down, Left = (int)GamePadObjects.Left, Right = (int)GamePadObjects.Right, A = (int)GamePadObjects.A, B = (int)GamePadObjects.B, Y = (int)GamePadObjects.Y, StickUp = (int)GamePadObjects.LeftThumbUp;
        /// <summary>
        /// Device index 0 is the first pad; Kb is the fixture's keyboard device.
        /// </summary>
        private const int Pad0 = 0, Kb = GameFixture.Keyboard;
        private const int KeyEnter = (int)Keys.Enter, KeyEscape = (int)Keys.Escape, KeySpace = (int)Keys.Space, KeyUp = (int)Keys.Up, KeyRight = (int)Keys.Right, KeyDown = (int)Keys.Down, KeyD = (int)Keys.D, KeyS = (int)Keys.S, KeyW = (int)Keys.W;

        /// <summary>
        /// Two distinct instances; Selected tells them apart by reference, so each item's
        /// AnimationData shows its state.
        /// </summary>
        private readonly T2DAnimationData _default = new T2DAnimationData();
        private readonly T2DAnimationData _selected = new T2DAnimationData { AnimationCycle = true };

        public TitleMenuTests(GameFixture game) { }

        // ---- helpers ----

        /// <summary>
        /// Starts the game as the program does (paid or trial), in an empty save folder, with the title
        /// scene built by <see cref="BuildTitle"/>; runs the test, then restores trial mode, the save
        /// folder, the players' maps and a fresh trial title.
        /// </summary>
        private void OnTitle(bool paid, Action test)
        {
            string root = StorageManager.Instance.RootFolder;
            // A unique subfolder for each run, so save files never carry over between tests. It is
            // deleted, and the root is restored, in finally.
            StorageManager.Instance.RootFolder = Path.Combine(root, "title-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The order matters: trial mode is set before Main, and the builder is installed
                // before stepping, so it is in place when the title scene loads after the
                // splashes.
                GameFixture.ToTitle();
                Guide.SimulateTrialMode(!paid);
                Game.Main();
                Game.Instance.SceneLoader.SceneBuilder = BuildTitle;
                GameFixture.Step(5000);
                test();
            }
            finally
            {
                GameFixture.ToTitle();
                // Clears the bindings and control object on four players, since claiming the title
                // binds controls on a player's map.
                for (int i = 0; i < 4; i++)
                {
                    PlayerManager.Instance.GetPlayer(i).InputMap.ClearControls();
                    PlayerManager.Instance.GetPlayer(i).ControlObject = null;
                }
                if (Directory.Exists(StorageManager.Instance.RootFolder))
                    Directory.Delete(StorageManager.Instance.RootFolder, true);
                StorageManager.Instance.RootFolder = root;
                GameFixture.Restart(false);
            }
        }

        /// <summary>Builds what the title scenes hold: two menu items, the "start" prompt, the camera, the menu.</summary>
        private void BuildTitle(string path)
        {
            // Matches both the full and trial title scenes; "Trial" in the path decides which menu
            // component is added.
            if (!path.Contains("PFPressStartScreen"))
                return;
            for (int i = 0; i < 2; i++)
            {
                // Items menu0 and menu1 match the menu's group name "menu" and its two items.
                T2DAnimatedSprite item = new T2DAnimatedSprite { Name = "menu" + i };
                item.Components.AddComponent(new MenuButtonComponent { DefaultAnimation = _default, SelectedAnimation = _selected });
                TorqueObjectDatabase.Instance.Register(item);
            }
            // The "start" prompt; the claim tests expect it removed once a controller claims the
            // title.
            TorqueObjectDatabase.Instance.Register(new T2DStaticSprite { Name = "start" });
            TorqueObjectDatabase.Instance.Register(new T2DSceneCamera { Name = "Camera" });
            T2DSceneObject menu = new T2DSceneObject { Name = "menu" };
            if (path.Contains("Trial"))
                menu.Components.AddComponent(new TrialMenuComponent { MenuGroupName = "menu", NumOfMenuItems = 2 });
            else
                menu.Components.AddComponent(new MenuComponent { MenuGroupName = "menu", NumOfMenuItems = 2 });
            TorqueObjectDatabase.Instance.Register(menu);
        }

        private static T2DAnimatedSprite Item(int i)
        {
            return TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>("menu" + i);
        }

        private int Selected()
        {
            // Single throws unless exactly one item holds the selected animation.
            return Enumerable.Range(0, 2).Single(i => Item(i).AnimationData == _selected);
        }

        /// <summary>Holds Start on pad 0 for a little over 4 s of game time, then lets go.</summary>
        private static void HoldStart()
        {
            InputManager.Instance.Press(Pad0, Start);
            // 4100 ms of game time, then one more tick after release so the hold is seen as
            // finished.
            GameFixture.Step(4100);
            InputManager.Instance.Release(Pad0, Start);
            Game.Instance.Tick();
        }

        private static void Enter(params (int device, int code)[] tokens)
        {
            // Taps each token in order; a token is a device index and a button or key code.
            foreach ((int device, int code) in tokens)
                GameFixture.Tap(device, code);
        }

        private static SaveData SavedFile()
        {
            return (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
        }

        // ---- claiming a controller ----

        [Theory]
        [InlineData(2, Start, true)]
        [InlineData(Kb, KeyEnter, false)]
        public void FullTitle_StartOrEnterClaimsTheMenu(int device, int code, bool withSave)
        {
            OnTitle(true, () =>
            {
                if (withSave)
                    StorageManager.Instance.SaveData(new SaveData
                    {
                        SFXVolume = 0.3f, MusicVolume = 0.2f,
                        Players = { new PlayerInfo { GamerTag = "Someone" }, new PlayerInfo { GamerTag = "Generic Player" } },
                    }, "playerscore");
                // Before a claim, the items are hidden and the prompt is still present.
                Assert.False(Item(0).Visible);
                Assert.NotNull(TorqueObjectDatabase.Instance.FindObject("start"));

                GameFixture.Tap(device, code);

                // A keyboard claim sets controller index 0.
                Assert.Equal(device == Kb ? 0 : device, Game.Instance.Player1ControllerIndex);
                Assert.Equal(withSave, Game.Instance.GameState.SaveFileLoaded);
                // With a save, the current player is index 1, "Generic Player". Without one, a new
                // file is written holding only that player.
                Assert.Equal(withSave ? 1 : 0, Game.Instance.GameState.CurrentPlayer);
                Assert.Equal(withSave ? new[] { "Someone", "Generic Player" } : new[] { "Generic Player" },
                    SavedFile().Players.Select(p => p.GamerTag));
                // Volumes come from the save when there is one, otherwise 0.6 each.
                Assert.Equal(withSave ? 0.3f : 0.6f, Game.Instance.SFX.Volume);
                Assert.Equal(withSave ? 0.2f : 0.6f, Game.Instance.Music.Volume);
                Assert.Null(TorqueObjectDatabase.Instance.FindObject("start"));
                Assert.True(Item(0).Visible && Item(1).Visible);
                Assert.Equal(0, Selected());
            });
        }

        /// <summary>Once pad 2 has claimed the title, the keyboard cannot claim it again on a later screen.</summary>
        [Fact]
        public void FullTitle_AfterAPadClaimsEnterOnlySelectsOnTheNextScreen()
        {
            OnTitle(true, () =>
            {
                GameFixture.Tap(2, Start);
                SaveData save = LevelSelectTests.Save();
                // Level 0 is marked completed before the select opens; the test then expects Down,
                // Right and a keyboard Enter to start level ID 1, with pad 2 still player 1.
                save.LevelInfo[0].Completed = true;
                LevelSelectTests.UseSave(save);
                GameFixture.Tap(2, A);
                GameFixture.Tap(2, Down);
                GameFixture.Tap(2, Right);
                GameFixture.Tap(Kb, KeyEnter);
                Assert.Equal(2, Game.Instance.Player1ControllerIndex);
                Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
                Assert.Equal(1, Game.Instance.GameState.CurrentLevelID);
            });
        }

        // ---- title navigation ----

        [Fact]
        public void FullTitle_UpDownWrapAndSelectOpensLevelSelectOrExits()
        {
            OnTitle(true, () =>
            {
                GameFixture.Tap(Pad0, Start);
                // Down from item 0 gives 1; keyboard Down wraps to 0; W moves up and wraps to 1;
                // stick up goes back to 0.
                int[] seen = new int[4];
                GameFixture.Tap(Pad0, Down); seen[0] = Selected();
                GameFixture.Tap(Kb, KeyDown); seen[1] = Selected();   // wraps to the first item
                GameFixture.Tap(Kb, KeyW); seen[2] = Selected();      // wraps to the last item
                GameFixture.Tap(Pad0, StickUp); seen[3] = Selected();
                Assert.Equal(new[] { 1, 0, 1, 0 }, seen);
                // An item that loses the selection returns to the default animation.
                Assert.Equal(_default, Item(1).AnimationData);

                GameFixture.Tap(Pad0, A);
                Assert.IsType<GuiLevelSelect1>(GUICanvas.Instance.ContentControl);

                // Re-installs the builder and calls the splash-finished handler, which reloads the
                // title without stepping through the splashes. Space claims it, and S moves to the
                // second item, Exit.
                Game.Instance.SceneLoader.SceneBuilder = BuildTitle;
                Game.Instance.OnFinishedLoadSplashGarageGames();
                GameFixture.Tap(Kb, KeySpace);
                GameFixture.Tap(Kb, KeyS);
                Assert.False(Game.Instance.IsExiting);
                GameFixture.Tap(Kb, KeyEnter);
                Assert.True(Game.Instance.IsExiting);
            });
        }

        // ---- trial title ----

        [Fact]
        public void TrialTitle_ItemsOpenTrialSelectAndBuyScreenWithExitOption()
        {
            OnTitle(false, () =>
            {
                GameFixture.Tap(Pad0, Start);
                Assert.True(Item(1).Visible);
                GameFixture.Tap(Pad0, A);
                Assert.IsType<GuiTrialSelect1>(GUICanvas.Instance.ContentControl);

                Game.Instance.SceneLoader.SceneBuilder = BuildTitle;
                Game.Instance.OnFinishedLoadSplashGarageGames();
                // Cleared first, so the later assert shows choosing the second item turned it on.
                Game.Instance.GameState.ExitOptionOn = false;
                GameFixture.Tap(Pad0, Start);
                GameFixture.Tap(Pad0, Down);
                GameFixture.Tap(Pad0, A);
                GUIBitmap buy = (GUIBitmap)GUICanvas.Instance.ContentControl;
                Assert.Equal("GuiBuyScreen", buy.GetType().Name);
                Assert.True(Game.Instance.GameState.ExitOptionOn);
                // With the exit option the buy screen uses buyscreen2; without it, the story tests
                // see buyscreen.
                Assert.Equal("data\\images\\UI\\buyscreen2", buy.Bitmap);
            });
        }

        /// <summary>The trial title's menu object cloned from a template, as the engine clones one, runs the same menu.</summary>
        [Fact]
        public void TrialTitle_AClonedMenuObjectRunsTheSameMenu()
        {
            OnTitle(false, () =>
            {
                // After building the trial title, the menu object is swapped for its clone, so
                // only the clone handles input.
                Game.Instance.SceneLoader.SceneBuilder = path =>
                {
                    BuildTitle(path);
                    T2DSceneObject menu = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("menu");
                    TorqueObjectDatabase.Instance.Unregister(menu);
                    TorqueObjectDatabase.Instance.Register(menu.Clone());
                };
                Game.Instance.OnFinishedLoadSplashGarageGames();
                GameFixture.Tap(Pad0, Start);
                Assert.True(Item(1).Visible);
                GameFixture.Tap(Pad0, Down);
                GameFixture.Tap(Pad0, A);
                Assert.Equal("GuiBuyScreen", GUICanvas.Instance.ContentControl.GetType().Name);
            });
        }

        // ---- cheat codes ----

        [Fact]
        public void FullTitle_HoldingStartEntersCodeModeAndEachCodeDoesItsEffect()
        {
            OnTitle(true, () =>
            {
                GameState state = Game.Instance.GameState;
                GameFixture.Tap(Pad0, Start);
                // A tutorial level of 4 makes the a,a,a code's reset to 0 visible.
                Game.Instance.SaveData.TutorialLevel = 4;

                HoldStart();
                // Pad B and keyboard Escape each add "b", so the code text shows "bb".
                Enter((Pad0, B), (Kb, KeyEscape));
                // The code label is a private field on GuiBlank, read by reflection.
                GUIText text = (GUIText)typeof(GuiBlank).GetField("_code", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(GUICanvas.Instance.ContentControl);
                Assert.True(state.CodeMode);
                Assert.Equal(("bb", true), (text.Text, text.Visible));
                // A second hold leaves code mode and empties the string without running a code.
                HoldStart();
                Assert.Equal((false, ""), (state.CodeMode, state.CodeString));

                (int, int) up = (Pad0, Up), down = (Kb, KeyDown), left = (Pad0, Left), right = (Kb, KeyD);
                (int, int) a = (Kb, KeySpace), b = (Pad0, B), y = (Pad0, Y), select = (Pad0, Back);
                // Runs in order, and later checks depend on earlier ones: a,a,a expects the 63
                // levels unlocked just before, and the next code then erases them.
                var codes = new ((int, int)[] tokens, Func<bool> done)[]
                {
                    (new[] { up, up, down, down, left, right, left, right, b, a, select },
                        () => SavedFile().LevelInfo.Count == 63 && SavedFile().LevelInfo.All(l => l.Completed) && SavedFile().TutLevelInfo.Count == 7),
                    (new[] { a, a, a }, () => SavedFile().TutorialLevel == 0 && SavedFile().LevelInfo.Count == 63),
                    (new[] { right, right, down, down }, () => SavedFile().LevelInfo.Count == 0 && SavedFile().TutLevelInfo.Count == 0),
                    (new[] { b, b, b }, () => state.DisablePauseScreen),
                    (new[] { y, y, y }, () => state.SuperYellowBird),
                    (new[] { a, b, y, right, left, right }, () => state.FlippinFish),
                    (new[] { up, up, down, down, y, a, b }, () => state.NeverDie),
                    (Enumerable.Repeat(up, 9).ToArray(), () => GUICanvas.Instance.ContentControl is GuiLevelSelect1),
                };
                foreach (var code in codes)
                {
                    HoldStart();
                    Assert.True(state.CodeMode);
                    Enter(code.tokens);
                    // The failure message lists the tokens of the code that did not take effect.
                    Assert.True(code.done(), string.Join(",", code.tokens));
                    Assert.Equal((false, ""), (state.CodeMode, state.CodeString));
                }
            });
        }

        // ---- rules the codes rest on ----

        /// <summary>
        /// On the trial title: a code only fires on the whole string; past 250 characters the string is
        /// dropped and code mode ends; the unlock code pads a partial save and keeps its entries.
        /// </summary>
        [Fact]
        public void TrialTitle_CodeStringMatchesWholeResetsPast250AndUnlockPadsTheSave()
        {
            OnTitle(false, () =>
            {
                GameState state = Game.Instance.GameState;
                // A partial save: one completed level with 3 stars and 900 points, and three
                // tutorial entries left at their defaults.
                StorageManager.Instance.SaveData(new SaveData
                {
                    LevelInfo = { new LevelInformation { LevelID = 0, Completed = true, Stars = 3, HighScore = 900 } },
                    TutLevelInfo = { new LevelInformation(), new LevelInformation(), new LevelInformation() },
                }, "playerscore");
                GameFixture.Tap(Pad0, Start);
                HoldStart();

                // "ybbb" contains "bbb" but does not fire it, since only the whole string is
                // matched.
                Enter((Pad0, Y), (Pad0, B), (Pad0, B), (Pad0, B));
                Assert.Equal((true, "ybbb", false), (state.CodeMode, state.CodeString, state.DisablePauseScreen));
                // 4 characters plus 41 Backs ends at exactly 250, so each Back adds 6. The next
                // Back passes 250 and ends code mode.
                Enter(Enumerable.Repeat((Pad0, Back), 41).ToArray());
                Assert.Equal((true, 250), (state.CodeMode, state.CodeString.Length));
                GameFixture.Tap(Pad0, Back);
                Assert.Equal((false, ""), (state.CodeMode, state.CodeString));

                HoldStart();
                Enter((Pad0, Up), (Pad0, Up), (Pad0, Down), (Pad0, Down), (Pad0, Left), (Pad0, Right), (Pad0, Left), (Pad0, Right),
                    (Pad0, B), (Pad0, A), (Pad0, Back));
                SaveData saved = SavedFile();
                Assert.Equal(63, saved.LevelInfo.Count);
                // The existing entry keeps its ID, stars and score.
                Assert.Equal((0, 3, 900), (saved.LevelInfo[0].LevelID, saved.LevelInfo[0].Stars, saved.LevelInfo[0].HighScore));
                Assert.Equal(Enumerable.Range(1, 62), saved.LevelInfo.Skip(1).Select(l => l.LevelID));
                // Levels 1 to 62 are added as completed with 1 star each.
                Assert.All(saved.LevelInfo.Skip(1), l => Assert.True(l.Completed && l.Stars == 1));
                Assert.Equal(7, saved.TutLevelInfo.Count);
                // Tutorials are padded to 7: the three existing entries stay not completed, and
                // the four added ones are completed.
                Assert.Equal(new[] { false, false, false, true, true, true, true }, saved.TutLevelInfo.Select(l => l.Completed));
            });
        }
    }
}
