using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using OnvifServer;
using OnvifServer.ServiceReference;
using OnvifServer.src;
using Solrovio.Model;
using Xunit;

namespace Tests.OnvifServer
{
    /// <summary>
    /// Server, PipeMessageParser and PipeMessageSender joined as Program joins them, over a real
    /// pipe whose other end the test serves as the stitcher does.
    /// </summary>
    public class PipeRoundTripTests : IDisposable
    {
        private NamedPipeServerStream stitcher;
        private StreamWriter toServer;
        private StreamReader fromServer;
        private Server server = new Server();
        private NamedPipeClient pipe;

        public PipeRoundTripTests()
        {
            string name = "OnvifTest_" + Guid.NewGuid().ToString("N");
            stitcher = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            PipeMessageParser parser = new PipeMessageParser(server);
            pipe = new NamedPipeClient(name, parser.onReadMessage, parser.onClose);
            pipe.open();
            new PipeMessageSender(pipe, server).start();
            Assert.True(stitcher.WaitForConnectionAsync().Wait(5000));
            toServer = new StreamWriter(stitcher, new UTF8Encoding(false));
            fromServer = new StreamReader(stitcher, Encoding.UTF8);
            Send(PipeCommandTests.OnvifParams(18090));
            Send(PipeCommandTests.CameraParams());
            Send(PipeCommandTests.Presets("SetUserPresetsCommand", 2, "u1"));
            Until(() => PipeCommandTests.PresetTokens(PipeCommandTests.Transmitter(server)).Length == 1);
        }

        public void Dispose()
        {
            // Closing the stitcher's end ends the client's reader and the sender thread.
            stitcher.Dispose();
            SpinWait.SpinUntil(() => !pipe.isOpen(), 5000);
        }

        /// <summary>
        /// Commands run on the pipe's reader thread: waits until their effect shows.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            Assert.True(SpinWait.SpinUntil(() => { try { return done(); } catch (Exception) { return false; } }, 5000));
        }

        private void Send(string line)
        {
            toServer.WriteLine(line);
            toServer.Flush();
        }

        /// <summary>
        /// The next document OnvifServer sent; documents arrive back to back with no separator.
        /// </summary>
        private XElement Receive()
        {
            StringBuilder text = new StringBuilder();
            Task<XElement> read = Task.Run(() =>
            {
                int c;
                while ((c = fromServer.Read()) != -1)
                {
                    text.Append((char)c);
                    if (text[text.Length - 1] == '>')
                    {
                        try { return XDocument.Parse(text.ToString()).Root; }
                        catch (System.Xml.XmlException) { }
                    }
                }
                return null;
            });
            Assert.True(read.Wait(5000), "nothing came back over the pipe");
            return read.Result;
        }

        private PTZ Ptz { get { return PipeCommandTests.Transmitter(server); } }

        private const string Profile = "cs_videoProfileTK_000";

        [Fact]
        public void StartBeforeSetOnvifParams_Refuses()
        {
            Assert.False(new Server().open());
        }

        [Fact]
        public void PtzRequestsReachTheStitcher()
        {
            Ptz.RelativeMove(Profile, new PTZVector { PanTilt = new Vector2D { x = 0.1f, y = 0.2f } }, null);
            Ptz.GotoPreset(Profile, "u1", null);
            Ptz.RemovePreset(Profile, "u1");

            XElement move = Receive();
            Assert.Equal("PTZRequest", move.Name.LocalName);
            Assert.Equal("0.2", (string)move.Element("tilt"));
            Assert.Equal("u1", (string)Receive().Element("presetToken"));
            XElement remove = Receive();
            Assert.Equal("RemovePresetRequest", remove.Name.LocalName);
            Assert.Empty(PipeCommandTests.PresetTokens(PipeCommandTests.Transmitter(server)));
        }

        [Fact]
        public void SetPreset_ReturnsTheTokenTheStitcherSends()
        {
            string token = null;
            Task setPreset = Task.Run(() => Ptz.SetPreset(Profile, "door", ref token));

            XElement request = Receive();
            Assert.Equal("door", (string)request.Element("presetName"));
            Send("<PipeMessage><SetPresetTokenCommand><token>tok-9</token></SetPresetTokenCommand></PipeMessage>");

            Assert.True(setPreset.Wait(5000));
            Assert.Equal("tok-9", token);
            Assert.Equal(new[] { "u1", "tok-9" }, PipeCommandTests.PresetTokens(PipeCommandTests.Transmitter(server)));
        }

        [Fact]
        public void SetPreset_WaitsForItsOwnToken_NotOneThatCameAfterATimeout()
        {
            string token = null;
            Task timedOut = Task.Run(() => Ptz.SetPreset(Profile, "a", ref token));
            Receive();
            Assert.ThrowsAny<Exception>(() => timedOut.Wait(5000));
            Send("<PipeMessage><SetPresetTokenCommand><token>late</token></SetPresetTokenCommand></PipeMessage>");
            Until(() => PipeCommandTests.Transmitter(server).m_presetToken == "late");

            Task setPreset = Task.Run(() => Ptz.SetPreset(Profile, "b", ref token));
            Receive();
            Send("<PipeMessage><SetPresetTokenCommand><token>tok-2</token></SetPresetTokenCommand></PipeMessage>");

            Assert.True(setPreset.Wait(5000));
            Assert.Equal("tok-2", token);
        }

        [Theory]
        [InlineData(1, "TooManyPresets")]
        [InlineData(5, "ActionFault")]
        public void SetPreset_RefusedAtTheLimitOrWithoutAToken(int maxPresets, string fault)
        {
            Send(PipeCommandTests.Presets("SetUserPresetsCommand", maxPresets, "u1"));
            Until(() => PipeCommandTests.Transmitter(server).canAddUserPreset() == maxPresets > 1);
            string token = null;

            Exception e = Assert.ThrowsAny<Exception>(() => Ptz.SetPreset(Profile, "p", ref token));

            Assert.Equal(fault, e.GetType().Name);
            Assert.Equal(new[] { "u1" }, PipeCommandTests.PresetTokens(PipeCommandTests.Transmitter(server)));
        }
    }
}
