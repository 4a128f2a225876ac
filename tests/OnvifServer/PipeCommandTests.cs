using System.Linq;
using System.Reflection;
using OnvifServer;
using OnvifServer.ManagedClasses;
using OnvifServer.ServiceReference;
using OnvifServer.src;
using Solrovio.Helper;
using Xunit;

namespace Tests.OnvifServer
{
    /// <summary>
    /// Pipe commands parsed by PipeMessageParser and their effect on Server and its
    /// NetworkVideoTransmitter.
    /// </summary>
    public class PipeCommandTests
    {
        /// <summary>
        /// The password travels encrypted, and the IV goes along in the message for the parser to
        /// decrypt it. The parser must hand the plain password on, as the later assertions show.
        /// </summary>
        internal static string OnvifParams(int onvifPort, string password = "secret", string username = "admin", int networkInterface = -1)
        {
            byte[] iv = new byte[16];
            return "<PipeMessage><SetOnvifParamsCommand><onvifPort>" + onvifPort + "</onvifPort><videoStreamingPort>8554</videoStreamingPort>"
                + "<userSelectedNetworkInterface>" + networkInterface + "</userSelectedNetworkInterface><streamingIp>127.0.0.1</streamingIp><cameraName>cam1</cameraName>"
                + "<username>" + username + "</username><password>" + Encryptor.Encrypt(password, iv) + "</password><iv>" + Encryptor.GetString(iv) + "</iv>"
                + "</SetOnvifParamsCommand></PipeMessage>";
        }

        /// <summary>
        /// Values are chosen so the profile assertions can compare them directly. For example,
        /// bitrateLimit 4000 must reach RateControl.BitrateLimit unchanged.
        /// </summary>
        internal static string CameraParams(string coding = "H264")
        {
            return "<PipeMessage><SetCameraParametersCommand><width>1920</width><height>1080</height><frameRate>25</frameRate>"
                + "<govLength>50</govLength><bitrateLimit>4000</bitrateLimit><coding>" + coding + "</coding></SetCameraParametersCommand></PipeMessage>";
        }

        /// <summary>
        /// Only SetUserPresetsCommand carries nMaxPresets. Each token t becomes a preset named "n"
        /// + t.
        /// </summary>
        internal static string Presets(string command, int max, params string[] tokens)
        {
            return "<PipeMessage><" + command + ">" + (command == "SetUserPresetsCommand" ? "<nMaxPresets>" + max + "</nMaxPresets>" : "")
                + string.Concat(tokens.Select(t => "<preset><token>" + t + "</token><name>n" + t + "</name></preset>"))
                + "</" + command + "></PipeMessage>";
        }

