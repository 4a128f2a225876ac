/*
 * Gathers diagnostic material for a report: it adds directory trees into a ZipArchive, copies and
 * deletes files, writes fixed-width file-information tables, exports registry keys as text, and
 * checks that installed components exist by resolving path symbols from the environment, the
 * registry rows in a DSConfig, and a PowerViewer install path. The instance methods share three
 * collaborators from the constructor: reportConfiguration collects info and error lines,
 * displayProgressUi shows progress and supplies the cancel request, and servicesUi shows directory
 * errors. Cancellation is sticky: once IsCancelled sees a cancel request, ActionCancelled stays
 * true, and every later loop on the same instance stops at its next check. Most per-file failures
 * are logged and skipped, while AbortException is always rethrown so a whole run can stop.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    internal class Helper
    {
        /// <summary>
        /// Both delimiters are 170 characters wide and frame the header of each directory block
        /// written by WriteHeaderForDirectory.
        /// </summary>
        private static readonly string DelimiterHeaderTop = new string('#', 170);
        private static readonly string DelimiterHeaderBottom = new string('-', 170);
        /// <summary>
        /// Target for info and error lines from the copy, delete and dump methods; it stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private readonly IReportConfiguration reportConfiguration;
        private readonly IDisplayProgressUi displayProgressUi = null;
        /// <summary>
        /// When null, directory errors fall back to a MessageBox.
        /// </summary>
        private readonly IUiServices servicesUi = null;
        /// <summary>
        /// Only IsCancelled sets this, and only to the value of the UI's Cancel flag while it is
        /// still false, so it never goes back from true to false for this instance.
        /// </summary>
        public bool ActionCancelled { get; private set; }
        /// <summary>
        /// Eight tab-separated columns shared by the header row and each file row: for example
        /// {0,-22} left-aligns a date in 22 characters and {3,10} right-aligns the size in 10, so
        /// header and data line up.
        /// </summary>
        private readonly string fileTableFormatString = "{0,-22} \t{1,-22} \t{2,-22} \t{3,10}  \t{4,-20} \t{5,-20} \t{6,-11} \t{7}";

        /// <summary>
        /// Leaves all three collaborators null; CreateDirectoryEx relies on this for a helper whose
        /// errors go to a MessageBox.
        /// </summary>
        public Helper()
        {
        }

        public Helper(IUiServices servicesUi, IReportConfiguration reportConfiguration, IDisplayProgressUi displayProgressUi)
        {
            this.reportConfiguration = reportConfiguration;
            this.displayProgressUi = displayProgressUi;
            this.servicesUi = servicesUi;
        }

        /// <summary>
        /// Empties a directory by deleting the whole tree and then recreating it; any failure,
        /// including one partway through the delete, is shown to the user rather than thrown, and
        /// the directory is then not recreated.
        /// </summary>
        public void ClearAndCreateDirectory(string directoryPath)
        {
            try
            {
                // Recursion with age 0 removes every file and every directory, including
                // directoryPath itself.
                DeleteDirectory(directoryPath, true, 0);
                Directory.CreateDirectory(directoryPath);
            }
            catch (Exception e)
            {
                if (servicesUi != null)
                {
                    servicesUi.ShowError(string.Format(Resources.MSG_ERR_DeletingDirectory, directoryPath, e.Message));
                }
                else
                {
                    // Fallback used when no UI service was supplied, for example on a helper built
                    // with the parameterless constructor.
                    MessageBox.Show(
                        string.Format(Resources.MSG_ERR_DeletingDirectory, directoryPath, e.Message),
                        Resources.MSG_ERR_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Creates the directory only if it is missing; an existing directory is left untouched,
        /// and failures are shown to the user instead of thrown, so callers carry on either way.
        /// </summary>
        public void CreateDirectory(string targetDirectory)
        {
            try
            {
                DirectoryInfo target = new DirectoryInfo(targetDirectory);
                if (!target.Exists)
                {
                    target.Create();
                }
            }
            catch (Exception e)
            {
                if (servicesUi != null)
                {
                    servicesUi.ShowError(string.Format(Resources.MSG_ERR_CreatingDirectory, targetDirectory, e.Message));
                }
                else
                {
                    MessageBox.Show(
                        string.Format(Resources.MSG_ERR_CreatingDirectory, targetDirectory, e.Message),
                        Resources.MSG_ERR_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Adds the files of sourceDirectory under the archive folder targetDirectory and returns
        /// how many files were added, subdirectories included when bRecurse is set. A null archive
        /// or an empty source or target returns 0 without logging; a missing source is logged and
        /// also returns 0. A cancel request returns the partial count gathered so far.
        /// </summary>
        public long CopyDirectory(string sourceDirectory, ZipArchive archive, string targetDirectory, string searchPattern, bool bRecurse, long lMaxAgeInDays)
        {
            if (string.IsNullOrEmpty(sourceDirectory) || null == archive || string.IsNullOrEmpty(targetDirectory))
            {
                return 0;
            }
            long filesCopied = 0;
            DirectoryInfo source = new DirectoryInfo(sourceDirectory);

            if (string.IsNullOrEmpty(searchPattern))
            {
                // An empty pattern means every file.
                searchPattern = "*.*";
            }

            if (!source.Exists)
            {
                // A missing source is recorded as info and not treated as an exception, so
                // recursion through a parent keeps going.
                reportConfiguration.AddInfo(Resources.MSG_ERR_CopyDirectory_Failed, sourceDirectory);
                return 0;
            }

            string stepString = String.Format(Resources.INFO_CopyDirectory, source.Name);
            UpdateProgress(displayProgressUi, string.Empty, stepString);

            reportConfiguration.AddInfo(Resources.INFO_CopyDirectory, sourceDirectory);

            // Only the top level is matched here; deeper levels are reached through the recursion
            // below, using the same pattern.
            FileInfo[] files = source.GetFiles(searchPattern);
            for (int counter = 0; counter < files.Length; ++counter)
            {
                // Cancel is checked before each file, so a stop returns the files added so far.
                if (IsCancelled(displayProgressUi))
                {
                    return filesCopied;
                }

                try
                {
                    // The age is measured from the last access time.
                    // Example: with a limit of 7, a file last accessed 8 whole days ago is
                    // skipped, and one accessed 7 days ago is added.
                    if (lMaxAgeInDays > 0)
                    {
                        DateTime lastAccessTime = File.GetLastAccessTime(files[counter].FullName);
                        // Days is truncated to whole days: a file last accessed 7 days and 23
                        // hours ago gives 7, which is not above a limit of 7, so it is added.
                        long span = DateTime.Now.Subtract(lastAccessTime).Days;
                        if (span > lMaxAgeInDays)
                        {
                            continue;
                        }
                    }

                    // The count goes up only after AddFile returns without throwing, so failed
                    // files are left out of the total.
                    archive.AddFile(files[counter].FullName, targetDirectory);
                    ++filesCopied;
                }
                catch (AbortException)
                {
                    // An abort must end the whole run, so it is not turned into a per-file log
                    // line like other errors.
                    throw;
                }
                catch (Exception e)
                {
                    reportConfiguration.AddInfo(string.Format(Resources.MSG_ERR_CopyFile_Failed, files[counter].Name, e.Message));
                }
            }

            // Copy subdirectories of source directory and their content.
            if (bRecurse)
            {
                // Every subdirectory is still tried when one fails; the last error is rethrown
                // only after the loop so the caller still learns of it. An abort stops at once.
                Exception lastException = null;

                DirectoryInfo[] subdirs = source.GetDirectories();
                foreach (DirectoryInfo subdir in subdirs)
                {
                    // Builds the archive path by joining with a backslash, for example "logs" and
                    // "old" give "logs\old", so the tree layout is kept inside the archive.
                    string targetPath = string.IsNullOrEmpty(targetDirectory)
                        ? subdir.Name
                        : (targetDirectory + "\\" + subdir.Name);

                    try
                    {
                        // The child gets the same pattern, recursion flag and age limit, and its
                        // count is added to this level's total.
                        filesCopied += CopyDirectory(subdir.FullName, archive, targetPath, searchPattern, bRecurse, lMaxAgeInDays);
                    }
                    catch (AbortException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        // The logged path is the parent directory's, not the failing
                        // subdirectory's.
                        reportConfiguration.AddInfo(string.Format(Resources.MSG_ERR_CopyDirectory_Failed_With_ErrorText, source.FullName, e.Message));
                        lastException = e;
                    }

                    // Checked after each subdirectory, so a cancel seen inside the recursion also
                    // stops the remaining siblings here.
                    if (IsCancelled(displayProgressUi))
                    {
                        return filesCopied;
                    }
                }

                if (lastException != null)
                {
                    // Only the last failure is rethrown; earlier ones are known only from the
                    // report lines written above.
                    throw lastException;
                }
            }

            return filesCopied;
        }

        /// <summary>
        /// True when the string contains '*' or '?', for example "C:\Logs\*.log"; a null argument
        /// throws instead of returning false.
        /// </summary>
        public static bool FileNameHasWildcards(string filePathName)
        {
            if (filePathName == null)
            {
                throw new ArgumentNullException("filePathName");
            }
            return filePathName.IndexOfAny(new char[] { '*', '?' }) != -1;
        }

        /// <summary>
        ///     If target directory does not exist it will be created.
        /// </summary>
        public void CopyFile(string filePathName, string targetDirectory)
        {
            // Built before the try so its Name is available for the error line; an exception while
            // constructing it is not caught by this method.
            FileInfo source = new FileInfo(filePathName);
            try
            {
                // CreateDirectory only shows its errors, so the check and Create below give a
                // second attempt whose failure reaches the catch and is written to the report.
                CreateDirectory(targetDirectory);
                DirectoryInfo target = new DirectoryInfo(targetDirectory);
                if (!target.Exists)
                {
                    target.Create();
                }

                // Missing files and zero-length files are skipped without any report line.
                if (source.Exists && source.Length > 0)
                {
                    string stepString = String.Format(Resources.INFO_CopyFile, source.Name);
                    UpdateProgress(displayProgressUi, string.Empty, stepString);
                    // File.Copy without overwrite throws when a file of that name already exists
                    // in the target; that error is logged like any other.
                    File.Copy(filePathName, Path.Combine(targetDirectory, source.Name));
                }
            }
            catch (Exception e)
            {
                reportConfiguration.AddInfo(string.Format(Resources.MSG_ERR_CopyFile_Failed, source.Name, e.Message));
            }
        }

        /// <param name="lMaxAgeInDays">
        ///     0 or less --> all files are deleted
        ///     n --> files not accessed within the last n days are skipped
        /// </param>
        public void DeleteDirectory(string sourceDirectory, bool bRecurse, long lMaxAgeInDays)
        {
            // Works depth-first: subdirectories are handled before this directory's own files, so
            // the Directory.Delete at the end can find the directory already empty.
            DirectoryInfo source = new DirectoryInfo(sourceDirectory);
            if (!source.Exists)
            {
                return;
            }

            if (bRecurse)
            {
                DirectoryInfo[] subdirs = source.GetDirectories();
                for (int i = 0; i < subdirs.Length; ++i)
                {
                    // Recursion always passes true, so once recursing, the whole subtree is
                    // visited.
                    DeleteDirectory(subdirs[i].FullName, true, lMaxAgeInDays);
                }
            }

            FileInfo[] filesToDelete = source.GetFiles();
            for (int counter = 0; counter < filesToDelete.Length; ++counter)
            {
                // With a positive limit, files whose last access is more than that many days ago
                // are kept, and the directory holding them stays.
                if (lMaxAgeInDays > 0)
                {
                    // Same whole-day age rule as CopyDirectory: with a limit of 3, a file last
                    // accessed 4 days ago is kept and one accessed 3 days ago is deleted.
                    DateTime lastAccessTime = File.GetLastAccessTime(filesToDelete[counter].FullName);
                    long span = DateTime.Now.Subtract(lastAccessTime).Days;
                    if (span > lMaxAgeInDays)
                    {
                        continue;
                    }
                }

                FileAttributes attributes = File.GetAttributes(filesToDelete[counter].FullName);
                // File.Delete refuses read-only files, so that flag is cleared first and the rest
                // kept; for example ReadOnly|Archive becomes Archive.
                File.SetAttributes(filesToDelete[counter].FullName, attributes & ~FileAttributes.ReadOnly);

                // Not wrapped in a try: the first failure leaves this method and skips the
                // remaining files and the final directory delete.
                File.Delete(filesToDelete[counter].FullName);
            }

            // With no age limit the directory is always removed, and Directory.Delete throws if
            // anything is left, for example subdirectories when bRecurse is false. With a positive
            // limit it is removed only when nothing is left in it.
            if (lMaxAgeInDays <= 0 || source.GetFileSystemInfos().Length == 0)
            {
                Directory.Delete(sourceDirectory);
            }
        }

        /// <summary>
        /// Writes the legend for the ten-letter attribute column; the letters are in the same order
        /// as the string built in DumpFileInfo. A write failure is sent to the progress UI and
        /// gives false.
        /// </summary>
        public bool WriteFileHeader(StreamWriter sw)
        {
            try
            {
                sw.WriteLine("File attributes: 'RHSACEOITs'");
                sw.WriteLine("   R = ReadOnly        H = Hidden          S = System          A = Archive         C = Compressed");
                sw.WriteLine("   E = Encrypted       O = Offline         I = ContentIndexed  T = Temporary       s = SparseFile");
            }
            catch (Exception e)
            {
                UpdateProgress(displayProgressUi, string.Empty, String.Format(Resources.MSG_ERR_FileInfo_Failed, e.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one directory block header: the legend, the top delimiter, a line with the file
        /// count and path, the column titles in the shared format and the bottom delimiter. The
        /// result of WriteFileHeader is not checked; only exceptions here lead to false.
        /// </summary>
        public bool WriteHeaderForDirectory(StreamWriter sw, string sFilePathName, int fileCount)
        {
            try
            {
                this.WriteFileHeader(sw);
                sw.WriteLine("");
                sw.WriteLine(DelimiterHeaderTop);
                sw.WriteLine("{0} files of directory '{1}'", fileCount, sFilePathName);
                sw.WriteLine("");

                sw.WriteLine(string.Format(fileTableFormatString, "Created at", "Last write", "Last access", "Size", "File version", "Product version", "Attributes", "Name"));
                sw.WriteLine(DelimiterHeaderBottom);
            }
            catch (Exception e)
            {
                UpdateProgress(displayProgressUi, string.Empty, String.Format(Resources.MSG_ERR_FileInfo_Failed, e.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one table row for a file; "---" replaces an empty file or product version. A
        /// failure goes to the progress UI as a message and returns false, so one unreadable file
        /// costs only its own row.
        /// </summary>
        public bool DumpFileInfo(StreamWriter sw, FileInfo fileInfo)
        {
            try
            {
                // Reading version info throws when the file is gone or unreadable, which lands in
                // the catch and skips the row.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileInfo.FullName);

                string sFileVersion = !String.IsNullOrEmpty(info.FileVersion) ? info.FileVersion : "---";
                string sProdVersion = !String.IsNullOrEmpty(info.ProductVersion) ? info.ProductVersion : "---";
                // Each of the ten attributes gives its letter or a dot; for example a read-only,
                // archived, indexed file gives "R..A...I..".
                string sAttrib = ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0 ? "R" : ".") +
                                ((fileInfo.Attributes & FileAttributes.Hidden) > 0 ? "H" : ".") +
                                ((fileInfo.Attributes & FileAttributes.System) > 0 ? "S" : ".") +
                                ((fileInfo.Attributes & FileAttributes.Archive) > 0 ? "A" : ".") +
                                ((fileInfo.Attributes & FileAttributes.Compressed) > 0 ? "C" : ".") +
                                ((fileInfo.Attributes & FileAttributes.Encrypted) > 0 ? "E" : ".") +
                                ((fileInfo.Attributes & FileAttributes.Offline) > 0 ? "O" : ".") +
                                ((fileInfo.Attributes & FileAttributes.NotContentIndexed) == 0 ? "I" : ".") + //Inverse meaning!
                                ((fileInfo.Attributes & FileAttributes.Temporary) > 0 ? "T" : ".") +
                                ((fileInfo.Attributes & FileAttributes.SparseFile) > 0 ? "s" : ".");

                // Values are formatted with the column widths of fileTableFormatString, so dates
                // are padded to 22 characters and the size is right-aligned in 10.
                sw.WriteLine(string.Format(
                    fileTableFormatString,
                    fileInfo.CreationTime, fileInfo.LastWriteTime, fileInfo.LastAccessTime, fileInfo.Length, sFileVersion, sProdVersion, sAttrib, fileInfo.Name));
            }
            catch (Exception e)
            {
                UpdateProgress(displayProgressUi, string.Empty, String.Format(Resources.MSG_ERR_FileInfo_Failed, e.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends a file table for sourcePath to targetPath\fileName and, when recursiveDump is
        /// set, does the same for every subdirectory, each writing its own file of that name under
        /// the matching target subdirectory. It returns false for a missing source or a cancel.
        /// Exceptions from subdirectories are logged, and the last one is rethrown after the
        /// siblings are done.
        /// </summary>
        public bool DumpFileInfo(string sourcePath, string targetPath, string fileName, bool recursiveDump)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(sourcePath);
            if (!directoryInfo.Exists)
            {
                return false;
            }

            UpdateProgress(displayProgressUi, string.Empty, string.Format(Resources.INFO_FileInfo, sourcePath));
            reportConfiguration.AddInfo(Resources.INFO_FileInfo, sourcePath);

            // Uses the static wrapper, so a failure to create the target is shown in a MessageBox
            // rather than through servicesUi; File.AppendText below then throws if the directory
            // is still missing.
            CreateDirectoryEx(targetPath);

            // Appends, so running the dump twice into the same target adds a second block instead
            // of replacing the first.
            using (StreamWriter file = File.AppendText(Path.Combine(targetPath, fileName)))
            {
                FileInfo[] aFileInfo = directoryInfo.GetFiles();
                // The header is written even for an empty directory and gives the full count, even
                // if a cancel later cuts the rows short.
                this.WriteHeaderForDirectory(file, directoryInfo.FullName, aFileInfo.Length);

                if (aFileInfo.Length > 0)
                {
                    foreach (FileInfo info in aFileInfo)
                    {
                        if (IsCancelled(displayProgressUi))
                        {
                            // Break rather than return so the using block closes the writer before
                            // the cancel check below.
                            break;
                        }

                        this.DumpFileInfo(file, info);
                    }
                }
            }

            // Checked after the writer is closed, so a cancel stops here before any subdirectory
            // is started.
            if (IsCancelled(displayProgressUi))
            {
                return false;
            }

            // Dump subdirectories of source directory and their content.
            if (recursiveDump)
            {
                Exception lastException = null;

                DirectoryInfo[] subdirs = directoryInfo.GetDirectories();
                foreach (DirectoryInfo subdir in subdirs)
                {
                    // Child paths are built from the given paths rather than FullName, so the
                    // target tree mirrors the source tree name for name.
                    string sourceSubDir = Path.Combine(sourcePath, subdir.Name);
                    string targetSubDir = Path.Combine(targetPath, subdir.Name);

                    try
                    {
                        // A false from a child, which means a cancel or a missing source, returns
                        // at once: the remaining siblings are skipped and any exception caught so
                        // far is not rethrown.
                        if (!DumpFileInfo(sourceSubDir, targetSubDir, fileName, true))
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        reportConfiguration.AddInfo(string.Format(Resources.MSG_ERR_FileInfo_Failed, e.Message));
                        lastException = e;
                    }
                }

                if (lastException != null)
                {
                    throw lastException;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a category name to its enum value without regard to case, for example "NVR" becomes
        /// "nvr" and gives GartevoServerNvr, and "Event Log" gives GartevoEventLog. The table is
        /// rebuilt on every call. No name maps to GartevoServerVsg, so that value is reachable only
        /// through the enum overload of IsReportCategoryAvailable.
        /// </summary>
        public static ReportCategory GetReportCategory(string sCategoryName)
        {
            ReportCategory rc = ReportCategory.Unknown;
            Hashtable hashtable = new Hashtable();

            // General
            hashtable["bvmsgeneral"]            = ReportCategory.GartevoGeneral;
            hashtable["general"]                = ReportCategory.GartevoGeneral;

            // Eventlog
            hashtable["bvmseventlog"]           = ReportCategory.GartevoEventLog;
            hashtable["event log"]              = ReportCategory.GartevoEventLog;
            hashtable["eventlog"]               = ReportCategory.GartevoEventLog;
            
            // Central Server
            hashtable["bvmscentralserver"]      = ReportCategory.GartevoCentralServer;
            hashtable["centralserver"]          = ReportCategory.GartevoCentralServer;
            hashtable["gartevo cs"]                = ReportCategory.GartevoCentralServer;
            hashtable["cs"]                     = ReportCategory.GartevoCentralServer;

            // NVR
            hashtable["bvmsnvrserver"]          = ReportCategory.GartevoServerNvr;
            hashtable["nvrserver"]              = ReportCategory.GartevoServerNvr;
            hashtable["bvmsnvr"]                = ReportCategory.GartevoServerNvr;
            hashtable["nvr"]                    = ReportCategory.GartevoServerNvr;

            // VRM
            hashtable["bvmsvrmserver"]          = ReportCategory.GartevoServerVrm;
            hashtable["vrmserver"]              = ReportCategory.GartevoServerVrm;
            hashtable["bvmsvrm"]                = ReportCategory.GartevoServerVrm;
            hashtable["vrm"]                    = ReportCategory.GartevoServerVrm;

            // Client NVR
            hashtable["bvmsnvrclient"]          = ReportCategory.GartevoClientNvr;
            hashtable["nvrclient"]              = ReportCategory.GartevoClientNvr;

            // Client VRM
            hashtable["bvmsvrmclient"]          = ReportCategory.GartevoClientVrm;
            hashtable["vrmclient"]              = ReportCategory.GartevoClientVrm;

            // Stitcher
            hashtable["stitcher"]               = ReportCategory.Stitcher;

            try
            {
                 // An unknown name makes the Hashtable return null, and unboxing null to the enum
                 // throws NullReferenceException; a null sCategoryName throws the same from
                 // ToLower. Both are caught below and leave rc as Unknown.
                 rc = (ReportCategory) hashtable[sCategoryName.ToLower()];
            }
            catch (NullReferenceException)
            {
            }

            return rc;
        }

        public static bool IsReportCategoryAvailable(string reportCategoryName, DSConfig dsConfig)
        {
            // Names that map to Unknown fall through the switch of the other overload and give
            // false.
            return IsReportCategoryAvailable(GetReportCategory(reportCategoryName), dsConfig);
        }

        /// <summary>
        /// Decides whether a category can be collected on this machine: General always can, event
        /// log needs its connection-string symbol to resolve, and each other known category needs
        /// its executable under the resolved install path. Unknown and any other value give false.
        /// </summary>
        public static bool IsReportCategoryAvailable(ReportCategory reportCategory, DSConfig dsConfig)
        {
            switch(reportCategory)
            {
                case ReportCategory.GartevoGeneral:
                    return true;

                case ReportCategory.GartevoEventLog:
                {
                    return IsGartevoEventLogInstalled(dsConfig);
                }

                case ReportCategory.GartevoCentralServer:
                {
                    // If the install-path symbol is not resolved, the placeholder stays in the
                    // combined path and the existence check runs against that literal text.
                    return FileExistIn("$GARTEVO_INSTALLATION_PATH$", dsConfig, @"bin\GartevoCentralServer.exe");
                }

                case ReportCategory.GartevoServerNvr:
                {
                    return FileExistIn("$GARTEVO_INSTALLATION_PATH$", dsConfig, @"bin\GartevoNvr.exe");
                }

                case ReportCategory.GartevoServerVrm:
                {
                    return FileExistIn("$VRM_INSTALLATION_PATH$", dsConfig, @"bin\rms.exe");
                }

                case ReportCategory.GartevoClientNvr:
                {
                    return FileExistIn("$GARTEVO_INSTALLATION_PATH$", dsConfig, @"bin\OperatorClient.exe");
                }

                case ReportCategory.GartevoClientVrm:
                {
                    return FileExistIn("$GARTEVO_INSTALLATION_PATH$", dsConfig, @"VrmClient\bin\VrmOperatorClient.exe");
                }

                case ReportCategory.GartevoServerVsg:
                {
                    return FileExistIn("$VSG_INSTALLATION_PATH$", dsConfig, @"bin\vsg_worker.exe");
                }

                case ReportCategory.Stitcher:
                {
                    // This is the one check that resolves the "_6432" symbol and whose executable
                    // sits directly in the install folder rather than under bin.
                    return FileExistIn("$STITCHER_INSTALLATION_PATH_6432$", dsConfig, "Ixdalin Video Stitcher.exe");
                }
            }

            return false;
        }

        /// <summary>
        /// A null row or a null AlternateSourcePath column both give an empty string, so callers
        /// can test with string.IsNullOrEmpty.
        /// </summary>
        public static string GetAlternatePath(DSConfig.ActionsRow row)
        {
            string alternatePath = string.Empty;
            if (null != row && !row.IsNull("AlternateSourcePath"))
            {
                alternatePath = row.AlternateSourcePath;
            }
            return alternatePath;
        }

        /// <summary>
        /// Resolves %NAME% parts. Standard environment variables are expanded first; the string is
        /// then split on '%', and any part that equals one of the folder names below, ignoring
        /// case, is replaced by that special folder path. For example "%MYDOCUMENTS%\Logs" usually
        /// has no matching variable, splits into "", "MYDOCUMENTS" and "\Logs", and becomes the
        /// documents path followed by "\Logs".
        /// </summary>
        private static string ReplaceEnvironmentSymbols(string strStringWithSymbol)
        {
            // Expanding first means names such as %TEMP% are handled by the environment, and only
            // percent pairs with no matching variable reach the split below.
            strStringWithSymbol = Environment.ExpandEnvironmentVariables(strStringWithSymbol);
            // Every '%' is removed by the split and never put back, so a leftover single '%'
            // disappears from the result. Because matching is per part, a string with no '%' that
            // equals a name, such as "System", is replaced as well.
            string[] aStr = strStringWithSymbol.Split(new char[] { '%' });
            strStringWithSymbol = "";
            foreach (string s in aStr)
            {
                string part = s;
                switch (s.ToUpper())
                {
                    case "APPLICATIONDATA":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        }
                        break;
                    case "COMMONAPPLICATIONDATA":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        }
                        break;
                    case "COMMONPROGRAMFILES":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        }
                        break;
                    case "LOCALAPPLICATIONDATA":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        }
                        break;
                    case "MYDOCUMENTS":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }
                        break;
                    case "PROGRAMFILES":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        }
                        break;
                    case "SYSTEM":
                        {
                            part = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
                strStringWithSymbol += part;
            }

            return strStringWithSymbol;
        }

        /// <summary>
        /// Replaces each configured symbol found in the string, ignoring case, with a value read
        /// from the registry path and value name of its ReplaceSymbols row. Rows are applied in
        /// table order, so a value that itself contains a later row's symbol is also replaced. A
        /// missing key or an empty value leaves that symbol in the string.
        /// </summary>
        private static string ReplaceOwnSymbols(string strStringWithSymbol, DSConfig dsConfig)
        {
            foreach (DSConfig.ReplaceSymbolsRow row in dsConfig.ReplaceSymbols)
            {
                string symbolKey = row.SymbolKey;
                string regPath = row.RegPath;
                string regValue = row.RegValueName;
                // The search ignores case, but string.Replace below matches exactly, so a symbol
                // written in a different case is found and yet left unreplaced.
                if (strStringWithSymbol.IndexOf(symbolKey, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    RegistryKey regKey;
                    string subKey;
                    // A malformed path shows a MessageBox inside ExtractRegistryKey; the row is
                    // then skipped.
                    if (ExtractRegistryKey(regPath, out regKey, out subKey))
                    {
                        if (null != regKey)
                        {
                            using (RegistryKey sk = regKey.OpenSubKey(subKey))
                            {
                                if (sk == null)
                                {
                                    continue;
                                }

                                // GetValue returns null for a missing value name, which the check
                                // below treats like an empty string and skips.
                                string strSub = (string)sk.GetValue(regValue);
                                if (string.IsNullOrEmpty(strSub))
                                {
                                    continue;
                                }

                                // A registry value ending in a backslash that meets a path part
                                // starting with one gives a single backslash at the junction.
                                strStringWithSymbol = strStringWithSymbol.Replace(symbolKey + "\\", strSub.TrimEnd('\\') + "\\");
                                // Any remaining occurrence not followed by a backslash gets the
                                // raw value; for example value "C:\App\" turns "$X$\bin" into
                                // "C:\App\bin" above, and a bare "$X$" here into "C:\App\".
                                strStringWithSymbol = strStringWithSymbol.Replace(symbolKey, strSub);
                            }
                        }
                    }
                }
            }

            return strStringWithSymbol;
        }

        /// <summary>
        /// Runs after the registry pass, so it changes the string only when the install-path
        /// placeholder is still at its start, meaning no registry row resolved it. The prefix match
        /// is case-sensitive, and only the prefix is swapped while the rest of the path is kept.
        /// </summary>
        private static string ReplacePowerViewerSymbols(string strStringWithSymbol)
        {
            if (PowerViewer.IsInstallationTypePowerViewer() &&
                strStringWithSymbol.StartsWith("$GARTEVO_INSTALLATION_PATH$"))
            {
                strStringWithSymbol = PowerViewer.PowerViewerInstallationPath + strStringWithSymbol.Substring("$GARTEVO_INSTALLATION_PATH$".Length);
            }

            return strStringWithSymbol;
        }

        /// <summary>
        /// Resolves symbols in three passes in a fixed order: environment and special folders, then
        /// registry-backed $...$ symbols, then the PowerViewer install path. A string that still
        /// holds an unresolved symbol is returned with it in place rather than failing.
        /// </summary>
        public static string ReplaceSymbols(string strStringWithSymbol, DSConfig dsConfig)
        {
            strStringWithSymbol = ReplaceEnvironmentSymbols(strStringWithSymbol);

            // Probably no own symbols contained --> return.
            if (strStringWithSymbol.IndexOf("$") < 0)
            {
                // Without a '$' the registry pass is never reached and dsConfig is not used.
                return strStringWithSymbol;
            }

            // Analyze replace symbols (registry).
            strStringWithSymbol = ReplaceOwnSymbols(strStringWithSymbol, dsConfig);

            // Analyze power viewer installations.
            strStringWithSymbol = ReplacePowerViewerSymbols(strStringWithSymbol);

            return strStringWithSymbol;
        }

        /// <summary>
        /// Splits a registry path at its first backslash into a root name and a subkey path, for
        /// example "HKLM\SOFTWARE\Foo" gives HKLM and "SOFTWARE\Foo". Both out values are set
        /// before any return, so they are null and empty on failure. A path with no backslash, or
        /// an unknown root name, shows a MessageBox and returns false.
        /// </summary>
        public static bool ExtractRegistryKey(string regPath, out RegistryKey regKey, out string subKey)
        {
            regKey = null;
            subKey = string.Empty;

            int pos = regPath.IndexOf("\\");
            if (pos < 0)
            {
                MessageBox.Show(
                    string.Format(Resources.MSG_ERR_InvalidRegPath, regPath),
                    Resources.MSG_ERR_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }

            bool bValid = true;
            string baseKey = regPath.Substring(0, pos);
            subKey = regPath.Substring(pos + 1);

            // Root names must match exactly in upper case; both long and short forms are accepted,
            // and the forms ending in 64 or 86 go through RegistryExtensions.OpenBaseKey with the
            // X64 or X86 hive type.
            switch (baseKey)
            {
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    regKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CLASSES_ROOT64":
                case "HKCR64":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.ClassesRoot, RegistryExtensions.RegistryHiveType.X64);
                    break;
                case "HKEY_CLASSES_ROOT86":
                case "HKCR86":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.ClassesRoot, RegistryExtensions.RegistryHiveType.X86);
                    break;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    regKey = Registry.LocalMachine;
                    break;
                case "HKEY_LOCAL_MACHINE64":
                case "HKLM64":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64);
                    break;
                case "HKEY_LOCAL_MACHINE86":
                case "HKLM86":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86);
                    break;
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    regKey = Registry.CurrentUser;
                    break;
                case "HKEY_CURRENT_USER64":
                case "HKCU64":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.CurrentUser, RegistryExtensions.RegistryHiveType.X64);
                    break;
                case "HKEY_CURRENT_USER86":
                case "HKCU86":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.CurrentUser, RegistryExtensions.RegistryHiveType.X86);
                    break;
                case "HKEY_USERS":
                case "HKUS":
                    regKey = Registry.Users;
                    break;
                case "HKEY_USERS64":
                case "HKUS64":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.Users, RegistryExtensions.RegistryHiveType.X64);
                    break;
                case "HKEY_USERS86":
                case "HKUS86":
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.Users, RegistryExtensions.RegistryHiveType.X86);
                    break;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    regKey = Registry.CurrentConfig;
                    break;
                case "HKEY_CURRENT_CONFIG64":
                case "HKCC64":
                    regKey = RegistryExtensions.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentConfig, RegistryExtensions.RegistryHiveType.X64);
                    break;
                case "HKEY_CURRENT_CONFIG86":
                case "HKCC86":
                    regKey = RegistryExtensions.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentConfig, RegistryExtensions.RegistryHiveType.X86);
                    break;
                default:
                    bValid = false;
                    MessageBox.Show(
                        string.Format(Resources.MSG_ERR_InvalidRegPath, baseKey),
                        Resources.MSG_ERR_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    break;
            }

            return bValid;
        }

        /// <summary>
        /// Exports a registry key and all its subkeys as text to sOutputFilepath. Empty arguments
        /// or an invalid path give false before any file is touched.
        /// </summary>
        public static bool SerializeRegistryKey(string sOutputFilepath, string regPath)
        {
            if (string.IsNullOrEmpty(sOutputFilepath) || string.IsNullOrEmpty(regPath))
            {
                return false;
            }

            RegistryKey rootKey;
            string subKey;
            if (!ExtractRegistryKey(regPath, out rootKey, out subKey))
            {
                return false;
            }

            if (null != rootKey)
            {
                // The output file is created or overwritten before the key is opened, so a missing
                // key leaves an empty file behind while the method returns false.
                using (StreamWriter file = new StreamWriter(sOutputFilepath))
                {
                    using (RegistryKey rk = rootKey.OpenSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            // The first two lines are the header of a registry export file; the
                            // keys follow.
                            file.WriteLine("Windows Registry Editor Version 5.00");
                            file.WriteLine("");
                            SerializeRegistryKeyRecursive(file, rk);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the key name in brackets, one quoted line per value and a blank line, then
        /// recurses into every subkey, so parents always come before their children. Null arguments
        /// write nothing.
        /// </summary>
        public static void SerializeRegistryKeyRecursive(StreamWriter sw, RegistryKey regKey)
        {
            if (null == sw || null == regKey)
            {
                return;
            }

            // Export registry folder.
            sw.WriteLine("[" + regKey + "]");

            // Export subfolder attributes.
            string[] attributes = regKey.GetValueNames();
            foreach (string sAttribute in attributes)
            {
                // Each value is written as its ToString text in quotes; the default value has an
                // empty name and comes out as "".
                sw.WriteLine("\"" + sAttribute + "\"=\"" + regKey.GetValue(sAttribute) + "\"");
            }
            sw.WriteLine("");

            // Recursively call method to export sub-subfolders and their attributes.
            string[] aSubKeys = regKey.GetSubKeyNames();

            foreach (string sSubKey in aSubKeys)
            {
                try
                {
                    using (RegistryKey subKey = regKey.OpenSubKey(sSubKey))
                    {
                        if (subKey != null)
                        {
                            SerializeRegistryKeyRecursive(sw, subKey);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A subkey that cannot be opened is recorded inline in the output, and the
                    // loop moves on to the next sibling instead of ending the export.
                    sw.WriteLine("Exception when opening sub-key [" + regKey +"\\" + sSubKey + "]:");
                    sw.WriteLine(e);
                    sw.WriteLine("");
                }
            }
        }

        private static bool IsGartevoEventLogInstalled(DSConfig dsConfig)
        {
            string connectionString = ReplaceSymbols("$GARTEVO_EVENTLOG_CONNECTION_STRING$", dsConfig);
            // Considered installed only when a registry row resolved the symbol; an unchanged
            // string means no value was found.
            return (connectionString != "$GARTEVO_EVENTLOG_CONNECTION_STRING$");
        }

        /// <summary>
        /// Resolves the placeholder and checks whether exeRelPath exists below it. Any exception,
        /// for example from illegal characters left by an unresolved path, gives false rather than
        /// failing the caller.
        /// </summary>
        public static bool FileExistIn(string pathPlaceholder, DSConfig dsConfig, string exeRelPath)
        {
            try
            {
                string pathname = ReplaceSymbols(pathPlaceholder, dsConfig);
                string filepath = Path.Combine(pathname, exeRelPath);
                var fileInfo = new FileInfo(filepath);

                return fileInfo.Exists;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Static entry point for code without a Helper; the new instance has no UI service, so
        /// errors appear in a MessageBox.
        /// </summary>
        public static void CreateDirectoryEx(string targetDirectory)
        {
            Helper helper = new Helper();
            helper.CreateDirectory(targetDirectory);
        }

        /// <summary>
        /// Copies files into target: a source with wildcards is split at its last backslash into a
        /// folder and a pattern, for example "C:\Logs\*.log" gives "C:\Logs" and "*.log"; a source
        /// without wildcards is treated as a folder whose files all match "*.*". Each file goes
        /// through CopyFile, which logs its own errors, so the catch here covers errors in listing
        /// the folder.
        /// </summary>
        public void CopyFilesEx(string source, string target)
        {
            try
            {
                string fileSearch = @"*.*";
                string sourcePath = source;

                if (FileNameHasWildcards(source))
                {
                    int iPos = source.LastIndexOf(@"\");
                    if (-1 != iPos)
                    {
                        sourcePath = source.Substring(0, iPos);
                        fileSearch = source.Substring(iPos + 1);
                    }
                }

                DirectoryInfo dirInfo = new DirectoryInfo(sourcePath);
                FileInfo[] fileInfoArray = dirInfo.GetFiles(fileSearch);
                for (int i = 0; i < fileInfoArray.Length; ++i)
                {
                    CopyFile(fileInfoArray[i].FullName, target);
                    // Checked after each file, so a cancel stops before the next copy and leaves
                    // the files copied so far in place.
                    if (IsCancelled(displayProgressUi))
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                reportConfiguration.AddInfo(string.Format(Resources.MSG_ERR_CopyFile_Failed, source, e.Message));
            }
        }

        /// -----------------------------------------------------------------------------------------------
        /// <summary>
        ///     Passes a progress message to the progress UI, if there is one.</summary>
        /// 
        /// <param name="uiProgress">
        ///     The currently used progress UI.
        /// </param>
        /// <param name="sTitle">
        ///     The name of the current step.
        /// </param>
        /// 
        /// <param name="sMessage">
        ///     A progress message.
        /// </param>
        /// -----------------------------------------------------------------------------------------------
        private static void UpdateProgress(IDisplayProgressUi uiProgress, string sTitle, string sMessage)
        {
            // A missing progress UI is allowed and makes the update a no-op.
            if (null != uiProgress)
            {
                // Every caller passes an empty title; both counts are passed as -1.
                UpdateProgressArgs e = new UpdateProgressArgs(sMessage, sTitle, -1, -1);
                uiProgress.UpdateProgressDisplay(e);
            }
        }

        /// -----------------------------------------------------------------------------------------------
        /// <summary>
        ///     Checks if the current tool run has been cancelled. Mostly used between two actions.</summary>
        /// 
        /// <param name="uiProgress">
        ///     The progress ui currently displaying the progress.
        /// </param>
        /// 
        /// <returns>
        ///     true - The user has initiated a cancel run.
        /// </returns>
        /// -----------------------------------------------------------------------------------------------
        private bool IsCancelled(IDisplayProgressUi uiProgress)
        {
            // Once set, the flag short-circuits, so the UI is not asked again.
            if (ActionCancelled)
            {
                return true;
            }

            ActionCancelled = uiProgress.Cancel;
            if (ActionCancelled)
            {
                return true;
            }

            return false;
        }

        /// -----------------------------------------------------------------------------------------------
        /// <summary>
        /// Checks if the drive chosen to store the report has at least 100 MByte free. 
        /// Since report sizes differ it can only be estimated.</summary>
        /// 
        /// <param name="filePath">
        /// The directory or file name without name is specified here.
        /// </param>
        /// 
        /// <exception cref="AbortException">
        /// Thrown if less than 100 MByte are available, which makes the program stop.
        /// </exception>
        /// -----------------------------------------------------------------------------------------------
        internal static void CheckDiskSpace(string filePath)
        {
            const int minimalDiskSpace = 100;
            // 100 * 1024 * 1024 is 104857600 bytes.
            const long minimalSize = minimalDiskSpace * 1024 * 1024; // 100 MByte

            // Only the root of the path is used, for example "D:\" for "D:\Reports\out.zip", so
            // free space is checked for the whole drive.
            string root = Path.GetPathRoot(filePath);
            var drive = new DriveInfo(root);
            long size = drive.AvailableFreeSpace;

            if (minimalSize > size)
            {
                // The free space in the message is truncated to whole megabytes, for example
                // 52,428,800 bytes shows as 50.
                var msg = String.Format(Resources.MSG_ERR_InvalidDriveSize, root, (uint)(size / 1024 / 1024), minimalDiskSpace);
                throw new AbortException(msg);
            }
        }
    }
}
