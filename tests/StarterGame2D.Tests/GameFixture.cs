using System;
using System.IO;
using GarageGames.Torque.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Starts the game once through Game.Main, as the program does, with the loop stepped by the
    /// tests, saves in a temporary folder and the console lines recorded.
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
        }

        public StringWriter Log { get; private set; }

        /// <summary>Advances the game by the given game time, a loop tick at a time.</summary>
        public static void Step(float ms)
        {
            double tick = Game.Instance.TargetElapsedTime.TotalMilliseconds;
            for (double t = 0; t < ms; t += tick)
                Game.Instance.Tick();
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
