/*
 * Drives the options screen through simulated pad input and checks what it changes. A
 * scene-builder hook creates the objects the options scene would hold: five slider items with
 * bars, an auto-camera toggle and the menu object. Each test opens a level select, presses Y, then
 * reads bar sizes, SaveData values, audio volumes and the visible description text. The "Game"
 * collection keeps these tests from running in parallel with others that share the one game
 * instance. Each test starts from the title, and its finally block puts back what it changed.
 */
using System;
using System.IO;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using GamePadObjects = GarageGames.Torque.Platform.XGamePadDevice.GamePadObjects;

namespace StarterGame2D.Tests
{
    /// <summary>The options scene (PFOptionsScreen1) opened from a level select with Y.</summary>
    [Collection("Game")]
    public class OptionsTests
    {
        /// <summary>
        /// Pad controls as integer codes for GameFixture.Tap and InputManager. RightStickX is an
        /// axis, so it is held with SetValue rather than tapped.
        /// </summary>
        private const int Up = (int)GamePadObjects.Up, Down = (int)GamePadObjects.Down, Start = (int)GamePadObjects.Start, A = (int)GamePadObjects.A, B = (int)GamePadObjects.B, X = (int)GamePadObjects.X, Y = (int)GamePadObjects.Y, RightStickX = (int)GamePadObjects.RightThumbX;
        /// <summary>
        /// Bar width when a setting is at its maximum; the tests expect each bar's X size to equal
        /// setting / maximum * 30.
        /// </summary>
        private const float BarWidth = 30;

        /// <summary>
        /// Indexed by menu item: 0 to 4 are sliders, 5 is the auto-camera toggle. The navigation
        /// asserts compare against these strings.
        /// </summary>
        private static readonly string[] Descriptions =
            { "Camera speed", "Cannon speed", "Music volume", "Sound volume", "Stick sensitivity", "Auto camera" };
        /// <summary>
        /// Maxima for sliders 0 to 4, in the order of Descriptions; every slider's minimum is 0.
        /// The same values turn a bar width back into a setting in the asserts.
        /// </summary>
        private static readonly float[] Maxima = { 20, 40, 1, 1, 1 };

        private readonly GameFixture _game;

        public OptionsTests(GameFixture game) { _game = game; }

