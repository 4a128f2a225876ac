using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using NLog;
using Solrovio.Model;

namespace Solrovio.Data
{
    /// <summary>
    /// Tracks unsaved changes to the scene and starts the stitcher, a host program outside this suite whose
    /// path is the StitcherPath app setting (relative paths start at the application folder): with --preview on
    /// the preview scene folder, or with no argument as configurator, which reads its config file from its fixed
    /// place (SceneInfo.GetStitcherConfigFile, written by UpdateStitcherParams).
    /// </summary>
    public class FileManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static FileManager m_instance = new FileManager();

        public static FileManager Instance
        {
            get { return m_instance; }
        }

        public bool IsDirty { get; set; }

        public bool ForceClose { get; set; }

        public Process ActivePreview { get; private set; }

        public void OpenPreview()
        {
            ClosePrevious();
            ActivePreview = StartStitcher("--preview \"" + SceneInfo.GetPreviewPath() + "\"");
        }

        /// <summary>
        /// The configurator keeps running after the wizard closes; only a running preview is closed first.
        /// </summary>
        public void OpenConfigurator()
        {
            ClosePrevious();
            StartStitcher("");
        }

        public void ClosePrevious()
        {
            if (ActivePreview != null && !ActivePreview.HasExited)
            {
                logger.Info("Closing the preview");
                ActivePreview.Kill();
                ActivePreview.WaitForExit();
            }
        }

        private Process StartStitcher(string arguments)
        {
            string path = ConfigurationManager.AppSettings["StitcherPath"];
            try
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                logger.Info("Starting stitcher {0} {1}", path, arguments);

                ProcessStartInfo startInfo = new ProcessStartInfo(path, arguments);
                startInfo.UseShellExecute = false;
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
                return Process.Start(startInfo);
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not start the stitcher ({0})", path);
            }
            return null;
        }
    }
}
