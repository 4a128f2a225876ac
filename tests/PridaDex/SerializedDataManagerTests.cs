using System;
using System.IO;
using Solrovio.Data;
using Solrovio.Model;
using Xunit;

namespace Tests.PridaDex
{
    public class SerializedDataManagerTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sdmtest_" + Guid.NewGuid().ToString("N"));

        public SerializedDataManagerTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string SaveScene()
        {
            var sdm = new SerializedDataManager("CONTROLLER_DUAL");
            sdm.BVSModel.onvifManager.cameraName = "Lobby";
            var projector = new Projector();
            projector.position = new Vec3(1.5, -2, 300);
            projector.aspect = 1.7777778f;
            projector.projection.cameraMediaId = "cam-1";
            projector.projection.Tags.Add(new CameraTag { text = "Door", x = 0.25f, y = 0.75f });
            sdm.BVSModel.projectorManager.projectors.Add(projector);

            string path = Path.Combine(dir, "Lobby", "scene.xml");
            sdm.SaveAndChecksumScene(path, true);
            Assert.Equal(path, sdm.LastSaveScene);
            return path;
        }

        [Fact]
        public void SavedSceneReadsBack()
        {
            var sdm = new SerializedDataManager("CONTROLLER_DUAL");

            Assert.True(sdm.ReadScene(SaveScene()));

            Assert.Equal(SceneType.SPHERICAL, sdm.BVSModel.sceneType);
            Assert.Equal("Lobby", sdm.BVSModel.onvifManager.cameraName);
            var projector = Assert.Single(sdm.BVSModel.projectorManager.projectors);
            Assert.Equal(300, projector.position.z);
            Assert.Equal(1.7777778f, projector.aspect);
            Assert.Equal("cam-1", projector.projection.cameraMediaId);
            var tag = Assert.Single(projector.projection.Tags);
            Assert.Equal(("Door", 0.25f, 0.75f), (tag.text, tag.x, tag.y));
        }

        [Theory]
        [InlineData("Lobby", "Hall")]
        [InlineData("</AppConfig>", "")]
        public void CorruptSceneIsRefused(string text, string replacement)
        {
            string path = SaveScene();
            File.WriteAllText(path, File.ReadAllText(path).Replace(text, replacement));

            Assert.False(new SerializedDataManager("CONTROLLER_DUAL").ReadScene(path));
        }
    }
}