        /// <summary>
        /// serviceObject is private. The one object returned also implements the Device, Media and
        /// PTZ contracts, which the tests cast to.
        /// </summary>
        internal static NetworkVideoTransmitter Transmitter(Server server)
        {
            return (NetworkVideoTransmitter)typeof(Server).GetField("serviceObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
        }

        /// <summary>
        /// ONVIF parameters are sent before camera parameters. The later tests rely on both having
        /// been applied.
        /// </summary>
        internal static PipeMessageParser Configured(Server server, int onvifPort = 18080)
        {
            PipeMessageParser parser = new PipeMessageParser(server);
            parser.onReadMessage(OnvifParams(onvifPort));
            parser.onReadMessage(CameraParams());
            return parser;
        }

        internal static string[] PresetTokens(NetworkVideoTransmitter nvt)
        {
            // Presets are read through the first media profile's token.
            string profile = ((Media)nvt).GetProfiles(new GetProfilesRequest()).Profiles[0].token;
            return ((PTZ)nvt).GetPresets(new GetPresetsRequest(profile)).Preset.Select(p => p.token).ToArray();
        }

        [Theory]
        [InlineData("H264", VideoEncoding.H264)]
        [InlineData("MPEG4", VideoEncoding.MPEG4)]
        public void SetCameraParameters_BuildsTheMediaProfile(string coding, VideoEncoding expected)
        {
            Server server = new Server();
            PipeMessageParser parser = Configured(server);
            // A second camera message must replace the profile, not add one: Single() below fails
            // otherwise.
            parser.onReadMessage(CameraParams(coding));
            NetworkVideoTransmitter nvt = Transmitter(server);

            Assert.Equal("secret", nvt.password);
            Profile profile = ((Media)nvt).GetProfiles(new GetProfilesRequest()).Profiles.Single();
            Assert.Equal(expected, profile.VideoEncoderConfiguration.Encoding);
            Assert.Equal(1920, profile.VideoEncoderConfiguration.Resolution.Width);
            Assert.Equal(4000, profile.VideoEncoderConfiguration.RateControl.BitrateLimit);
            Assert.Equal(1, profile.VideoEncoderConfiguration.RateControl.EncodingInterval);
            Assert.Equal("rtsp://127.0.0.1:8554/h264", ((Media)nvt).GetStreamUri(new StreamSetup(), profile.token).Uri);
        }

        [Fact]
        public void SetOnvifParams_GivesTheDeviceItsUserAndInterface()
        {
            Server server = new Server();
            new PipeMessageParser(server).onReadMessage(OnvifParams(18080, "pw", "operator", 1));
            Device device = Transmitter(server);

            User user = device.GetUsers(new GetUsersRequest()).User.Single();
            Assert.Equal("operator", user.Username);
            // The device keeps the decrypted password under the user's name.
            Assert.Equal("pw", Transmitter(server).m_camera.Device.users["operator"].Password);
            Assert.NotNull(device.GetZeroConfiguration());
        }

        [Fact]
        public void SetUserPresets_ReplacesThePresetsAndSetsTheLimit()
        {
            Server server = new Server();
            PipeMessageParser parser = Configured(server);
            NetworkVideoTransmitter nvt = Transmitter(server);

            parser.onReadMessage(Presets("SetUserPresetsCommand", 5, "a", "b"));
            parser.onReadMessage(Presets("SetUserPresetsCommand", 2, "c", "d", "e"));

            // The second message drops a and b, and its limit of 2 cuts c, d, e down to c, d.
            Assert.Equal(new[] { "c", "d" }, PresetTokens(nvt));
            // With two presets stored and a limit of 2, no user preset may be added.
            Assert.False(nvt.canAddUserPreset());
        }

        [Fact]
        public void SetSystemPresets_ReplacesThem()
        {
            Server server = new Server();
            PipeMessageParser parser = Configured(server);
            NetworkVideoTransmitter nvt = Transmitter(server);

            parser.onReadMessage(Presets("SetUserPresetsCommand", 5, "u"));
            parser.onReadMessage(Presets("SetSystemPresetsCommand", 0, "s1", "s2"));
            parser.onReadMessage(Presets("SetSystemPresetsCommand", 0, "s3"));

            // A system preset message replaces the earlier system presets only. User presets are
            // kept and listed first.
            Assert.Equal(new[] { "u", "s3" }, PresetTokens(nvt));
        }

        [Theory]
        [InlineData("<PipeMessage><RebootCommand/></PipeMessage>")]
        [InlineData("<PipeMessage>")]
        public void UnknownCommand_IsDropped(string message)
        {
            Server server = new Server();
            PipeMessageParser parser = Configured(server);

            parser.onReadMessage(message);
            parser.onReadMessage(Presets("SetSystemPresetsCommand", 0, "s1"));

            Assert.Equal(new[] { "s1" }, PresetTokens(Transmitter(server)));
        }

        [Fact]
        public void PtzOperations_AreQueuedAndDequeuedByServer()
        {
            Server server = new Server();
            Configured(server);
            PTZ ptz = Transmitter(server);

            // Each PTZ call only enqueues a request, and Server hands them back in call order.
            ptz.AbsoluteMove("p", new PTZVector { PanTilt = new Vector2D { x = 0.5f, y = -0.25f }, Zoom = new Vector1D { x = 2 } }, null);
            ptz.ContinuousMove(new ContinuousMoveRequest { Velocity = new PTZSpeed { PanTilt = new Vector2D { x = 1, y = 0 } } });
            ptz.Stop("p", true, false);
            ptz.GotoPreset("p", "home", null);

            ONVIFREQUEST kind;
            PTZRequest move;
            Assert.True(server.getRequest(out kind) && kind == ONVIFREQUEST.ABSOLUTE);
            Assert.True(server.getAbsolutePTZRequest(out move));
            // Pan, tilt and zoom must pass through unchanged: 0.5, -0.25 and 2.
            Assert.Equal(new[] { 0.5f, -0.25f, 2f }, new[] { move.pan, move.tilt, move.zoom });
            Assert.True(server.getRequest(out kind) && kind == ONVIFREQUEST.CONTINUOUS);
            Assert.True(server.getContinuousPTZRequest(out move) && move.pan == 1);
            Assert.True(server.getRequest(out kind) && kind == ONVIFREQUEST.STOP);
            StopPTZRequest stop;
            Assert.True(server.getStopPTZRequest(out stop));
            Assert.True(server.getRequest(out kind) && kind == ONVIFREQUEST.GOTOPRESET);
            GotoPresetRequest gotoPreset;
            Assert.True(server.getGotoPresetRequest(out gotoPreset));
            // Four calls give four entries, so the queue is now empty and getRequest reports
            // false.
            Assert.False(server.getRequest(out kind));
        }
    }
}
