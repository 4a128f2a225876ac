using System;
using System.Collections.Generic;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Message boxes the report shows to the user. Each may be called from any thread.
    /// </summary>
    public interface IDisplayUserMessage
    {
        void ShowError(string message);

        void ShowInformation(string title, string message);

        UserAcknowledgmentResults ShowQuestion(string title, string message, UserAcknowledgmentOptions options);
    }

    /// <summary>
    /// The services of the main window the report controller works through.
    /// </summary>
    public interface IUiServices : IDisplayUserMessage
    {
        IDisplayProgressUi CreateDisplayProgressUi();

        object Invoke(Delegate method);

        object Invoke(Delegate method, object[] args);

        IAsyncResult BeginInvoke(Delegate method);

        IAsyncResult BeginInvoke(Delegate method, object[] args);

        object EndInvoke(IAsyncResult asyncResult);
    }

    /// <summary>
    /// A progress window that runs beside a long operation and can be cancelled by the user.
    /// </summary>
    public interface IDisplayProgressUi
    {
        bool Cancel { get; }

        bool Visible { get; set; }

        void StartProgressBar();

        void StartAutoProgressBar(string captionString, string infoString, int timerInterval);

        void FinishProgressBar();

        void UpdateProgressDisplay(UpdateProgressArgs progressData);
    }

    /// <summary>
    /// The description of the problem the report is made for.
    /// </summary>
    public interface IReportDescription
    {
        string BugTitle { get; }

        string ReporterUserName { get; }

        string ClientName { get; }

        string BugDate { get; }

        string BugTime { get; }

        string BugDescription { get; }
    }

    /// <summary>
    /// The files and images the user attaches to the report.
    /// </summary>
    public interface IReportAttachments
    {
        List<AttachmentItem> Attachments { get; }

        void CopyAttachments(string pathTempDirectory, ZipArchive archive, IReportConfiguration uiBugConfiguration,
            IDisplayProgressUi uiProgress);
    }

    /// <summary>
    /// The configured actions and the progress protocol of the report.
    /// </summary>
    public interface IReportConfiguration
    {
        /// <summary>
        /// Adds a line to the progress protocol; with arguments the info is a format string.
        /// </summary>
        void AddInfo(string info, params object[] args);

        string GetAllInfo();

        DSConfig GetCurrentConfiguration();

        bool IsDataBaseActionSelected();
    }
}
