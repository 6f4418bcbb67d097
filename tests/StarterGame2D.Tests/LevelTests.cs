using GarageGames.Torque.GUI;
using Xunit;

namespace StarterGame2D.Tests
{
    [Collection("Game")]
    public class LevelTests
    {
        public LevelTests(GameFixture game) { }

        [Fact]
        public void LevelStartsOnTheSnapPointThenPansToTheStart()
        {
            GameFixture.ToTitle();
            LevelScene scene = new LevelScene().Install();
            Game.Instance.NextLevel(1);

            Assert.Equal(new[] { @"data\levels\PFTrial1_2.txscene" }, scene.Loaded);
            Assert.IsType<GuiPlay>(GUICanvas.Instance.ContentControl);
            Assert.Equal("level", Game.Instance.MusicCue.Name);
            Assert.Equal(scene.CameraSnap.Position, scene.Camera.Position);
            GameFixture.Step(4000);
            Assert.True(Microsoft.Xna.Framework.Vector2.Distance(scene.CameraStart.Position, scene.Camera.Position) < 5);
        }
    }
}
