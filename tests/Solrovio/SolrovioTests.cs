using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using Solrovio.Data;
using Solrovio.Helper;
using Solrovio.Model;
using Xunit;

namespace Tests.Solrovio
{
    /// <summary>
    /// The shared library's model and helpers.
    /// </summary>
    public class SolrovioTests
    {
        [Fact]
        public void DummyVms_KeepsAssignedCameras()
        {
            DummyVMS vms = new DummyVMS();
            ObservableCollection<DummyCamera> cameras = new ObservableCollection<DummyCamera>();

            vms.Cameras = cameras;
            vms.NewCameras = cameras;

            Assert.Same(cameras, vms.Cameras);
            Assert.Same(cameras, vms.NewCameras);
        }

        [Fact]
        public void FreshMedia_GiveTheirGrabbersAndIds()
        {
            DUAL dual = new DUAL();

            Assert.NotNull(dual.SecondaryGrabber);
            Assert.NotNull(dual.PrimaryGrabber);
            Assert.Equal(MEDIATYPE.Hash(""), new IMAGE().computeUUID());
        }

        [Fact]
        public void AvigilonCamera_RoundTripsThroughTheDatabase()
        {
            AVIGILON media = new AVIGILON();
            media.AvigilonGrabber.cameraUuid = "av-1";
            Camera camera = new Camera { uuid = media.computeUUID() };
            camera.media.type = "AVIGILON";
            camera.media.mediatype = media;
            VMSDatabase database = new VMSDatabase();
            database.GetController("CONTROLLER_AVIGILON").controllertype.cameras.Add(camera);

            XmlSerializer serializer = new XmlSerializer(typeof(VMSDatabase));
            VMSDatabase read = (VMSDatabase)serializer.Deserialize(new StringReader(SaveLoad.ObjectToXmlString(database)));

            Camera back = read.GetController("CONTROLLER_AVIGILON").controllertype.cameras[0];
            Assert.Equal("av-1", ((AVIGILON)back.media.mediatype).AvigilonGrabber.cameraUuid);
        }

        [Fact]
        public void BoundingBox_SizesFollowTheCorners()
        {
            BoundingBox box = new BoundingBox(2, 1, 6, 4);
            Assert.Equal(3, box.Width);
            Assert.Equal(4, box.Height);

            box.Width = 10;
            box.Height = 5;

            Assert.Equal(new Point(11, 7), box.bottomRight);
            Assert.Equal(10, box.Width);
            Assert.Equal(5, box.Height);
        }

        [Fact]
        public void IpFromRtsp_SkipsTheCredentials()
        {
            Assert.Equal("192.168.1.10", CameraUtils.getIPFromARTSP("rtsp://admin:secret@192.168.1.10:554/stream1"));
        }

        [Fact]
        public void FailedLoadOrSave_ReleasesTheFileMutex()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SolrovioTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Live555 loaded;
            Assert.ThrowsAny<Exception>(() => SaveLoad.loadConfiguration(Path.Combine(dir, "missing.xml"), out loaded));
            Assert.ThrowsAny<Exception>(() => SaveLoad.saveConfiguration(new Live555(), dir, "live555"));

            Thread other = new Thread(() => SaveLoad.saveConfiguration(new Live555(), Path.Combine(dir, "live555.xml")));
            other.IsBackground = true;
            other.Start();

            Assert.True(other.Join(5000), "the file mutex is still held");
            Directory.Delete(dir, true);
        }
    }
}
