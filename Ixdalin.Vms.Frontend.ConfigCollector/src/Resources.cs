/*
 * Looks up the collector's texts, bitmaps and icon by name in one embedded resource set. It goes
 * through a ResourceManager that is created on first use and a culture that callers may set. Each
 * property runs a fresh lookup on every read, so the value follows any later change of Culture.
 * The string properties return whatever GetString finds, and the image properties cast whatever
 * GetObject finds. Other code, such as the zip archive, passes some of these texts to
 * string.Format, so their placeholders must match the arguments given there.
 */
namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts and images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read; after that, the same instance serves
        /// every lookup.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Every property below goes through this getter, so the first text or image that is read
        /// pays for creating the manager.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must equal the name under which the compiled resources are
                    // embedded in this assembly. If it doesn't, the constructor still succeeds and
                    // the first lookup throws MissingManifestResourceException instead.
                    resourceMan = new ResourceManager("Ixdalin.Vms.Frontend.ConfigCollector.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null by default. ResourceManager then resolves each lookup with the current thread's UI
        /// culture. Setting it forces one culture for all properties, with fallback to the neutral
        /// resources for names that culture lacks.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetObject returns null for a missing name, and the cast passes that null through. An
        /// entry of another type makes the cast throw InvalidCastException.
        /// </summary>
        internal static Bitmap btnZip => (Bitmap)ResourceManager.GetObject("btnZip", Culture);

        /// <summary>
        /// Cast to Icon rather than Bitmap, so this entry has to be stored as an icon resource or
        /// the read throws.
        /// </summary>
        internal static Icon ConfigCollector => (Icon)ResourceManager.GetObject("ConfigCollector", Culture);

        internal static Bitmap LogoTransparent => (Bitmap)ResourceManager.GetObject("LogoTransparent", Culture);

        /// <summary>
        /// Like every string property here, this returns null rather than throwing when the name
        /// has no entry in the resolved culture or its fallbacks.
        /// </summary>
        internal static string ApplicationIsAlreadyRunningMessage => ResourceManager.GetString("ApplicationIsAlreadyRunningMessage", Culture);

        internal static string INFO_CleaningTargetFolder => ResourceManager.GetString("INFO_CleaningTargetFolder", Culture);

        internal static string INFO_CollectingBaseInfo => ResourceManager.GetString("INFO_CollectingBaseInfo", Culture);

        internal static string INFO_CollectingSystemInfo => ResourceManager.GetString("INFO_CollectingSystemInfo", Culture);

        internal static string INFO_CopyAttachment => ResourceManager.GetString("INFO_CopyAttachment", Culture);

        internal static string INFO_CopyDirectory => ResourceManager.GetString("INFO_CopyDirectory", Culture);

        /// <summary>
        /// ZipArchive formats this with the entry's file name as its only argument, so the text may
        /// use placeholder {0} and no higher index.
        /// </summary>
        internal static string INFO_CopyFile => ResourceManager.GetString("INFO_CopyFile", Culture);

        internal static string INFO_CopyFiles => ResourceManager.GetString("INFO_CopyFiles", Culture);

        internal static string INFO_Copy_SystemEventLog => ResourceManager.GetString("INFO_Copy_SystemEventLog", Culture);

        internal static string INFO_CreatingReport => ResourceManager.GetString("INFO_CreatingReport", Culture);

        internal static string INFO_CreatingZIPArchive => ResourceManager.GetString("INFO_CreatingZIPArchive", Culture);

        internal static string INFO_ExecuteGenericAction => ResourceManager.GetString("INFO_ExecuteGenericAction", Culture);

        internal static string INFO_ExportingRegistry => ResourceManager.GetString("INFO_ExportingRegistry", Culture);

        internal static string INFO_FileInfo => ResourceManager.GetString("INFO_FileInfo", Culture);

        internal static string INFO_FileName => ResourceManager.GetString("INFO_FileName", Culture);

        internal static string INFO_FilePath => ResourceManager.GetString("INFO_FilePath", Culture);

        internal static string INFO_LookForErrors => ResourceManager.GetString("INFO_LookForErrors", Culture);

        internal static string INFO_ProcessInfo => ResourceManager.GetString("INFO_ProcessInfo", Culture);

        internal static string INFO_ReadingConfigurationFile => ResourceManager.GetString("INFO_ReadingConfigurationFile", Culture);

        internal static string INFO_SaveAddInfo => ResourceManager.GetString("INFO_SaveAddInfo", Culture);

        internal static string INFO_SaveAttachments => ResourceManager.GetString("INFO_SaveAttachments", Culture);

        internal static string INFO_StartCreatingReport => ResourceManager.GetString("INFO_StartCreatingReport", Culture);

        internal static string INFO_Starting => ResourceManager.GetString("INFO_Starting", Culture);

        internal static string INFO_WritingProgressList => ResourceManager.GetString("INFO_WritingProgressList", Culture);

        internal static string INFO_ZIPArchiveCreated => ResourceManager.GetString("INFO_ZIPArchiveCreated", Culture);

        internal static string INFO_ZIPArchiveHuge => ResourceManager.GetString("INFO_ZIPArchiveHuge", Culture);

        internal static string MSG_App_Exit => ResourceManager.GetString("MSG_App_Exit", Culture);

        /// <summary>
        /// MSG_BOX_TITLE, MSG_ERR_TITLE and MSG_INFO_TITLE are separate entries, each resolved
        /// independently, so each can be translated on its own.
        /// </summary>
        internal static string MSG_BOX_TITLE => ResourceManager.GetString("MSG_BOX_TITLE", Culture);

        internal static string MSG_ERR_AccessDenied => ResourceManager.GetString("MSG_ERR_AccessDenied", Culture);

        internal static string MSG_ERR_ActionNotSupported => ResourceManager.GetString("MSG_ERR_ActionNotSupported", Culture);

        internal static string MSG_ERR_BugSubmitter_Missing => ResourceManager.GetString("MSG_ERR_BugSubmitter_Missing", Culture);

        internal static string MSG_ERR_BugTitle_Missing => ResourceManager.GetString("MSG_ERR_BugTitle_Missing", Culture);

        internal static string MSG_ERR_CREATE_ZIP => ResourceManager.GetString("MSG_ERR_CREATE_ZIP", Culture);

        internal static string MSG_ERR_CopyAttachmentFailed => ResourceManager.GetString("MSG_ERR_CopyAttachmentFailed", Culture);

        internal static string MSG_ERR_CopyDirectory_Failed => ResourceManager.GetString("MSG_ERR_CopyDirectory_Failed", Culture);

        internal static string MSG_ERR_CopyDirectory_Failed_With_ErrorText => ResourceManager.GetString("MSG_ERR_CopyDirectory_Failed_With_ErrorText", Culture);

        /// <summary>
        /// ZipArchive formats this with the skipped file's name as {0} and the exception message as
        /// {1}; a text using a higher index would make that string.Format throw inside the zip
        /// error handler.
        /// </summary>
        internal static string MSG_ERR_CopyFile_Failed => ResourceManager.GetString("MSG_ERR_CopyFile_Failed", Culture);

        internal static string MSG_ERR_CreatingDirectory => ResourceManager.GetString("MSG_ERR_CreatingDirectory", Culture);

        internal static string MSG_ERR_DeletingDirectory => ResourceManager.GetString("MSG_ERR_DeletingDirectory", Culture);

        internal static string MSG_ERR_ExportingEventlog => ResourceManager.GetString("MSG_ERR_ExportingEventlog", Culture);

        internal static string MSG_ERR_FileInfo_Failed => ResourceManager.GetString("MSG_ERR_FileInfo_Failed", Culture);

        internal static string MSG_ERR_InvalidDriveSize => ResourceManager.GetString("MSG_ERR_InvalidDriveSize", Culture);

        internal static string MSG_ERR_InvalidRegPath => ResourceManager.GetString("MSG_ERR_InvalidRegPath", Culture);

        internal static string MSG_ERR_Permissions => ResourceManager.GetString("MSG_ERR_Permissions", Culture);

        internal static string MSG_ERR_ReadConfiguration_Failed => ResourceManager.GetString("MSG_ERR_ReadConfiguration_Failed", Culture);

        internal static string MSG_ERR_TITLE => ResourceManager.GetString("MSG_ERR_TITLE", Culture);

        internal static string MSG_INFO_EndCreatingZip => ResourceManager.GetString("MSG_INFO_EndCreatingZip", Culture);

        internal static string MSG_INFO_LineDelimiter => ResourceManager.GetString("MSG_INFO_LineDelimiter", Culture);

        /// <summary>
        /// The two RepeatWithMorePrivilegues entries are separate lookups; each one can come back
        /// null on its own if only one exists in a culture.
        /// </summary>
        internal static string MSG_INFO_RepeatWithMorePrivilegues1 => ResourceManager.GetString("MSG_INFO_RepeatWithMorePrivilegues1", Culture);

        internal static string MSG_INFO_RepeatWithMorePrivilegues2 => ResourceManager.GetString("MSG_INFO_RepeatWithMorePrivilegues2", Culture);

        internal static string MSG_INFO_TITLE => ResourceManager.GetString("MSG_INFO_TITLE", Culture);

        internal static string MSG_QUESTION_AdministrativeRights => ResourceManager.GetString("MSG_QUESTION_AdministrativeRights", Culture);

        internal static string MSG_ReportCancelled => ResourceManager.GetString("MSG_ReportCancelled", Culture);

        internal static string MSG_StopBugReport => ResourceManager.GetString("MSG_StopBugReport", Culture);

        internal static string MainWindowTitle => ResourceManager.GetString("MainWindowTitle", Culture);

        internal static string TT_GenerateZIPBtn => ResourceManager.GetString("TT_GenerateZIPBtn", Culture);

        internal static string TT_HelpButton => ResourceManager.GetString("TT_HelpButton", Culture);
    }
}