        /// <summary>
        /// Registers the object by name so both the options component and Find can reach it. A null
        /// button gives a plain object, such as a bar or an On/Off marker.
        /// </summary>
        private static T2DSceneObject Register(string name, Vector2 size, MenuButtonComponent button)
        {
            T2DSceneObject obj = new T2DSceneObject { Name = name, Size = size };
            if (button != null)
                obj.Components.AddComponent(button);
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// What the options scene holds: five slider items with bars (full width 30, laid out at
        /// full size), the auto-camera item with On/Off objects, then the OptionsComponent.
        /// </summary>
        private static void BuildOptionsScene(string path)
        {
            // The builder is called for every scene path loaded; other paths get nothing from it.
            if (!path.EndsWith("PFOptionsScreen1.txscene"))
                return;
            for (int i = 0; i < 5; i++)
            {
                // Exactly one opt flag is true per item, and the test expects item i to drive
                // Settings()[i]. Items are named Option0 to Option4 to match the group name
                // "Option".
                MenuButtonComponent button = new MenuButtonComponent
                {
                    OptionDescription = Descriptions[i], OptionMinValue = 0, OptionMaxValue = Maxima[i],
                    optBar = Register("Bar" + i, new Vector2(BarWidth, 4), null),
                    optCameraMoveSpeed = i == 0, optCannonMoveSpeed = i == 1, optMusicVolume = i == 2,
                    optSFXVolume = i == 3, optAnalogSensitivity = i == 4,
                };
                Register("Option" + i, new Vector2(40, 8), button);
            }
            // The sixth item has no bar or range; the test expects A to flip auto camera and show
            // either On or Off.
            Register("Option5", new Vector2(40, 8), new MenuButtonComponent
            {
                OptionDescription = Descriptions[5], optAutoCamera = true,
                BoolOnObject = Register("On", new Vector2(8, 8), null), BoolOffObject = Register("Off", new Vector2(8, 8), null),
            });
            // Registered after the six items it addresses; NumOfMenuItems 6 covers Option0 to
            // Option5.
            Register("Options", new Vector2(1, 1), null).Components.AddComponent(new OptionsComponent { MenuGroupName = "Option", NumOfMenuItems = 6 });
        }

        private static string Description()
        {
            // Takes the first visible GUIText on the current screen as the description label.
            // First throws if no text is visible.
            return GUICanvas.Instance.ContentControl.FolderObjects.OfType<GUIText>().First(t => t.Visible).Text.Trim();
        }

        private static float[] Settings()
        {
            SaveData save = Game.Instance.SaveData;
            // Reads the live in-memory SaveData, in the same order as Descriptions and Maxima.
            return new[] { save.CameraMoveSpeed, save.CannonMoveSpeed, save.MusicVolume, save.SFXVolume, save.AnalogSensitivity };
        }

        private static T2DSceneObject Find(string name) { return TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(name); }

        [Theory]
        [InlineData(false, 500, "GuiTrialSelect1")]
        [InlineData(true, 2, "GuiLevelSelect2")]
        public void OptionsChangeSettingsAndSaveOnTheWayBack(bool paid, int world, string select)
        {
            GameFixture.ToTitle();
            // Snapshot of the in-memory save, its loaded flag and the raw file bytes (null if
            // there is no file), so the finally block can restore or delete each.
            SaveData before = Game.Instance.SaveData;
            bool loaded = Game.Instance.GameState.SaveFileLoaded;
            string file = Path.Combine(StorageManager.Instance.RootFolder, "AngryFishDeepSeaSave", "playerscore.xml");
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // Trial mode is simply the inverse of paid for this run.
            Guide.SimulateTrialMode(!paid);
            try
            {
                // A new SaveData makes the starting values known; defaults is captured from it
                // right after.
                LevelSelectTests.UseSave(new SaveData());
                float[] defaults = Settings();
                // Set before Y opens the options scene, so the scene's objects exist when it
                // loads.
                Game.Instance.SceneLoader.SceneBuilder = BuildOptionsScene;
                Game.Instance.GotoLevelSelect(world);
                GameFixture.Tap(0, Y);

                // The cursor starts on item 0. Up from item 0 wraps to item 5, and Down wraps back
                // to 0.
                Assert.IsType<GuiOption>(GUICanvas.Instance.ContentControl);
                Assert.Equal(Descriptions[0], Description());
                GameFixture.Tap(0, Up);
                Assert.Equal(Descriptions[5], Description());
                GameFixture.Tap(0, Down);

                // Four ticks of right stick left shrink the selected bar by 3 (0.75 a tick, not
                // below 0) and write its setting; volumes are applied at once.
                for (int i = 0; i < 5; i++)
                {
                    // Each slider after the first is reached by one Down from the previous one.
                    if (i > 0)
                        GameFixture.Tap(0, Down);
                    Assert.Equal(Descriptions[i], Description());
                    // The stick is held full left for four game ticks, then returned to 0 so later
                    // ticks do not keep moving the bar.
                    InputManager.Instance.SetValue(0, RightStickX, -1);
                    for (int tick = 0; tick < 4; tick++)
                        Game.Instance.Tick();
                    InputManager.Instance.SetValue(0, RightStickX, 0);

                    // Example: a default of 10 with maximum 20 draws 15 wide; four ticks take 3,
                    // leaving 12, which maps back to 12 / 30 * 20 = 8. Math.Max covers a bar under
                    // 3 wide, which stops at 0.
                    float width = Math.Max(0, defaults[i] / Maxima[i] * BarWidth - 3);
                    Assert.Equal(width, Find("Bar" + i).Size.X, 3);
                    Assert.Equal(width / BarWidth * Maxima[i], Settings()[i], 3);
                }
                // The volumes already match the edited save before anything is saved.
                Assert.Equal(Game.Instance.SaveData.MusicVolume, Game.Instance.Music.Volume);
                Assert.Equal(Game.Instance.SaveData.SFXVolume, Game.Instance.SFX.Volume);

                // X restores the defaults and redraws the bars.
                GameFixture.Tap(0, X);
                // Every slider is back to a new SaveData's value, and the bar is redrawn to match.
                Assert.Equal(defaults, Settings());
                Assert.Equal(defaults[0] / Maxima[0] * BarWidth, Find("Bar0").Size.X, 3);
                Assert.Equal(defaults[2], Game.Instance.Music.Volume);

                // A on the auto-camera item turns it off.
                GameFixture.Tap(0, Down);
                // One Down from slider 4 reaches the toggle. It starts on, since A turns it off.
                GameFixture.Tap(0, A);
                Assert.False(Game.Instance.SaveData.CameraAutoMove);
                Assert.True(Find("Off").Visible);
                Assert.False(Find("On").Visible);

                // B saves and goes back to the select.
                GameFixture.Tap(0, B);
                Assert.Equal(select, GUICanvas.Instance.ContentControl.GetType().Name);
                // Reading the file back shows that B wrote the toggled value to disk, not only to
                // memory.
                Assert.False(((SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore")).CameraAutoMove);
            }
            finally
            {
                // Puts back the original file bytes, or deletes a file the test created when none
                // existed before.
                if (saved != null)
                    File.WriteAllBytes(file, saved);
                else if (File.Exists(file))
                    File.Delete(file);
                // The paid run restarts with false, as the other tests do to return to the trial
                // start. The trial run restores the in-memory save and its loaded flag, then
                // returns to the title.
                if (paid)
                    GameFixture.Restart(false);
                else
                {
                    Game.Instance.SaveData = before;
                    Game.Instance.GameState.SaveFileLoaded = loaded;
                    GameFixture.ToTitle();
                }
            }
        }

        /// <summary>An options object cloned from a template, as the engine clones one, runs the same menu.</summary>
        [Fact]
        public void AClonedOptionsObjectRunsTheSameMenu()
        {
            GameFixture.ToTitle();
            try
            {
                // Wraps the builder: after the scene is built, the registered Options object is
                // swapped for its clone, so only the clone runs the menu. Scenes without an
                // Options object are left alone.
                Game.Instance.SceneLoader.SceneBuilder = path =>
                {
                    BuildOptionsScene(path);
                    T2DSceneObject options = Find("Options");
                    if (options == null)
                        return;
                    TorqueObjectDatabase.Instance.Unregister(options);
                    TorqueObjectDatabase.Instance.Register(options.Clone());
                };
                Game.Instance.GotoLevelSelect(500);
                GameFixture.Tap(0, Y);

                // The clone's ticks move the selected bar: the stick held left for four ticks takes 3 off.
                float width = Find("Bar0").Size.X;
                InputManager.Instance.SetValue(0, RightStickX, -1);
                for (int tick = 0; tick < 4; tick++)
                    Game.Instance.Tick();
                InputManager.Instance.SetValue(0, RightStickX, 0);
                // No clamp here, so this expects Bar0 to start at least 3 wide.
                Assert.Equal(width - 3, Find("Bar0").Size.X, 3);
            }
            finally
            {
                GameFixture.ToTitle();
            }
        }

        [Fact]
        public void HoldingStartOnOptionsTogglesCodeMode()
        {
            GameFixture.ToTitle();
            try
            {
                Game.Instance.SceneLoader.SceneBuilder = BuildOptionsScene;
                Game.Instance.GotoLevelSelect(500);
                GameFixture.Tap(0, Y);

                // Start is held for 4.2 s of game time; the extra 100 ms step after release lets
                // the screen show the code-mode state.
                InputManager.Instance.Press(0, Start);
                GameFixture.Step(4200);
                InputManager.Instance.Release(0, Start);
                GameFixture.Step(100);
                Assert.True(Game.Instance.GameState.CodeMode);
                // The screen shows a visible bitmap whose path ends in CodeMode1 while code mode
                // is on.
                Assert.Contains(GUICanvas.Instance.ContentControl.FolderObjects.OfType<GUIBitmap>(), b => b.Bitmap.EndsWith("CodeMode1") && b.Visible);

                // A second hold of the same length turns code mode off again.
                InputManager.Instance.Press(0, Start);
                GameFixture.Step(4200);
                InputManager.Instance.Release(0, Start);
                Assert.False(Game.Instance.GameState.CodeMode);
            }
            finally
            {
                // Clears code mode and its string, so a failed assert does not leave later tests
                // starting inside code mode.
                Game.Instance.GameState.CodeMode = false;
                Game.Instance.GameState.CodeString = "";
                GameFixture.ToTitle();
            }
        }
    }
}
