using System;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The report archive. Files are read when the archive is saved; a file that can't be read
    /// then is skipped and named in the text Save returns.
    /// </summary>
    public class ZipArchive : IDisposable
    {
        private readonly ZipFile zipFile = new ZipFile(Encoding.UTF8);
        private readonly StringBuilder errors = new StringBuilder();
        private IDisplayProgressUi progressUi;

        public void InitErrorHandling()
        {
            zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
            zipFile.ZipErrorAction = ZipErrorAction.InvokeErrorEvent;
            zipFile.ZipError += ZipFileZipError;
        }

        /// <summary>
        /// Adds the file under the folder in the archive, under its own name unless another is given.
        /// </summary>
        public void AddFile(string filePath, string directoryPathInArchive, string nameInArchive = null)
        {
            ZipEntry entry = zipFile.AddFile(filePath, directoryPathInArchive);
            if (!string.IsNullOrEmpty(nameInArchive))
            {
                entry.FileName = directoryPathInArchive.TrimEnd('\\', '/') + "/" + nameInArchive;
            }
        }

        public bool AddDirectory(IDisplayProgressUi uiProgress, string directoryPath, string directoryPathInArchive)
        {
            try
            {
                zipFile.AddDirectory(directoryPath, directoryPathInArchive);
                return true;
            }
            catch (Exception ex)
            {
                errors.AppendLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the archive. Returns the errors of the entries that were skipped, or an empty
        /// string. A cancel in the progress UI stops the writing.
        /// </summary>
        public string Save(IDisplayProgressUi uiProgress, string pathAndNameZipFile, string comment)
        {
            progressUi = uiProgress;
            zipFile.Comment = comment;
            zipFile.SaveProgress += ZipFileSaveProgress;
            zipFile.Save(pathAndNameZipFile);
            return errors.ToString();
        }

        /// <summary>
        /// True when the saved archive needed Zip64 extensions; false also when that can't be told.
        /// </summary>
        public bool SafeRequiresZip64()
        {
            try
            {
                return zipFile.RequiresZip64 == true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            zipFile.Dispose();
        }

        private void ZipFileZipError(object sender, ZipErrorEventArgs e)
        {
            errors.AppendLine(string.Format(Resources.MSG_ERR_CopyFile_Failed, e.FileName, e.Exception.Message));
            e.CurrentEntry.ZipErrorAction = ZipErrorAction.Skip;
        }

        private void ZipFileSaveProgress(object sender, SaveProgressEventArgs e)
        {
            if (progressUi == null || e.EventType != ZipProgressEventType.Saving_BeforeWriteEntry)
            {
                return;
            }
            if (progressUi.Cancel)
            {
                e.Cancel = true;
                return;
            }
            progressUi.UpdateProgressDisplay(new UpdateProgressArgs(
                string.Format(Resources.INFO_CopyFile, Path.GetFileName(e.CurrentEntry.FileName)),
                string.Empty, e.EntriesTotal, e.EntriesSaved));
        }
    }
}
