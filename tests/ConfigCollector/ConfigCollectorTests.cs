/*
 * Tests the ConfigCollector bug-report tool. ConfigCollectorScratch gives each test a temp folder
 * and an HKCU key with a unique name, and removes both in Dispose. ConfigCollectorTests drives
 * ReportControler over real WinForms pages with a FakeUi. It writes a config XML whose $TEST_PATH$
 * symbol resolves from the scratch registry key, loads it into the configuration page, calls
 * GenerateBugReport, then inspects the zip it wrote. ConfigCollectorRuleTests checks argument
 * parsing, symbol replacement, directory-copy filtering and the ZIP64 check without any UI. The
 * fakes record messages and can cancel the run on a chosen progress step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ionic.Zip;
using Ixdalin.Vms.Frontend.ConfigCollector;
using Microsoft.Win32;
using Xunit;

namespace Tests.ConfigCollector
{
    /// <summary>
    /// A scratch folder and registry key per test, removed afterwards.
    /// </summary>
    public abstract class ConfigCollectorScratch : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique to each test instance.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "cc_tests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The GUID is appended without a separator, so each test gets its own key under
        /// HKCU\Software.
        /// </summary>
        protected readonly string regKey = @"Software\IxdalinConfigCollectorTests" + Guid.NewGuid().ToString("N");

        protected ConfigCollectorScratch()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown when the key was never created, which is
            // the case for most tests.
            Registry.CurrentUser.DeleteSubKeyTree(regKey, false);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Creates any missing parent folders, then sets the last access time daysOld days back.
        /// The 10- and 30-day files made this way are the ones the age filters in these tests drop.
        /// </summary>
        protected string Write(string relativePath, string text, int daysOld = 0)
        {
            string path = Path.Combine(dir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            File.SetLastAccessTime(path, DateTime.Now.AddDays(-daysOld));
            return path;
        }
    }

    /// <summary>
    /// The pages are WinForms controls: these tests need an X display (run under xvfb-run).
    /// </summary>
    public class ConfigCollectorTests : ConfigCollectorScratch
    {
        private readonly FakeUi ui = new FakeUi();
        private readonly DescriptionPage description = new DescriptionPage();
        private readonly AttachmentPage attachments = new AttachmentPage();
        private readonly ConfigurationPage configuration = new ConfigurationPage();
        /// <summary>
        /// Built over the same three page objects that the tests inspect afterwards.
        /// </summary>
        private readonly ReportControler controler;

        public ConfigCollectorTests()
        {
            controler = new ReportControler(ui, description, attachments, configuration);
        }


        /// <summary>
        /// Builds one &lt;Actions&gt; row. The extra text is inserted verbatim to add optional
        /// elements such as Enabled or Recurse, and no value is escaped, so callers escape XML
        /// characters themselves.
        /// </summary>
        private static string Action(string name, string type, string source, string folder, string extra = "", string category = "General")
        {
            return "<Actions><ActionName>" + name + "</ActionName><Category>" + category + "</Category><Type>" + type +
                   "</Type><SourcePath>" + source + "</SourcePath><TargetFolder>" + folder + "</TargetFolder>" + extra + "</Actions>";
        }

        /// <summary>
        /// Writes GalvaRix.XML with the given actions and one ReplaceSymbols row mapping
        /// $TEST_PATH$ to the Path value under HKCU\regKey. It reads the file through the
        /// controller and shows the result in the configuration page. With no actions, the file
        /// still holds the symbol row.
        /// </summary>
        private void LoadConfig(params string[] actions)
        {
            string file = Write("GalvaRix.XML", "<DSConfig>" + string.Join("", actions) +
                "<ReplaceSymbols><SymbolKey>$TEST_PATH$</SymbolKey><RegPath>HKCU\\" + regKey +
                "</RegPath><RegValueName>Path</RegValueName></ReplaceSymbols></DSConfig>");
            configuration.InitTreeNode(controler.ReadConfig(file));
        }

        /// <summary>
        /// Fills in title and reporter, because the bug-report text carries them (BasicInfo.txt is
        /// checked for the title). The output folder is created beforehand, and the temp folder
        /// lies inside the scratch folder so its removal can be checked.
        /// </summary>
        private string Generate()
        {
            description.BugTitle = "Stitcher stops";
            description.ReporterUserName = "Jane";
            string zip = Path.Combine(dir, "out", "report.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            controler.GenerateBugReport(Path.Combine(dir, "temp"), zip);
            return zip;
        }

        /// <summary>
        /// Lists file entries only, skipping directory entries. It is internal static so the rule
        /// tests can reuse it.
        /// </summary>
        internal static List<string> Entries(string zip)
        {
            using (ZipFile zipFile = ZipFile.Read(zip))
            {
                return zipFile.Entries.Where(e => !e.IsDirectory).Select(e => e.FileName).ToList();
            }
        }

        [Fact]
        public void ConfigurationIsReadIntoDSConfigAndShownInTheTree()
        {
            // Three actions in two categories; the second one is disabled.
            LoadConfig(Action("Logs", "FILECOPY", "/x", "L"), Action("Info", "SYSTEMINFO", "", "S", "<Enabled>false</Enabled>"),
                Action("Stitcher logs", "FILECOPY", "/y", "T", category: "Stitcher"));

            DSConfig config = configuration.GetCurrentConfiguration();
            Assert.Equal(3, config.Actions.Rows.Count);
            Assert.Equal("$TEST_PATH$", config.ReplaceSymbols.Rows[0]["SymbolKey"]);
            TreeView tree = FindControl<TreeView>(configuration);
            // Each category becomes one top-level node.
            Assert.Equal(new[] { "General", "Stitcher" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode general = tree.Nodes[0];
            // A child node's check mark mirrors its row's Enabled value; a row without an Enabled
            // element shows as enabled.
            Assert.Equal(new[] { "Logs:True", "Info:False" }, general.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + n.Checked));
            // General is unchecked because one of its children is; Stitcher is checked because its
            // only child is.
            Assert.False(general.Checked);
            Assert.True(tree.Nodes[1].Checked);

            // Unchecking a node writes back into the same DSConfig row, so the tree and the
            // configuration share one object.
            general.Nodes[0].Checked = false;
            Assert.False(((DSConfig.ActionsRow)config.Actions.Rows[0]).Enabled);
        }

        /// <summary>
        /// Lookup order: the CfgFile file if it exists, then GalvaRix.XML in the working folder,
        /// then ../AppData/Client/ConfigCollector/GalvaRix.XML, otherwise an empty name. A CfgFile
        /// value with a folder part, such as sub/my.xml, is passed over even when that file exists.
        /// </summary>
        [Theory]
        [InlineData("CfgFile=my.xml", "my.xml|GalvaRix.XML|../AppData/Client/ConfigCollector/GalvaRix.XML", "my.xml")]
        [InlineData("CfgFile=missing.xml", "my.xml|GalvaRix.XML|../AppData/Client/ConfigCollector/GalvaRix.XML", "GalvaRix.XML")]
        [InlineData("CfgFile=sub/my.xml", "sub/my.xml|GalvaRix.XML", "GalvaRix.XML")]
        [InlineData("", "../AppData/Client/ConfigCollector/GalvaRix.XML", "../AppData/Client/ConfigCollector/GalvaRix.XML")]
        [InlineData("", "my.xml", null)]
        public void ConfigurationFileIsLookedUpInOrder(string arg, string files, string expected)
        {
            string bin = Path.Combine(dir, "bin");
            Directory.CreateDirectory(bin);
            foreach (string file in files.Split('|'))
            {
                Write(Path.Combine("bin", file), "<DSConfig/>");
            }
            string current = Environment.CurrentDirectory;
            // The lookup is relative to the working directory, which is process-wide, so it is
            // restored in finally.
            Environment.CurrentDirectory = bin;
            try
            {
                using (MainForm form = new MainForm(new Arguments(arg == "" ? new string[0] : new[] { arg })))
                {
                    // Backslashes in the found name become '/' so GetFullPath resolves it on Mono
                    // under Linux; both sides compare as full paths.
                    Assert.Equal(expected == null ? "" : Path.GetFullPath(Path.Combine(bin, expected)),
                        form.ConfigFileName == "" ? "" : Path.GetFullPath(form.ConfigFileName.Replace('\\', '/')));
                }
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void GenerateWritesTheReportZip()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regKey))
            {
                // This makes $TEST_PATH$ resolve to dir/app.
                key.SetValue("Path", Path.Combine(dir, "app"));
            }
            // The log copy below should keep new.log and deep/inner.log, which needs Recurse, and
            // drop old.log as older than 7 days and readme.txt as not matching *.log.
            Write("app/Logs/new.log", "new");
            Write("app/Logs/old.log", "old", 30);
            Write("app/Logs/readme.txt", "not a log");
            Write("app/Logs/deep/inner.log", "inner");
            // Picked up through AlternateSourcePath, because the primary none/ folder does not
            // exist.
            Write("alt/fallback.log", "fallback");
            LoadConfig(
                Action("Logs", "FILECOPY", "$TEST_PATH$/Logs/*.log", "Logs", "<Recurse>true</Recurse><MaxFileAgeInDays>7</MaxFileAgeInDays>"),
                Action("Missing", "FILECOPY", "$TEST_PATH$/none/*.log", "Alt", "<Recurse>false</Recurse><AlternateSourcePath>" + dir + "/alt/*.log</AlternateSourcePath>"),
                Action("List", "LISTFILES", "$TEST_PATH$", "Files"),
                Action("Echo", "DYNAMIC", "/bin/sh -c \"echo dynamic &gt; $TARGETFILEPATH$\"", "Sys", "<TargetFile>echo.txt</TargetFile>"),
                Action("Registry", "REGEXPORT", "HKCU\\" + regKey, "Reg"));

            string zip = Generate();

            Assert.Empty(ui.Errors);
            // A successful run shows exactly one information message, and it starts with the
            // archive-created text.
            Assert.StartsWith(Resources.INFO_ZIPArchiveCreated, ui.Infos.Single());
            List<string> entries = Entries(zip);
            // Every entry sits under this folder.
            string root = "GartevoConfigCollection/";
            Assert.Equal(new[] { "Alt/fallback.log", "Logs/deep/inner.log", "Logs/new.log" },
                entries.Where(e => e.EndsWith(".log")).Select(e => e.Substring(root.Length)).OrderBy(e => e));
            Assert.Contains(root + "BasicInfo.txt", entries);
            Assert.Contains(root + "ProgressProtocol.txt", entries);
            Assert.Contains(root + "Files/FileInfo.TXT", entries);
            using (ZipFile zipFile = ZipFile.Read(zip))
            {
                // The zip comment names the host that built it.
                Assert.Contains(System.Net.Dns.GetHostName(), zipFile.Comment);
                Assert.Contains("Stitcher stops", Read(zipFile, root + "BasicInfo.txt"));
                Assert.Equal("dynamic", Read(zipFile, root + "Sys/echo.txt").Trim());
                // The export file is named HKCU_ plus the key path with backslashes turned into
                // underscores, and holds "name"="value" lines.
                string reg = Read(zipFile, root + "Reg/HKCU_" + regKey.Replace('\\', '_') + ".txt");
                Assert.Contains("\"Path\"=\"" + Path.Combine(dir, "app") + "\"", reg);
                // The file listing names old.log even though the age filter kept it out of the
                // copied logs.
                Assert.Contains("old.log", Read(zipFile, root + "Files/Logs/FileInfo.TXT"));
            }
            // The temp folder is removed after a successful run.
            Assert.False(Directory.Exists(Path.Combine(dir, "temp")));
        }

        [Fact]
        public void AttachmentsLandInTheZipUnderTheirNewNames()
        {
            string file = Write("notes.txt", "notes");
            // A file attachment is stored under its NewName, and the original name notes.txt must
            // not appear.
            attachments.Attachments.Add(new AttachmentItem { Name = "notes.txt", Path = dir, Type = "file", NewName = "renamed.txt" });
            // The image's NewName ends in .png, but the entry checked below is screen.jpg.
            attachments.Attachments.Add(new AttachmentItem { Name = "shot", Type = "image", Image = new Bitmap(8, 8), NewName = "screen.png" });
            // Called even with no actions so that the configuration page holds a configuration
            // before generating.
            LoadConfig();

            List<string> entries = Entries(Generate());

            Assert.Contains("GartevoConfigCollection/Attachments/renamed.txt", entries);
            Assert.Contains("GartevoConfigCollection/Attachments/screen.jpg", entries);
            Assert.DoesNotContain(entries, e => e.EndsWith("notes.txt"));
        }

        /// <summary>
        /// The form's generate handler shows a modal message box, which blocks the Invoke below.
        /// The WinForms timer ticks on the same UI thread inside that modal loop; it records the
        /// box's caption and string fields, then closes the box so the handler can return.
        /// </summary>
        [Theory]
        [InlineData("", "Jane")]
        [InlineData("Title", "")]
        public void EmptyTitleOrReporterIsRefused(string title, string reporter)
        {
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            // MainForm finds this file in the working folder.
            Write("GalvaRix.XML", "<DSConfig/>");
            try
            {
                using (MainForm form = new MainForm(new Arguments(new string[0])))
                {
                    // Read by reflection because the page field is private.
                    FieldInfo page = typeof(MainForm).GetField("tpDescriptionPage", BindingFlags.NonPublic | BindingFlags.Instance);
                    DescriptionPage descriptionPage = (DescriptionPage)page.GetValue(form);
                    descriptionPage.BugTitle = title;
                    descriptionPage.ReporterUserName = reporter;
                    string shown = null;
                    Timer timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        {
                            // Mono's message box draws its text itself and keeps it in a field.
                            shown = open.Text + "|" + string.Join("|", open.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(open)));
                            open.Close();
                        }
                    };
                    timer.Start();
                    // Invoked by reflection because the handler is private; passing the form as
                    // sender stands in for the button click.
                    typeof(MainForm).GetMethod("BtnGenerateZipClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { form, EventArgs.Empty });
                    timer.Stop();

                    // The recorded text starts with the error caption; the missing field decides
                    // which message follows.
                    Assert.StartsWith(Resources.MSG_ERR_TITLE + "|", shown);
                    Assert.Contains(title == "" ? Resources.MSG_ERR_BugTitle_Missing : Resources.MSG_ERR_BugSubmitter_Missing, shown);
                    // A refused run must leave no zip anywhere under the scratch folder.
                    Assert.Empty(Directory.GetFiles(dir, "*.zip", SearchOption.AllDirectories));
                }
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void CancelStopsTheRunAndSaysSo()
        {
            // FakeProgress sets Cancel when it is sent the step text of the Slow action, formatted
            // the same way the run reports it.
            ui.Progress.CancelOn = string.Format(Resources.INFO_ExecuteGenericAction, "Slow");
            LoadConfig(Action("Slow", "DYNAMIC", "/bin/sleep 20", "Sys", "<TargetFile>x.txt</TargetFile>"));
            DateTime start = DateTime.Now;

            string zip = Generate();

            // The command sleeps 20 seconds, so finishing within 10 shows the run stops it rather
            // than waiting for it to end.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(10));
            Assert.False(File.Exists(zip));
            Assert.False(Directory.Exists(Path.Combine(dir, "temp")));
            Assert.Contains(Resources.MSG_ReportCancelled, configuration.GetAllInfo());
            // A cancelled run writes the cancel note to the configuration page's info and shows no
            // information message.
            Assert.Empty(ui.Infos);
        }

        /// <summary>
        /// Extracts the entry into memory and decodes it as UTF-8.
        /// </summary>
        private static string Read(ZipFile zipFile, string entry)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                zipFile[entry].Extract(ms);
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Depth-first, yielding each control before its children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in AllControls(c))
                {
                    yield return inner;
                }
            }
        }

        private static T FindControl<T>(Control parent) where T : Control
        {
            // First throws when no control of that type exists.
            return AllControls(parent).OfType<T>().First();
        }

    }

    /// <summary>
    /// The rules the report rests on; no display needed.
    /// </summary>
    public class ConfigCollectorRuleTests : ConfigCollectorScratch
    {

        /// <summary>
        /// Name lookup ignores case, surrounding quotes are stripped from values, a bare name maps
        /// to an empty string, and an absent name gives null.
        /// </summary>
        [Theory]
        [InlineData(new[] { "CfgFile=a.xml" }, "cfgfile", "a.xml")]
        [InlineData(new[] { "Other=1", "CfgFile=\"b c.xml\"" }, "CfgFile", "b c.xml")]
        [InlineData(new[] { "Flag" }, "Flag", "")]
        [InlineData(new[] { "Flag" }, "CfgFile", null)]
        public void ArgumentsAreNameValuePairs(string[] args, string name, string expected)
        {
            Assert.Equal(expected, new Arguments(args)[name]);
        }

        /// <summary>
        /// Symbol keys match case-sensitively, and unknown symbols stay unchanged. When the
        /// registry key is missing the symbol stays too, and %NAME% is expanded from the
        /// environment.
        /// </summary>
        [Theory]
        [InlineData("$TEST_PATH$/bin", true, "/opt/app/bin")]
        [InlineData("$test_path$/bin", true, "$test_path$/bin")]
        [InlineData("$OTHER$/bin", true, "$OTHER$/bin")]
        [InlineData("$TEST_PATH$/bin", false, "$TEST_PATH$/bin")]
        [InlineData("%CC_TEST_VAR%/x", false, "value/x")]
        public void SymbolsAreReplacedFromTheRegistryAndEnvironment(string text, bool keyExists, string expected)
        {
            if (keyExists)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regKey))
                {
                    key.SetValue("Path", "/opt/app");
                }
            }
            // Set process-wide before the replacement runs.
            Environment.SetEnvironmentVariable("CC_TEST_VAR", "value");
            DSConfig config = new DSConfig();
            config.ReadXml(new StringReader("<DSConfig><ReplaceSymbols><SymbolKey>$TEST_PATH$</SymbolKey><RegPath>HKCU\\" + regKey +
                "</RegPath><RegValueName>Path</RegValueName></ReplaceSymbols></DSConfig>"));

            Assert.Equal(expected, Helper.ReplaceSymbols(text, config));
        }

        /// <summary>
        /// maxAge 0 applies no age limit, so old.log (10 days) is kept. 7 drops it. Subfolders are
        /// copied only with recurse, and an empty pattern matches every file, including c.txt.
        /// </summary>
        [Theory]
        [InlineData("*.log", false, 0, "a.log|old.log")]
        [InlineData("*.log", true, 0, "a.log|old.log|sub/b.log")]
        [InlineData("*.log", true, 7, "a.log|sub/b.log")]
        [InlineData("", false, 7, "a.log|c.txt")]
        public void CopyDirectoryFiltersByWildcardAgeAndRecursion(string pattern, bool recurse, long maxAge, string expected)
        {
            Write("src/a.log", "a");
            Write("src/old.log", "old", 10);
            Write("src/c.txt", "c");
            Write("src/sub/b.log", "b");
            string zip = Path.Combine(dir, "f.zip");
            using (ZipArchive archive = new ZipArchive())
            {
                // Called before use, as in the ZIP64 test below.
                archive.InitErrorHandling();
                new Helper(new FakeUi(), new FakeConfiguration(), new FakeProgress()).CopyDirectory(Path.Combine(dir, "src"), archive, "T", pattern, recurse, maxAge);
                archive.Save(null, zip, "");
            }

            // Each entry starts with "T/", which Substring(2) removes before comparing.
            Assert.Equal(expected.Split('|'), ConfigCollectorTests.Entries(zip).Select(e => e.Substring(2)).OrderBy(e => e));
        }

        /// <summary>
        /// SafeRequiresZip64 returns false both before the archive is saved and after a small save,
        /// without throwing. Save returns an empty string here.
        /// </summary>
        [Fact]
        public void Zip64CheckIsFalseForSmallOrUnsavedArchivesWithoutThrowing()
        {
            using (ZipArchive archive = new ZipArchive())
            {
                archive.InitErrorHandling();
                archive.AddFile(Write("a.txt", "a"), "x");
                Assert.False(archive.SafeRequiresZip64());
                Assert.Equal("", archive.Save(null, Path.Combine(dir, "s.zip"), "c"));
                Assert.False(archive.SafeRequiresZip64());
            }
        }
    }

    /// <summary>
    /// Records errors and information messages and answers every question Yes. Invoke runs the
    /// delegate at once on the caller's thread, and BeginInvoke and EndInvoke throw, so the runs in
    /// these tests only work through Invoke.
    /// </summary>
    internal class FakeUi : IUiServices
    {
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Infos = new List<string>();
        /// <summary>
        /// The single progress object returned for every CreateDisplayProgressUi call, so a test
        /// can set CancelOn before generating.
        /// </summary>
        public readonly FakeProgress Progress = new FakeProgress();

        public void ShowError(string message) => Errors.Add(message);
        public void ShowInformation(string title, string message) => Infos.Add(message);
        public UserAcknowledgmentResults ShowQuestion(string title, string message, UserAcknowledgmentOptions options) => UserAcknowledgmentResults.Yes;
        public IDisplayProgressUi CreateDisplayProgressUi() => Progress;
        public object Invoke(Delegate method) => method.DynamicInvoke();
        public object Invoke(Delegate method, object[] args) => method.DynamicInvoke(args);
        public IAsyncResult BeginInvoke(Delegate method) => throw new NotSupportedException();
        public IAsyncResult BeginInvoke(Delegate method, object[] args) => throw new NotSupportedException();
        public object EndInvoke(IAsyncResult asyncResult) => throw new NotSupportedException();
    }

    internal class FakeProgress : IDisplayProgressUi
    {
        public string CancelOn;

        public bool Cancel { get; private set; }
        public bool Visible { get; set; }
        public void StartProgressBar() { }
        public void StartAutoProgressBar(string captionString, string infoString, int timerInterval) { }
        public void FinishProgressBar() { }

        public void UpdateProgressDisplay(UpdateProgressArgs progressData)
        {
            // The |= keeps Cancel true once the matching step has been seen, whatever steps
            // follow.
            Cancel |= CancelOn != null && progressData.StepString == CancelOn;
        }
    }

    internal class FakeConfiguration : IReportConfiguration
    {
        private readonly List<string> infos = new List<string>();

        /// <summary>
        /// Formats only when arguments are given, so braces in a plain message are never parsed as
        /// placeholders.
        /// </summary>
        public void AddInfo(string info, params object[] args) => infos.Add(args.Length == 0 ? info : string.Format(info, args));
        public string GetAllInfo() => string.Join(Environment.NewLine, infos);
        public DSConfig GetCurrentConfiguration() => new DSConfig();
        public bool IsDataBaseActionSelected() => false;
    }
}
