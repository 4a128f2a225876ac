/*
 * Builds a diagnostic ZIP archive. GenerateBugReport fills a temporary folder with a basic info
 * file, attachments and the output of the configured actions, packs that folder into the archive,
 * saves it and then removes the folder. DoSaveActions dispatches each configured action row to a
 * helper: one runs a generic command or msinfo32, others export registry keys or event logs, list
 * files, or copy files straight into the archive. Every step logs through the shared configuration
 * UI and checks the progress UI for cancellation via IsCancelled, whose answer stays set until the
 * next report starts. A cancel seen between steps is raised as CancelException and unwinds to
 * GenerateBugReport, which deletes the temporary folder. The process-running actions share one
 * Process field and an exit flag set by the Exited handler, so they must run one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Holds the UI collaborators plus mutable state that GenerateBugReport and each
    /// process-running action reset, so calls on one instance must not overlap.
    /// </summary>
    public class ReportControler
    {
        /// <summary>
        /// GenerateBugReport has exactly this signature, so it can be bound to this delegate.
        /// </summary>
        public delegate void DoBugReport(string pathTempDirectory,
            string pathAndNameZipFile);

        /// <summary>
        /// The one process currently awaited by ExecuteDynamicAction or SaveSystemInformation;
        /// MyProcessExited compares the event sender against it.
        /// </summary>
        private Process _myProcess;
        /// <summary>
        /// Sticky cancel flag: once IsCancelled reads a cancel from the progress UI it stays true,
        /// and only the start of GenerateBugReport clears it.
        /// </summary>
        private bool _reportCancelled;
        /// <summary>
        /// Set by MyProcessExited and polled by the wait loops; cleared before each process start.
        /// </summary>
        private bool _eventHandled;
        /// <summary>
        /// Becomes true only after an archive was created; until then CanExit asks the user before
        /// allowing exit.
        /// </summary>
        private bool _canExit;
        /// <summary>
        /// Milliseconds counted by the wait loops in sleep-sized steps rather than measured, and
        /// logged with the process info.
        /// </summary>
        private int _elapsedTime;

        private readonly IUiServices _uiService;
        private readonly IReportDescription _uiBugDescr;
        private readonly IReportAttachments _uiBugAttachments;
        private readonly IReportConfiguration _uiBugConfiguration;

        /// <summary>
        /// Windows shell change notification, used only by RefreshFolderWhenDesktop.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// Stores the collaborators as given, with no null checks.
        /// </summary>
        public ReportControler(IUiServices uiServices, IReportDescription uiDescription, IReportAttachments uiAttachments,
            IReportConfiguration uiConfiguration)
        {
            _uiService = uiServices;
            _uiBugDescr = uiDescription;
            _uiBugAttachments = uiAttachments;
            _uiBugConfiguration = uiConfiguration;
        }

        /// <summary>
        /// Returns true at once after a successful report; otherwise it asks a yes/no question and
        /// allows exit only on Yes. With no UI service it cannot ask and returns the flag, which is
        /// false on that path.
        /// </summary>
        public bool CanExit()
        {
            if (!_canExit && _uiService != null)
            {
                UserAcknowledgmentResults result = _uiService.ShowQuestion(Resources.MSG_BOX_TITLE, Resources.MSG_App_Exit,
                    UserAcknowledgmentOptions.YesNo);
                if (result == UserAcknowledgmentResults.Yes)
                {
                    return true;
                }
                return false;
            }
            return _canExit;
        }

        /// <summary>
        /// Logs the name first, even when it is empty. An empty or null name yields an empty
        /// DSConfig; otherwise the XML is loaded and AcceptChanges marks every loaded row as
        /// unchanged.
        /// </summary>
        public DSConfig ReadConfig(string configFileName)
        {
            _uiBugConfiguration.AddInfo(string.Format(Resources.INFO_ReadingConfigurationFile, configFileName));
            DSConfig dsConfig = new DSConfig();
            if (!string.IsNullOrEmpty(configFileName))
            {
                dsConfig.ReadXml(configFileName);
                dsConfig.AcceptChanges();
            }

            return dsConfig;
        }

        /// <summary>
        /// Best effort: any exception is swallowed, and a null or empty path or a null progress UI
        /// makes it a no-op. The progress UI is only checked, never used.
        /// </summary>
        public void WriteProgressToFile(string filePathName, IDisplayProgressUi uiProgress)
        {
            try
            {
                if (string.IsNullOrEmpty(filePathName) || uiProgress == null)
                    return;

                // Logged before the log is read, so this line itself ends up in the written file.
                _uiBugConfiguration.AddInfo(Resources.INFO_WritingProgressList);
                string allInfos = _uiBugConfiguration.GetAllInfo();
                // An empty log writes nothing, so no empty file is created.
                if (!string.IsNullOrEmpty(allInfos))
                    File.WriteAllText(filePathName, allInfos);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the whole report. Each phase boundary goes through
        /// CheckIfCanceledAndUpdateProgress, so a cancel ends the run with CancelException at the
        /// next boundary. The outcomes are: a cancel deletes the temp folder and returns quietly;
        /// an AbortException deletes the folder, reports and stops progress; any other exception is
        /// reported and falls through to the closing message without deleting the folder; success
        /// shows a summary dialog that also flags failed actions and Zip64 size.
        /// </summary>
        public void GenerateBugReport(string pathTempDirectory, string pathAndNameZipFile)
        {
            // When a database action is selected the user is asked first; answering No logs the
            // cancel and returns before any progress UI is created.
            if (_uiBugConfiguration.IsDataBaseActionSelected())
            {
                var result = _uiService.ShowQuestion(Resources.MSG_BOX_TITLE, Resources.MSG_StopBugReport, UserAcknowledgmentOptions.YesNo);
                if (result == UserAcknowledgmentResults.No)
                {
                    _uiBugConfiguration.AddInfo(Resources.MSG_ReportCancelled);
                    return;
                }
            }

            // Declared outside the try because they drive the closing dialog after it; a later
            // exception keeps whatever values were already set.
            var archiveCreated = false;
            var allSucceeded = true;
            var requireZip64 = false;

            // Created before the try so the catch blocks and the final StopProgress can use it.
            var uiProgress = _uiService.CreateDisplayProgressUi();
            try
            {
                // Clears the sticky cancel flag and the exit permission left by any earlier run on
                // this instance.
                _canExit = _reportCancelled = false;
                _elapsedTime = 0;

                // Checked before anything is written into the temporary folder.
                Helper.CheckDiskSpace(pathTempDirectory);

                StartProgress(uiProgress, Resources.INFO_CreatingReport, Resources.INFO_Starting, 2000);

                // Each phase boundary checks for a cancel first, then shows the step and logs it.
                CheckIfCanceledAndUpdateProgress(uiProgress, Resources.INFO_CleaningTargetFolder, Resources.INFO_StartCreatingReport);
                var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
                helper.ClearAndCreateDirectory(pathTempDirectory);

                // The extra argument goes to AddInfo as a format parameter for the logged text.
                CheckIfCanceledAndUpdateProgress(uiProgress, Resources.INFO_CollectingBaseInfo, Resources.INFO_CollectingBaseInfo, " ...");
                var dsConfig = _uiBugConfiguration.GetCurrentConfiguration();
                // Written into the temp folder, which AddDirectory packs later.
                SaveBasicBugInformation(_uiBugDescr, pathTempDirectory, "BasicInfo.txt", dsConfig);

                var errorMessage = string.Empty;
                // Attachments and file-copy actions are handed the archive itself, while
                // everything written into the temp folder is added by AddDirectory near the end.
                using (var archive = new ZipArchive())
                {
                    archive.InitErrorHandling();
                    CheckIfCanceledAndUpdateProgress(uiProgress, Resources.INFO_SaveAttachments, Resources.INFO_SaveAttachments);
                    SaveAttachments(pathTempDirectory, archive, uiProgress);

                    CheckIfCanceledAndUpdateProgress(uiProgress, Resources.INFO_SaveAddInfo, Resources.INFO_SaveAddInfo);

                    // False if any enabled action failed; the run still goes on to packing.
                    allSucceeded = DoSaveActions(pathTempDirectory, archive, uiProgress);

                    CheckIfCanceledAndUpdateProgress(uiProgress, Resources.INFO_CreatingZIPArchive, Resources.INFO_CreatingZIPArchive);
                    // Written before AddDirectory so the log up to this point is included in the
                    // archive; later log lines are not.
                    WriteProgressToFile(Path.Combine(pathTempDirectory, "ProgressProtocol.txt"), uiProgress);

                    // Packs the temp folder under a fixed root folder name, the same root that
                    // file-copy actions use in DoSaveActions.
                    archiveCreated = archive.AddDirectory(uiProgress, pathTempDirectory, @"GartevoConfigCollection");

                    if (!archiveCreated)
                    {
                        errorMessage = string.Format(Resources.MSG_ERR_CREATE_ZIP, pathAndNameZipFile);
                    }
                    else
                    {
                        // The archive comment carries the local host name from DNS.
                        var saveErrors = archive.Save(uiProgress, pathAndNameZipFile,
                            string.Format("This zip archive was created by Ixdalin VMS Config Collector application on machine '{0}'",
                                Dns.GetHostName()));
                        // Save problems come back as text rather than as an exception; they mark
                        // the run as partly failed and are logged.
                        if (!string.IsNullOrEmpty(saveErrors))
                        {
                            allSucceeded = false;
                            _uiBugConfiguration.AddInfo(saveErrors);
                        }

                        // Queried after saving; true adds a size notice to the closing dialog.
                        requireZip64 = archive.SafeRequiresZip64();
                        RefreshFolderWhenDesktop(pathAndNameZipFile);
                    }

                    // A cancel during packing is only noticed here, after the archive was saved.
                    if (IsCancelled(_uiBugConfiguration, uiProgress))
                        throw new CancelException();
                }

                // remove temp directory
                helper.DeleteDirectory(pathTempDirectory, true, 0);

                // Logs where the archive went and allows exit from now on.
                if (archiveCreated)
                {
                    _uiBugConfiguration.AddInfo(Resources.INFO_ZIPArchiveCreated + Environment.NewLine +
                                                    string.Format(Resources.INFO_FilePath, Path.GetDirectoryName(pathAndNameZipFile)) + Environment.NewLine +
                                                    string.Format(Resources.INFO_FileName, Path.GetFileName(pathAndNameZipFile)));
                    _canExit = true;
                    archiveCreated = true;
                }
                else
                {
                    HandleExceptionInfo(errorMessage);
                }
            }
            catch (CancelException)
            {
                // IsCancelled already finished the progress bar when it saw the cancel, so this
                // path only removes the temp folder.
                var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
                helper.DeleteDirectory(pathTempDirectory, true, 0);
                return;
            }
            catch (AbortException abortException)
            {
                // Unlike a cancel, an abort is shown to the user; progress is stopped here and the
                // closing message is skipped.
                var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
                helper.DeleteDirectory(pathTempDirectory, true, 0);
                HandleExceptionInfo(abortException);
                StopProgress(uiProgress);
                return;
            }
            catch (Exception ex)
            {
                // Other failures are only reported. Execution then falls through: progress stops,
                // the end is logged and, if an archive was created before the failure, the summary
                // still appears.
                HandleExceptionInfo(ex);
            }

            StopProgress(uiProgress);

            _uiBugConfiguration.AddInfo(Resources.MSG_INFO_EndCreatingZip);

            if (archiveCreated)
            {
                var infoMsg = Resources.INFO_ZIPArchiveCreated + Environment.NewLine +
                              string.Format(Resources.INFO_FilePath,
                                  Path.GetDirectoryName(pathAndNameZipFile)) + Environment.NewLine +
                              string.Format(Resources.INFO_FileName, Path.GetFileName(pathAndNameZipFile));

                // For example, a failed registry export with a good archive still gives the
                // success dialog, plus the hint to look for errors in the log.
                if (!allSucceeded)
                    infoMsg += Environment.NewLine + Environment.NewLine + Resources.INFO_LookForErrors;

                if (requireZip64)
                    infoMsg += Environment.NewLine + Environment.NewLine + Resources.INFO_ZIPArchiveHuge;

                _uiService.ShowInformation(Resources.MSG_INFO_TITLE, infoMsg);
            }
        }

        /// <summary>
        /// Compares case-insensitively by upper-casing both strings, so a target path written in
        /// another case than the desktop folder still matches. Only then is the shell notified,
        /// with event id 0x8000000, no flags and null item pointers. Any exception, including one
        /// from a null path, is swallowed.
        /// </summary>
        private static void RefreshFolderWhenDesktop(string pathAndNameTargetFile)
        {
            try
            {
                if (pathAndNameTargetFile.ToUpper().StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory).ToUpper()))
                {
                    SHChangeNotify(0x8000000, 0x0, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Throws CancelException before touching the UI, so callers stop here without any check of
        /// their own; otherwise it shows sMessage as the step and logs info formatted with
        /// parameter.
        /// </summary>
        private void CheckIfCanceledAndUpdateProgress(IDisplayProgressUi uiProgress, string sMessage, string info, params object[] parameter)
        {
            if (IsCancelled(_uiBugConfiguration, uiProgress))
                throw new CancelException();

            UpdateProgress(uiProgress, string.Empty, sMessage);
            _uiBugConfiguration.AddInfo(info, parameter);
        }

        /// <summary>
        /// Logs the error and also shows it; the shown text puts the message on its own line in
        /// quotes.
        /// </summary>
        private void HandleExceptionInfo(string exceptionMessage)
        {
            _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, exceptionMessage);
            _uiService.ShowError(string.Format(Resources.MSG_ERR_CREATE_ZIP, Environment.NewLine + " '" + exceptionMessage + "'"));
        }

        /// <summary>
        /// Permission failures get a prefix so the user sees they are a rights problem; other
        /// exceptions pass their message unchanged.
        /// </summary>
        private void HandleExceptionInfo(Exception ex)
        {
            var message = ex.Message;
            if (ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
            {
                message = Resources.MSG_ERR_Permissions + ex.Message;
            }

            HandleExceptionInfo(message);
        }

        /// <summary>
        /// Polls the progress UI's Cancel flag only while no cancel has been seen. The first time
        /// the flag is set, the cancel is logged and the progress bar finished, once per run; later
        /// calls return true without touching the UI. Each caller decides whether to throw
        /// CancelException, return, or leave a wait loop.
        /// </summary>
        private bool IsCancelled(IReportConfiguration uiBugConfiguration, IDisplayProgressUi uiProgress)
        {
            if (_reportCancelled)
                return true;

            _reportCancelled = uiProgress.Cancel;

            if (_reportCancelled)
            {
                uiBugConfiguration.AddInfo(Resources.MSG_ReportCancelled);
                StopProgress(uiProgress);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a fixed sequence of lines by appending, opening and closing the file once per
        /// line, so any existing content stays in front. Each component line reads Yes or No from
        /// Helper.IsReportCategoryAvailable against the given configuration.
        /// </summary>
        private static void SaveBasicBugInformation(IReportDescription uiBugDescr, string pathTempDirectory, string infoFile, DSConfig dsConfig)
        {
            string targetFile = Path.Combine(pathTempDirectory, infoFile);
            WriteToInfoFile(targetFile, "Title", uiBugDescr.BugTitle);
            WriteToInfoFile(targetFile, @"User", uiBugDescr.ReporterUserName);
            WriteToInfoFile(targetFile, "Customer", uiBugDescr.ClientName);
            WriteToInfoFile(targetFile, "Error date", uiBugDescr.BugDate);
            WriteToInfoFile(targetFile, "Error time", uiBugDescr.BugTime);
            WriteToInfoFile(targetFile, "------------------", "------------------");
            WriteToInfoFile(targetFile, "Description", "");
            WriteToInfoFile(targetFile, "", uiBugDescr.BugDescription);
            WriteToInfoFile(targetFile, "------------------", "------------------");
            // The installation type line depends only on
            // PowerViewer.IsInstallationTypePowerViewer.
            WriteToInfoFile(targetFile, "Installation type", (PowerViewer.IsInstallationTypePowerViewer() ? "Ixdalin VMS Viewer" : "Standard GARTEVO"));
            WriteToInfoFile(targetFile, "Following  Ixdalin VMS components exists:", "");
            WriteToInfoFile(targetFile, "   GartevoCentralServer.exe", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoCentralServer, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   GartevoNvr.exe", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoServerNvr, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   rms.exe(VRM)", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoServerVrm, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   vsg_worker.exe(VSG)", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoServerVsg, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   OperatorClient.exe", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoClientNvr, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   VrmOperatorClient.exe", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoClientVrm, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   Ixdalin VMS event log", (Helper.IsReportCategoryAvailable(ReportCategory.GartevoEventLog, dsConfig)) ? "Yes" : "No");
            WriteToInfoFile(targetFile, "   Stitcher", (Helper.IsReportCategoryAvailable(ReportCategory.Stitcher, dsConfig)) ? "Yes" : "No");
        }

        /// <summary>
        /// Runs one configured external command and waits for it for about 20 seconds at most.
        /// Empty strings are rejected with ArgumentNullException, just like null.
        /// </summary>
        private bool ExecuteDynamicAction(string sourcePath, string targetPath, string targetFileName, IDisplayProgressUi uiProgress)
        {
            if (string.IsNullOrEmpty(sourcePath)) throw new ArgumentNullException("sourcePath");
            if (string.IsNullOrEmpty(targetPath)) throw new ArgumentNullException("targetPath");
            if (string.IsNullOrEmpty(targetFileName)) throw new ArgumentNullException("targetFileName");
            if (uiProgress == null) throw new ArgumentNullException("uiProgress");

            string targetFilePatName = Path.Combine(targetPath, targetFileName);
            // Example: sourcePath 'tool.exe /out $TARGETFILEPATH$' with targetPath 'C:\T\Logs' and
            // targetFileName 'x.txt' becomes 'tool.exe /out C:\T\Logs\x.txt'. The token is matched
            // case-sensitively.
            if (sourcePath.IndexOf("$TARGETFILEPATH$", StringComparison.Ordinal) >= 0)
            {
                sourcePath = sourcePath.Replace("$TARGETFILEPATH$", targetFilePatName);
            }

            var isExited = true;
            // The process object and the flags live in fields so the Exited handler can signal
            // this thread. Only one external process can be awaited at a time, and each call
            // releases the previous process and resets them.
            _myProcess?.Dispose();
            _myProcess = new Process();
            _elapsedTime = 0;
            _eventHandled = false;

            var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
            // The target folder exists before the command starts, so the command can write its
            // output there.
            helper.CreateDirectory(targetPath);

            // Everything before the first space is the executable and the rest are the arguments;
            // in the example FileName is 'tool.exe' and Arguments is '/out C:\T\Logs\x.txt'. A
            // space at index 0 does not split, so the whole string becomes the file name.
            var indexExe = sourcePath.IndexOf(" ", StringComparison.Ordinal);
            if (indexExe > 0)
            {
                _myProcess.StartInfo.FileName = sourcePath.Substring(0, indexExe);
                _myProcess.StartInfo.Arguments = sourcePath.Substring(indexExe + 1);
            }
            else
            {
                _myProcess.StartInfo.FileName = sourcePath;
                _myProcess.StartInfo.Arguments = string.Empty;
            }

            _myProcess.StartInfo.CreateNoWindow = true;
            _myProcess.EnableRaisingEvents = true;
            // Exited fires only with EnableRaisingEvents set; the handler sets _eventHandled,
            // which the loop below polls.
            _myProcess.Exited += MyProcessExited;

            // Start the process.
            _myProcess.Start();

            // Checked once before waiting, so a cancel raised meanwhile skips the loop.
            IsCancelled(_uiBugConfiguration, uiProgress);

            // Each round adds 500 before sleeping, so the loop sleeps at most 40 times. The 41st
            // round reaches 20500, exceeds 20000 and breaks, leaving the process running and 20500
            // as the logged elapsed value.
            while (!_eventHandled && !_reportCancelled)
            {
                _elapsedTime += 500;
                if (_elapsedTime > 20000)
                    break;

                Thread.Sleep(500);
                IsCancelled(_uiBugConfiguration, uiProgress);
            }

            // On cancel the process is killed if still running; a failure to kill, for example
            // because it exited in between, is ignored, and the action counts as failed.
            if (_reportCancelled)
            {
                try
                {
                    if (!_myProcess.HasExited)
                    {
                        _myProcess.Kill();
                    }
                }
                catch
                {
                }
                return false;
            }

            // A process still running after the timeout is logged with the current time and exit
            // code 0, and the method returns false for it.
            if (_uiBugConfiguration != null)
            {
                var hasProcessExited = _myProcess.HasExited;
                var strExitedTime = !hasProcessExited ? DateTime.Now.ToString("HH-mm-ss") : _myProcess.ExitTime.ToString("HH-mm-ss");
                var strExitCode = !hasProcessExited ? 0.ToString() : _myProcess.ExitCode.ToString();
                isExited = hasProcessExited;

                _uiBugConfiguration.AddInfo(Resources.INFO_ProcessInfo, _myProcess.StartInfo.FileName, strExitedTime, strExitCode,
                    _elapsedTime);
            }

            return isExited;
        }

        /// <summary>
        /// Falls back to the alternate key only when the export of the primary key returns false.
        /// </summary>
        private bool SaveRegistryInformation(string targetDirectory, string sRegistryKey, string sAlternateRegistryKey,
            IDisplayProgressUi uiProgress)
        {
            if (SaveRegistryInformation(targetDirectory, sRegistryKey, uiProgress))
                return true;
            return SaveRegistryInformation(targetDirectory, sAlternateRegistryKey, uiProgress);
        }

        /// <summary>
        /// Can throw CancelException through the cancel check, which ends the whole report. The
        /// file name is derived from the key: 'HKEY_LOCAL_MACHINE\SOFTWARE\My App' becomes
        /// 'HKEY_LOCAL_MACHINE_SOFTWARE_My_App.txt' in targetDirectory.
        /// </summary>
        private bool SaveRegistryInformation(string targetDirectory, string sRegistryKey, IDisplayProgressUi uiProgress)
        {
            var info = string.Format(Resources.INFO_ExportingRegistry, sRegistryKey);
            CheckIfCanceledAndUpdateProgress(uiProgress, info, info);
            string targetFile = sRegistryKey + ".txt";
            targetFile = targetFile.Replace('\\', '_');
            targetFile = targetFile.Replace(' ', '_');
            targetFile = Path.Combine(targetDirectory, targetFile);

            var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
            helper.CreateDirectory(targetDirectory);

            return Helper.SerializeRegistryKey(targetFile, sRegistryKey);
        }

        /// <summary>
        /// Uses the same wait pattern as ExecuteDynamicAction, but for msinfo32 and in steps of
        /// 1500 up to 600000. That allows at most 400 sleeps before the loop gives up and logs the
        /// process as still running.
        /// </summary>
        private bool SaveSystemInformation(DSConfig.ActionsRow row, string targetDirectory, IDisplayProgressUi uiProgress)
        {
            var isExited = true;
            _myProcess?.Dispose();
            _myProcess = new Process();
            _elapsedTime = 0;
            _eventHandled = false;
            if (targetDirectory == null) throw new ArgumentNullException("targetDirectory");
            UpdateProgress(uiProgress, string.Empty, Resources.INFO_CollectingSystemInfo);

            var targetFile = "SystemInfo.txt";
            // A DBNull or empty target file keeps the default name SystemInfo.txt.
            if (!DBNull.Value.Equals(row.TargetFile) &&
                row.TargetFile != string.Empty)
            {
                targetFile = row.TargetFile;
            }

            var targetFilePatName = Path.Combine(targetDirectory, targetFile);

            var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
            helper.CreateDirectory(targetDirectory);

            // The report path is quoted so a target folder containing spaces stays one argument.
            var commandLine = "/report \"" + targetFilePatName + "\"";
            _myProcess.StartInfo.Arguments = commandLine;
            _myProcess.StartInfo.FileName = "msinfo32.exe";
            _myProcess.StartInfo.CreateNoWindow = true;

            _myProcess.EnableRaisingEvents = true;
            _myProcess.Exited += MyProcessExited;
            _myProcess.Start();

            IsCancelled(_uiBugConfiguration, uiProgress);

            while (!_eventHandled && !_reportCancelled)
            {
                _elapsedTime += 1500;
                if (_elapsedTime > 600000)
                    break;

                Thread.Sleep(1500);
                IsCancelled(_uiBugConfiguration, uiProgress);
            }

            if (_reportCancelled)
            {
                try
                {
                    if (!_myProcess.HasExited)
                    {
                        _myProcess.Kill();
                    }
                }
                catch
                {
                }
                return false;
            }

            if (_uiBugConfiguration != null)
            {
                var hasProcessExited = _myProcess.HasExited;
                var strExitedTime = !hasProcessExited ? DateTime.Now.ToString("HH-mm-ss") : _myProcess.ExitTime.ToString("HH-mm-ss");
                var strExitCode = !hasProcessExited ? 0.ToString() : _myProcess.ExitCode.ToString();
                isExited = hasProcessExited;

                _uiBugConfiguration.AddInfo(Resources.INFO_ProcessInfo, _myProcess.StartInfo.FileName, strExitedTime, strExitCode,
                    _elapsedTime);
            }

            return isExited;
        }

        /// <summary>
        /// Can run on a different thread from the waiting loop, and only sets a flag.
        /// </summary>
        private void MyProcessExited(object sender, EventArgs e)
        {
            // Only the awaited process counts; one left running after a timeout may exit later.
            if (sender == _myProcess)
                _eventHandled = true;
        }

        /// <summary>
        /// The progress helpers do nothing for a null UI.
        /// </summary>
        private static void StartProgress(IDisplayProgressUi uiProgress, string sTitle, string sMessage, int iIntervall)
        {
            if (uiProgress != null)
            {
                uiProgress.StartAutoProgressBar(sTitle, sMessage, iIntervall);
            }
        }

        private static void StopProgress(IDisplayProgressUi uiProgress)
        {
            if (uiProgress != null)
            {
                uiProgress.FinishProgressBar();
            }
        }

        private static void UpdateProgress(IDisplayProgressUi uiProgress, string sTitle, string sMessage)
        {
            if (uiProgress != null)
            {
                var args = new UpdateProgressArgs(sMessage, sTitle, -1, -1);
                uiProgress.UpdateProgressDisplay(args);
            }
        }

        /// <summary>
        /// Walks the action rows of the current configuration in order. Results are combined with
        /// the non-short-circuit &amp;, so a failed action never skips later ones: true &amp; false
        /// &amp; true leaves false. Disabled rows and rows whose category is unavailable are
        /// skipped without changing the result. A cancel seen at the top of a row returns what was
        /// gathered so far, while a CancelException from inside a row is not caught here and ends
        /// the report.
        /// </summary>
        private bool DoSaveActions(string pathTempDirectory, ZipArchive archive, IDisplayProgressUi uiProgress)
        {
            var result = true;
            var dsConfig = _uiBugConfiguration.GetCurrentConfiguration();
            foreach (var row in dsConfig.Actions)
            {
                try
                {
                    if (!row.Enabled) continue;
                    if (!Helper.IsReportCategoryAvailable(row.Category, dsConfig)) continue;
                    if (IsCancelled(_uiBugConfiguration, uiProgress))
                        return result;
                    // Most types use this path as is; only DYNAMIC replaces symbols in its target
                    // folder.
                    var targetPath = Path.Combine(pathTempDirectory, row.TargetFolder);
                    // The type is matched case-insensitively by upper-casing.
                    switch (row.Type.ToUpper())
                    {
                        case "SYSTEMEVENTLOG":
                            // Both the Application and the System log are exported; either failure
                            // makes the result false.
                            result = result & ExportSysEventLog(targetPath, "Application", "SMARTALL", uiProgress);
                            result = result & ExportSysEventLog(targetPath, "System", "SMARTALL", uiProgress);
                            break;
                        case "DYNAMIC":
                            var sInfo = string.Format(Resources.INFO_ExecuteGenericAction, row.ActionName);
                            CheckIfCanceledAndUpdateProgress(uiProgress, sInfo, sInfo);
                            var sourceFile = Helper.ReplaceSymbols(row.SourcePath, _uiBugConfiguration.GetCurrentConfiguration());
                            var targetDirectory = Helper.ReplaceSymbols(Path.Combine(pathTempDirectory, row.TargetFolder),
                                _uiBugConfiguration.GetCurrentConfiguration());
                            var targetFileName = Helper.ReplaceSymbols(row.TargetFile, _uiBugConfiguration.GetCurrentConfiguration());
                            result = result & ExecuteDynamicAction(sourceFile, targetDirectory, targetFileName, uiProgress);
                            break;
                        case "FILECOPY":
                            // File copies go straight into the archive under the same root folder
                            // that AddDirectory uses, not into the temp folder.
                            result = result & ActionCopyFiles(row, archive, "GartevoConfigCollection", uiProgress);
                            break;
                        case "SYSTEMINFO":
                            result = result & SaveSystemInformation(row, targetPath, uiProgress);
                            break;
                        case "REGEXPORT":
                            var registryPath = Helper.ReplaceSymbols(row.SourcePath, _uiBugConfiguration.GetCurrentConfiguration());
                            var alternateRegeistryPath = Helper.ReplaceSymbols(Helper.GetAlternatePath(row), _uiBugConfiguration.GetCurrentConfiguration());
                            result = result & SaveRegistryInformation(targetPath, registryPath, alternateRegeistryPath, uiProgress);
                            break;
                        case "LISTFILES":
                            result = result & ActionListFiles(row, targetPath, uiProgress);
                            break;
                        // An unknown type shows an error but leaves the result unchanged.
                        default:
                            if (_uiService != null)
                                _uiService.ShowError(string.Format(Resources.MSG_ERR_ActionNotSupported, row.Type));
                            break;
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access denied: after logging, the user is asked. No marks the run as failed
                    // and moves on to the next row. Yes rethrows, so GenerateBugReport's general
                    // catch reports the error with the permission prefix and the remaining actions
                    // are skipped.
                    var message = Resources.MSG_QUESTION_AdministrativeRights + ex.Message;
                    _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, message);

                    var res = _uiService.ShowQuestion(Resources.MSG_ERR_AccessDenied, Resources.MSG_QUESTION_AdministrativeRights,
                        UserAcknowledgmentOptions.YesNo);
                    if (res == UserAcknowledgmentResults.No)
                    {
                        result = false;
                        continue;
                    }
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Errors here are only logged and give false. A cancel does not propagate: its
        /// CancelException is caught here like any other exception.
        /// </summary>
        private bool ExportSysEventLog(string targetDirectory, string eventCategory, string eventType,
            IDisplayProgressUi uiProgress)
        {
            var result = false;
            try
            {
                var status = string.Format(Resources.INFO_Copy_SystemEventLog, eventCategory);
                CheckIfCanceledAndUpdateProgress(uiProgress, status, status);
                result = SystemEventLogHelper.ExportSysEventLog(targetDirectory, eventCategory, eventType);
            }
            catch (Exception ex)
            {
                _uiBugConfiguration.AddInfo(string.Format(Resources.MSG_ERR_ExportingEventlog, eventCategory, ex.Message));
            }

            return result;
        }

        /// <summary>
        /// Copies the files a row names into the archive and, when none were copied, retries with
        /// the row's alternate source path. A failed first attempt makes the result false even if
        /// the alternate then succeeds, and the alternate's file count is not used. An
        /// access-denied error adds a hint to repeat the run with more rights.
        /// </summary>
        private bool ActionCopyFiles(DSConfig.ActionsRow row, ZipArchive archive, string targetDirectory, IDisplayProgressUi uiProgress)
        {
            var result = true;
            var sourcePath = Helper.ReplaceSymbols(row.SourcePath, _uiBugConfiguration.GetCurrentConfiguration());
            var targetFolder = string.IsNullOrEmpty(targetDirectory) ? row.TargetFolder : Path.Combine(targetDirectory, row.TargetFolder);
            var recurse = row.Recurse;
            // Stays 0 when the column is null; the value is passed on to Helper.CopyDirectory.
            long maxFileAgeInDays = 0;
            if (!row.IsNull("MaxFileAgeInDays"))
            {
                maxFileAgeInDays = row.MaxFileAgeInDays;
            }

            long fileCount = 0;
            try
            {
                fileCount = ActionCopyFiles(sourcePath, archive, targetFolder, recurse, maxFileAgeInDays, uiProgress);
            }
            catch (UnauthorizedAccessException ex)
            {
                result = false;
                _uiBugConfiguration.AddInfo(Resources.MSG_INFO_LineDelimiter);
                _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, ex.Message);
                _uiBugConfiguration.AddInfo(Resources.MSG_INFO_LineDelimiter);
                _uiBugConfiguration.AddInfo(Resources.MSG_INFO_RepeatWithMorePrivilegues1);
                _uiBugConfiguration.AddInfo(Resources.MSG_INFO_RepeatWithMorePrivilegues2);
            }
            catch (Exception ex)
            {
                result = false;
                _uiBugConfiguration.AddInfo(Resources.MSG_INFO_LineDelimiter);
                _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, ex.Message);
            }

            // fileCount is still 0 after a caught exception, so a failed first attempt also
            // triggers the alternate.
            if ((fileCount == 0) && !row.IsNull("AlternateSourcePath"))
            {
                sourcePath = Helper.ReplaceSymbols(row.AlternateSourcePath, _uiBugConfiguration.GetCurrentConfiguration());
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    try
                    {
                        ActionCopyFiles(sourcePath, archive, targetFolder, recurse, maxFileAgeInDays, uiProgress);
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, ex.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decides between a folder and a folder plus file pattern. An existing directory is copied
        /// whole with an empty filter; otherwise the last path part becomes the filter, so
        /// 'C:\Logs\*.log' gives folder 'C:\Logs' and filter '*.log'. A path that makes
        /// DirectoryInfo throw also falls back to this split. Returns the count from
        /// Helper.CopyDirectory.
        /// </summary>
        private long ActionCopyFiles(string sourcePath, ZipArchive archive, string targetFolder, bool recurse, long maxFileAgeInDays, IDisplayProgressUi uiProgress)
        {
            var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
            // Symbols are replaced again here, although both callers already replaced them once.
            var replaceSource = Helper.ReplaceSymbols(sourcePath, _uiBugConfiguration.GetCurrentConfiguration());
            UpdateProgress(uiProgress, string.Empty, Resources.INFO_CopyFiles);

            var sPath = string.Empty;
            var filter = string.Empty;
            try
            {
                var directoryInfo = new DirectoryInfo(replaceSource);
                if (directoryInfo.Exists)
                {
                    sPath = directoryInfo.FullName;
                }
            }
            catch (Exception)
            {
                sPath = string.Empty;
            }

            if (string.IsNullOrEmpty(sPath))
            {
                sPath = Path.GetDirectoryName(replaceSource);
                filter = Path.GetFileName(replaceSource);
            }

            return helper.CopyDirectory(sPath,
                archive,
                targetFolder,
                filter,
                recurse,
                maxFileAgeInDays);
        }

        /// <summary>
        /// Writes a file listing with Helper.DumpFileInfo into targetDirectory, named FileInfo.TXT
        /// by default and recursive unless the Recurse column says otherwise. The alternate source
        /// is tried only when the first dump returns false and the helper was not cancelled, and
        /// its outcome is not checked. Only an exception makes the result false.
        /// </summary>
        private bool ActionListFiles(DSConfig.ActionsRow row, string targetDirectory, IDisplayProgressUi uiProgress)
        {
            var result = true;
            if (targetDirectory == null) throw new ArgumentNullException("targetDirectory");
            try
            {
                var sourcePath = Helper.ReplaceSymbols(row.SourcePath, _uiBugConfiguration.GetCurrentConfiguration());
                var targetFile = "FileInfo.TXT";
                if (!DBNull.Value.Equals(row.TargetFile) &&
                    row.TargetFile != string.Empty)
                {
                    targetFile = row.TargetFile;
                }

                var recurse = true;
                if (!row.IsNull("Recurse"))
                {
                    recurse = row.Recurse;
                }

                var helper = new Helper(_uiService, _uiBugConfiguration, uiProgress);
                if (!helper.DumpFileInfo(sourcePath, targetDirectory, targetFile, recurse) && !helper.ActionCancelled)
                {
                    if (!row.IsNull("AlternateSourcePath"))
                    {
                        sourcePath = Helper.ReplaceSymbols(row.AlternateSourcePath, _uiBugConfiguration.GetCurrentConfiguration());
                        if (!string.IsNullOrEmpty(sourcePath))
                            helper.DumpFileInfo(sourcePath, targetDirectory, targetFile, recurse);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                _uiBugConfiguration.AddInfo(Resources.MSG_ERR_CREATE_ZIP, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Attachments go to an Attachments subfolder of the temp folder; the archive,
        /// configuration UI and progress UI are handed over as well.
        /// </summary>
        private void SaveAttachments(string pathTempDirectory, ZipArchive archive, IDisplayProgressUi uiProgress)
        {
            _uiBugAttachments.CopyAttachments(Path.Combine(pathTempDirectory, "Attachments"), archive, _uiBugConfiguration, uiProgress);
        }

        /// <summary>
        /// Formats one line from a key and a value. A key with a value gets a colon and is padded
        /// to 30 characters, so 'Title' with value 'Crash' becomes 'Title:' plus 24 spaces plus
        /// 'Crash'. A key with an empty value is padded without a colon, as for the 'Description'
        /// heading, and an empty key writes the value alone. Keys longer than 30 characters are not
        /// cut.
        /// </summary>
        private static void WriteToInfoFile(string targetFile, string key, string strValue)
        {
            // AppendText creates the file if it does not exist yet.
            StreamWriter sw = File.AppendText(targetFile);
            if (key != string.Empty)
            {
                if (strValue != string.Empty)
                {
                    key += ":";
                }

                key = key.PadRight(30, ' ');
            }
            sw.WriteLine(key + strValue);
            sw.Close();
        }
    }
}
