using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ixdalin.VideoSDK.GCALib;
using System.Windows;
using PridaDex.Model;
using PridaDex.ONVIF;
using PridaDex.View.CameraSetupTab;
using PridaDex.View.Comparer;
using PridaDex.View.HelpersViews;
using Solrovio.Data;
using Solrovio.Model;
using Xunit;

namespace Tests.PridaDex
{
    public class CamerasAndLayoutTests
    {
        // Scan: an ONVIF device answering the finder's probe (on loopback) becomes a camera row.
        [Fact]
        public void ScanTurnsAnsweringOnvifDeviceIntoCameraRow()
        {
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                device.Client.ReceiveTimeout = 5000;
                DeviceFinder.ProbeEndPoint = (IPEndPoint)device.Client.LocalEndPoint;
                var vms = new GARTEVO();
                vms.startDetection();
                IPEndPoint finder = null;
                Assert.Contains("NetworkVideoTransmitter", Encoding.UTF8.GetString(device.Receive(ref finder)));
                byte[] match = Encoding.UTF8.GetBytes("<Envelope><Body><ProbeMatches><ProbeMatch>"
                    + "<Scopes>onvif://www.onvif.org/name/Lobby onvif://www.onvif.org/hardware/VC1</Scopes>"
                    + "<XAddrs>http://127.0.0.1:8080/onvif/device_service</XAddrs></ProbeMatch></ProbeMatches></Body></Envelope>");
                device.Send(match, match.Length, finder);

                List<IxdalinCamera> rows = new List<IxdalinCamera>();
                for (int i = 0; i < 50 && rows.Count == 0; i++)
                {
                    Thread.Sleep(100);
                    lock (vms.CameraListLock) rows = vms.m_cameras.ToList();
                }
                vms.Clean();

                var camera = Assert.Single(rows);
                Assert.Equal(("Lobby VC1", "127.0.0.1", "http://127.0.0.1:8080/onvif/device_service"), (camera.Name, camera.IPAddress, camera.ONVIFDeviceURL));
                Assert.Empty(vms.m_cameras);
            }
        }

        // Add camera manually: the camera's device address has the form of a found camera's, the
        // http ONVIF device service the connect accepts.
        [Fact]
        public void ManuallyAddedCameraGetsOnvifDeviceServiceAddress()
        {
            var vms = new GARTEVO();
            vms.AddCamera("Door", "10.0.0.9");
            var camera = Assert.Single(vms.m_cameras);
            Assert.Equal(("Door", "http://10.0.0.9/onvif/device_service"), (camera.Name, camera.ONVIFDeviceURL));
        }

        static Profile H264(int width, int height)
        {
            return new Profile { Name = width + "x" + height, VideoEncoderConfiguration = new VideoEncoderConfiguration { Encoding = VideoEncoding.H264, Resolution = new VideoResolution { Width = width, Height = height } } };
        }

        static readonly string[] Uris = {
            "rtsp://admin:pw@10.0.0.7:8554/main/h264", "rtsp://admin:pw@10.0.0.7:8554/wide",
            "rtsp://admin:pw@10.0.0.7/sub", "rtsp://admin:pw@10.0.0.7/wide_sub" };

        // Streams picked on a connected camera: the selected streams set the address and port the
        // grabber uses, and a stream over the stitcher's limits marks the camera Incompatible.
        [Theory]
        [InlineData(0, 2, State.Disconnected)]
        [InlineData(1, 2, State.Incompatible)]
        [InlineData(0, 3, State.Incompatible)]
        public void SelectedStreamsSetAddressPortAndCompatibility(int high, int low, State expected)
        {
            var profiles = new[] { H264(3840, 2160), H264(4096, 2160), H264(848, 480), H264(854, 480) };
            var camera = new IxdalinCamera { IPAddress = "10.0.0.7" };
            camera.StreamInfos = profiles.Select((p, i) => new StreamInfo(p, Uris[i], i)).ToList();
            var item = new IxdalinCameraDataGridItem(camera);
            item.CleanThreading();

            item.HighRTSPSelectedStream = high;
            item.LowRTSPSelectedStream = low;

            Assert.Equal(expected, item.StateProperty);
            Assert.Equal(high == 0 ? "rtsp://10.0.0.7/main/h264" : "rtsp://10.0.0.7/wide", camera.HighResolutionRTSP);
            Assert.Equal("8554", camera.HighRTSPPort);
            Assert.Equal("554", camera.LowRTSPPort);
        }

        // Grabs: each new frame replaces the camera's image, and the replaced bitmap is released.
        [Fact]
        public void NewCameraImageReleasesThePreviousOne()
        {
            var camera = new IxdalinCamera();
            var first = new System.Drawing.Bitmap(4, 4);
            camera.Image = first;
            camera.Image = new System.Drawing.Bitmap(4, 4);

            Assert.Throws<System.ArgumentException>(() => first.Width);
        }

        [Fact]
        public void UuidFromStreamsIsTheSceneMediaIdAndIgnoresLogins()
        {
            var dual = new DUAL();
            dual.PrimaryGrabber.rtsp = "rtsp://10.0.0.7:8554/main/h264";
            dual.SecondaryGrabber.rtsp = "rtsp://10.0.0.7/sub";

            string uuid = IxdalinUtils.ComputeUUIDFromStreams(new List<string> { Uris[0], Uris[2] });

            Assert.Equal(dual.computeUUID(), uuid);
            Assert.NotEqual(IxdalinUtils.ComputeUUIDFromIP("10.0.0.7"), uuid);
        }

        [Theory]
        [InlineData(ListSortDirection.Ascending, "9.0.0.1,10.0.0.2,10.0.0.10,10.0.1.1")]
        [InlineData(ListSortDirection.Descending, "10.0.1.1,10.0.0.10,10.0.0.2,9.0.0.1")]
        public void FoundCamerasSortByIPNumberByNumber(ListSortDirection direction, string expected)
        {
            var list = new ArrayList(new[] { "10.0.0.10", "9.0.0.1", "10.0.1.1", "10.0.0.2" }
                .Select(ip => new CheckedListIxdalinCamera(new IxdalinCamera { IPAddress = ip })).ToList());

            list.Sort(IPComparer.Get(direction));

            Assert.Equal(expected, string.Join(",", list.Cast<CheckedListIxdalinCamera>().Select(c => c.IP)));
        }

        [Theory]
        [InlineData(5, 5, 5, 5)]
        [InlineData(-3, 5, 0, 5)]
        [InlineData(15, 5, 10, 5)]
        [InlineData(5, -1, 5, 2)]
        [InlineData(5, 30, 5, 22)]
        [InlineData(40, 40, 10, 22)]
        public void ButtonsClampIntoTheVisibleCamera(double x, double y, double clampedX, double clampedY)
        {
            var camera = new Rect2D(0, 2, 10, 20);

            Assert.Equal(new Point(clampedX, clampedY), camera.Clamp(new Point(x, y)));
        }
    }
}
