using System;
using System.IO;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Starts the game once through Game.Main, as the program does, with the loop stepped by the
    /// tests past the splashes to the title, saves in a temporary folder and the console lines recorded.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public GameFixture()
        {
            Log = new StringWriter();
            Console.SetOut(Log);
            StorageManager.Instance.RootFolder = Path.Combine(Path.GetTempPath(), "StarterGame2D.Tests." + Guid.NewGuid().ToString("N"));
            Microsoft.Xna.Framework.Game.StepByHand = true;
            Game.Main();
            Step(5000);
        }

        /// <summary>Device index of the keyboard (gamepads 0-3 are devices 0-3).</summary>
        public const int Keyboard = 4;

        public StringWriter Log { get; private set; }

        /// <summary>Advances the game by the given game time, a loop tick at a time.</summary>
        public static void Step(float ms)
        {
            double tick = Game.Instance.TargetElapsedTime.TotalMilliseconds;
            for (double t = 0; t < ms; t += tick)
                Game.Instance.Tick();
        }

        /// <summary>Presses a button or key for one tick, then releases it for one tick.</summary>
        public static void Tap(int device, int code)
        {
            InputManager.Instance.Press(device, code);
            Game.Instance.Tick();
            InputManager.Instance.Release(device, code);
            Game.Instance.Tick();
        }

        /// <summary>How many registered scene objects have the given name.</summary>
        public static int Count(string name)
        {
            return TorqueObjectDatabase.Instance.FindRegisteredObjects<T2DSceneObject>().Count(o => o.Name == name);
        }

        /// <summary>Back to the title as the game returns there, with nothing pressed and no scene builder.</summary>
        public static void ToTitle()
        {
            InputManager.Instance.Reset();
            Game.Instance.SceneLoader.SceneBuilder = null;
            Game.Instance.OnFinishedLoadSplashGarageGames();
            Game.Instance.Tick();
        }

        /// <summary>
        /// Starts the game again as the program does, paid or in trial (the stand-in's answer is
        /// switched by this call), and steps it to the title. The scene on show is unloaded first,
        /// as a restarted game's loader knows nothing of it.
        /// </summary>
        public static void Restart(bool paid)
        {
            ToTitle();
            Guide.SimulateTrialMode(!paid);
            Game.Main();
            Step(5000);
        }

        public void Dispose()
        {
            if (Directory.Exists(StorageManager.Instance.RootFolder))
                Directory.Delete(StorageManager.Instance.RootFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
