using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Tests.ConfigMigration
{
    public class ConfigMigrationTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "cmtest_" + Guid.NewGuid().ToString("N"));

        public ConfigMigrationTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        static int Run(params string[] args)
        {
            // The entry point of the assembly holding MigrationParams is invoked with the argument
            // array, and its return value is the exit code.
            var main = typeof(global::ConfigMigration.Migration.MigrationParams).Assembly.EntryPoint;
            return (int)main.Invoke(null, new object[] { args });
        }

        string Scene(string version = "1.2.0.1")
        {
            string path = Path.Combine(dir, "scene.xml");
            File.WriteAllText(path, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigMigration", "scene_1_2_0_1.xml")).Replace("1.2.0.1", version));
            return path;
        }

        /// <summary>
        /// Returns null when the XPath matches nothing.
        /// </summary>
        static string Text(XmlDocument doc, string xpath) { return doc.SelectSingleNode(xpath)?.InnerText; }

        static XmlDocument Load(string path) { var doc = new XmlDocument(); doc.Load(path); return doc; }

        [Fact]
        public void SceneMigratesToNvencKeepingEncoderSettings()
        {
            string path = Scene();
            string original = File.ReadAllText(path);

            // Arguments: the file, -m with the file kind, -t with the target version.
            Assert.Equal(0, Run(path, "-m", "SCENE", "-t", "1.4.0.61"));

            var doc = Load(path);
            Assert.Equal("AppConfig", doc.DocumentElement.Name);
            Assert.Equal("1.4.0.61", Text(doc, "AppConfig/VersionInfo/version"));
            const string enc = "AppConfig/Stitcher/Streamer/streamer/encoder/";
            Assert.Equal("ENC_NVENC", Text(doc, enc + "type"));
            Assert.Equal("1920", Text(doc, enc + "ENC_NVENC/encoderWidth"));
            Assert.Equal("1080", Text(doc, enc + "ENC_NVENC/encoderHeight"));
            Assert.Equal("25", Text(doc, enc + "ENC_NVENC/frameRate"));
            Assert.Equal("50", Text(doc, enc + "ENC_NVENC/gopSize"));
            Assert.Equal("4000000", Text(doc, enc + "ENC_NVENC/targetBitrate"));
            Assert.Equal("Door", Text(doc, "AppConfig/Stitcher/ProjectorManager/Projector/projection/Tag/text"));
            // The backup holds the exact text from before the migration.
            Assert.Equal(original, File.ReadAllText(path + ".old"));
        }

        [Fact]
        public void TargetBetweenStepsRunsOnlyTheStepsUpToIt()
        {
            string path = Scene();

            Assert.Equal(0, Run(path, "-m", "SCENE", "-t", "1.2.1.7"));

            var doc = Load(path);
            Assert.Equal("1.2.1.7", Text(doc, "AppConfig/VersionInfo/version"));
            Assert.Equal("ENC_OPENH264", Text(doc, "AppConfig/Stitcher/Streamer/streamer/encoder/type"));
        }

        [Fact]
        public void StitcherConfigMigratesToLaterVersion()
        {
            string path = Path.Combine(dir, "StitcherConfig.xml");
            File.WriteAllText(path, "<AppConfig><VersionInfo><version>1.0.0.0</version></VersionInfo></AppConfig>");

            Assert.Equal(0, Run(path, "-m", "SCFG", "-t", "1.3.0.0"));

            Assert.Equal("1.3.0.0", Text(Load(path), "AppConfig/VersionInfo/version"));
            Assert.True(File.Exists(path + ".old"));
        }

        /// <summary>
        /// Cases: no file argument, a missing file, an unparsable target, a target older than the
        /// file, an unknown kind, no options at all, and a file without VersionInfo.
        /// </summary>
        [Theory]
        [InlineData("-m SCENE -t 1.4.0.61", true)]
        [InlineData("missing.xml -m SCENE -t 1.4.0.61", false)]
        [InlineData("FILE -m SCENE -t bad", true)]
        [InlineData("FILE -m SCENE -t 1.0.0.0", true)]
        [InlineData("FILE -m OTHER -t 1.4.0.61", true)]
        [InlineData("FILE", true)]
        [InlineData("NOVERSION -m SCENE -t 1.4.0.61", false)]
        public void RefusalsExitOneAndLeaveTheFile(string line, bool makeScene)
        {
            string path = makeScene ? Scene() : Path.Combine(dir, "noversion.xml");
            if (line.StartsWith("NOVERSION"))
            {
                File.WriteAllText(path, "<AppConfig><Stitcher/></AppConfig>");
            }
            string before = File.Exists(path) ? File.ReadAllText(path) : null;
            // The placeholders are replaced by the scene path before the line is split on spaces
            // into arguments.
            string[] args = line.Replace("FILE", path).Replace("NOVERSION", path).Split(' ');

            Assert.Equal(1, Run(args));

            Assert.False(File.Exists(path + ".old"));
            if (before != null)
            {
                Assert.Equal(before, File.ReadAllText(path));
            }
        }

        /// <summary>
        /// A file already at the target version exits 0 and is neither rewritten nor backed up.
        /// </summary>
        [Fact]
        public void SameVersionExitsZeroAndLeavesTheFile()
        {
            string path = Scene("1.4.0.61");
            string before = File.ReadAllText(path);

            Assert.Equal(0, Run(path, "-m", "SCENE", "-t", "1.4.0.61"));

            Assert.Equal(before, File.ReadAllText(path));
            Assert.False(File.Exists(path + ".old"));
        }
    }
}
