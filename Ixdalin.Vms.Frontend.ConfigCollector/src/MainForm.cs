/*
 * Main window that finds an XML configuration file, shows it across three pages, and builds a
 * bug-report zip from it. The constructor picks the configuration path in order: the CfgFile
 * argument, GalvaRix.XML in the current directory, then a path under AppData. MainFormLoad reads
 * that file into the configuration tree, sets the zip name, recreates the temp directory and
 * restores the last user and client names. The generate button checks the description page, locks
 * the UI and sets bExitAllowed to false, then runs ReportControler.GenerateBugReport on a worker
 * thread; OnEndOfGenerateBugreport unlocks everything when it ends. The Show methods marshal to
 * the UI thread and hide the progress UI while a message box is open; closing is refused while
 * bExitAllowed is false and otherwise saves the names to Settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Ixdalin.Vms.Frontend.ConfigCollector.Properties;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// This is the main ui of the application...
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form, IUiServices, IDisplayUserMessage, IWindowsApplicationEvents
    {
        /// <summary>
        /// Windows WM_ACTIVATEAPP message id; WndProc watches for it to raise ActivateAppEvent.
        /// </summary>
        private const int WmActivateapp = 0x1C;
        /// <summary>
        /// Backing field for ConfigFileName. An empty value means no configuration was found;
        /// MainFormLoad and MainFormFormClosing both test for it.
        /// </summary>
        private string strConfigFile = "";
        /// <summary>
        /// If this is <code>false</code> the application can not be exited!
        /// </summary>
        bool bExitAllowed = true;
        /// <summary>
        /// Set to true only near the end of the try block in MainFormLoad. While it is false,
        /// MainFormFormClosing lets the form close without asking reportControler or saving
        /// settings, so a failed load can still exit.
        /// </summary>
        bool initComplete = false;
        /// <summary>
        /// Reads the configuration, generates the report and decides
        /// whether the application may exit
        /// </summary>
        readonly ReportControler reportControler;

        /// <summary>
        /// Raised by WndProc only when the application is being activated, not when it loses
        /// activation.
        /// </summary>
        public event ActivateAppHandler ActivateAppEvent;
        /// <summary>
        /// Progress UI made by CreateDisplayProgressUi. The message methods hide and reshow it
        /// around each box, and OnEndOfGenerateBugreport sets it back to null.
        /// </summary>
        IDisplayProgressUi dispProgressUi;

        /// <summary>
        /// These delegates let ShowError, ShowInformation and ShowQuestion call themselves again
        /// through Invoke on the UI thread.
        /// </summary>
        private delegate void ShowErrorHandler(string message);
        private delegate void ShowInformationHandler(string title, string message);
        private delegate UserAcknowledgmentResults ShowQuestionHandler(string title, string message, UserAcknowledgmentOptions options);

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        /// <param name="args">Passed arguments.</param>
        public MainForm(Arguments args)
        {
            // Must run first, because the lines below set images and paths on controls it creates.
            InitializeComponent();
            btnGenerateZip.Image = Resources.btnZip;
            pictureBox1.Image = Resources.LogoTransparent;
            Icon = Resources.ConfigCollector;
            // Default target on the desktop. CalculateOutputDirName later keeps only its directory
            // and replaces the file name.
            tpConfigPage.BugReportPathFileName = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                "GartevoConfigCollection.zip");
            // The controller gets this form, for UI services and messages, plus the three pages it
            // reads from and writes to.
            reportControler = new ReportControler(this, this.tpDescriptionPage,
                 this.tpAttachmentPage, this.tpConfigPage);

           
            // The indexer returns null when the argument was not passed.
            if (args["CfgFile"] != null)
            {
                string sInFile = args["CfgFile"];
                // Only a bare file name with no backslash or slash is used, and it is resolved
                // against the current directory. For example, "My.xml" with current directory
                // C:\App becomes C:\App\My.xml. Any value that contains a separator is ignored, so
                // the defaults below are tried instead.
                if (sInFile.IndexOf("\\", StringComparison.CurrentCultureIgnoreCase) < 0 &&
                    sInFile.IndexOf("/", StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    sInFile = Environment.CurrentDirectory + "\\" + sInFile;

                    // A name that does not exist is dropped without a message, and the defaults
                    // are tried next.
                    if (File.Exists(sInFile))
                    {
                        ConfigFileName = sInFile;
                    }
                }
            }
            // The lookup order is CfgFile, then GalvaRix.XML in the current directory, then the
            // AppData path below. If none exists, ConfigFileName stays "" and MainFormLoad reports
            // the error and exits.
            if (string.IsNullOrEmpty(ConfigFileName))
            {
                // If no config file name was passed as parameter then try defaults.
                // with predefined standard configuration
                string defaultFile = Path.Combine(Environment.CurrentDirectory, "GalvaRix.XML");
                if(File.Exists(defaultFile))
                {
                    ConfigFileName = defaultFile;
                }
            }
            // Still no config file
            if (string.IsNullOrEmpty(ConfigFileName))
            {
                // GetFullPath removes the "..". For example, current directory C:\App\bin gives
                // C:\App\AppData\Client\ConfigCollector\GalvaRix.XML.
                string defaultFile = Path.GetFullPath(Path.Combine(
                                     Environment.CurrentDirectory,
                                     @"..\AppData\Client\ConfigCollector\GalvaRix.XML"));
                if(File.Exists(defaultFile))
                {
                    ConfigFileName = defaultFile;
                }
            }
        }

        /// <summary>
        /// Disposes the container that owns the image list and tool tip created in
        /// InitializeComponent, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Any exception that escapes startup or the message loop is shown in a message box
            // instead of ending the process unhandled.
            try
            {
                Application.EnableVisualStyles();
                // Runs before any form is created, so resource strings are looked up in the chosen
                // culture.
                SetUiCulture();

                // When another instance is already running, this one shows a message and passes
                // its own assembly name to SetForeground instead of opening a window.
                if (ApplicationUtilities.SingleInstanceConstraint())
                {
                    Arguments arguments = new Arguments(args);
                    Application.Run(new MainForm(arguments));
                }
                else
                {
                    string myExe = Assembly.GetExecutingAssembly().GetName().Name;
                    MessageBox.Show(Resources.ApplicationIsAlreadyRunningMessage,
                            Resources.MSG_ERR_TITLE, MessageBoxButtons.OK,
                            MessageBoxIcon.Stop);
                    ApplicationUtilities.SetForeground(myExe);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.MSG_ERR_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sets both the UI culture and the formatting culture of the current thread to the value
        /// from ApplicationInfo.GetUiCulture.
        /// </summary>
        private static void SetUiCulture()
        {
            // set the current UI culture from Windows OS to the current executing thread
            var uiCulture = ApplicationInfo.GetUiCulture();
            System.Threading.Thread.CurrentThread.CurrentUICulture = uiCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = uiCulture;
        }

        /// <summary>
        /// The steps run in order: title, config check, config tree, temp directory, saved names,
        /// help file. A failure at any step shows an error and exits.
        /// </summary>
        private void MainFormLoad(object sender, EventArgs e)
        {
            try
            {
                Text = string.Format(Resources.MainWindowTitle, Application.ProductVersion);
                toolTip.SetToolTip(helpButton, Resources.TT_HelpButton);
                toolTip.SetToolTip(btnGenerateZip, Resources.TT_GenerateZIPBtn);

                // Also true when ConfigFileName is still empty because no candidate was found. The
                // error then names an empty path, and because initComplete is false the close is
                // not blocked.
                if (!File.Exists(ConfigFileName))
                {
                    ShowError(string.Format(Resources.MSG_ERR_ReadConfiguration_Failed, ConfigFileName));
                    Application.Exit();
                    return;
                }

                // ReadConfig may return null. In that case the tree stays empty, but loading
                // continues.
                DSConfig dsConfig = reportControler.ReadConfig(ConfigFileName);
                if (dsConfig != null)
                {
                    tpConfigPage.InitTreeNode(dsConfig);
                }

                // Walks the child controls of the tab control, which are the three pages added in
                // InitializeComponent.
                foreach (TabPage tp in this.tabOutput.Controls)
                {
                    tp.UseVisualStyleBackColor = true;
                }
                // Needs the description page, which already holds its designer defaults at this
                // point. The result is computed again before each generation.
                CalculateOutputDirName();
                ClearAndCreateTempDirectory();
                this.tabOutput.SelectedIndex = 0;
                // Set before the names are restored. If a later step throws, closing will then go
                // through reportControler.CanExit.
                initComplete = true;

                // Restore last user name.
                if (Settings.Default.LastUser != null)
                {
                    // Only a non-empty saved name replaces the empty default set in
                    // InitializeComponent.
                    if (!string.IsNullOrEmpty(Settings.Default.LastUser))
                    {
                        tpDescriptionPage.ReporterUserName = Settings.Default.LastUser;
                    }
                }
                // Restore last client name.
                if (Settings.Default.LastClient != null)
                {
                    if (!string.IsNullOrEmpty(Settings.Default.LastClient))
                    {
                        tpDescriptionPage.ClientName = Settings.Default.LastClient;
                    }
                }

                //---------------------------------help-------------------------------------------
                helpProviderMain.HelpNamespace = Path.Combine(@".\", "GARTEVO_configcollector.chm");
                // The help path is relative, so it is resolved against the current directory. If
                // the file is missing, the help button is disabled.
                if (File.Exists(helpProviderMain.HelpNamespace) == false)
                {
                    helpButton.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                // Permission failures get an extra message in front of the exception text. All
                // other failures show only the exception text.
                if (ex is SecurityException || ex is UnauthorizedAccessException)
                {
                    ShowError(Resources.MSG_ERR_Permissions + Environment.NewLine + ex.Message);
                }
                else
                {
                    ShowError(ex.Message);
                }
                // Exits after any load failure. If initComplete was already true, the close still
                // asks reportControler.CanExit.
                Application.Exit();
            }
        }

        /// <summary>
        /// Calculates the target directory for the bug report archive. 
        /// </summary>
        internal void CalculateOutputDirName()
        {
            // This keeps the directory and replaces the file name with the one derived from the
            // description page. For example, ...\Desktop\GartevoConfigCollection.zip becomes
            // ...\Desktop\<CalculateZipFileName()>. It runs again before each generation, so the
            // name follows the current description.
            FileInfo fi = new FileInfo(tpConfigPage.BugReportPathFileName);
            // The directory of the target zip archive.
            if (string.IsNullOrEmpty(fi.DirectoryName) == false)
            {
                // For example, ...\Desktop\GartevoConfigCollection.zip becomes ...\Desktop\
                // followed by the name CalculateZipFileName returns.
                string newName = Path.Combine(fi.DirectoryName, tpDescriptionPage.CalculateZipFileName());
                tpConfigPage.BugReportPathFileName = newName;
            }
        }

        /// <summary>
        /// Gets the temporary directory path where all attachments are collected and from which
        /// the zip is built.
        /// </summary>
        /// <value>The path temporary directory.</value>
        public string PathTempDirectory
        {
            get
            {
                // A fixed folder under the user's temp path, used again by every run. It is wiped
                // at load and used as the collection source when generating.
                return Path.Combine(Path.GetTempPath(), "GartevoConfigCollection");
            }
        }

        /// <summary>
        /// Clears (deletes!) and re-creates the temporary directory.
        /// </summary>
        private void ClearAndCreateTempDirectory()
        {
            // The helper is built with this form and the configuration page; its third argument is
            // null.
            Helper aHelper = new Helper(this, tpConfigPage, null);
            // Deletes the temp directory and everything in it, then creates it again empty.
            aHelper.ClearAndCreateDirectory(PathTempDirectory);
        }



        /// <summary>
        /// XML based config file name.
        /// </summary>
        /// <value>The name of the config file.</value>
        public string ConfigFileName 
        {
            get 
            {
                return strConfigFile;
            }
            set 
            {
                strConfigFile = value;
            }
        }

        /// <summary>
        /// Starts the filling of the zip file...
        /// </summary>
        void BtnGenerateZipClick(object sender, EventArgs e)
        {
            // A missing title or reporter name switches back to the first tab, shows an error and
            // stops before anything is locked.
            if (tpDescriptionPage.BugTitle == string.Empty)
            {
                this.tabOutput.SelectedIndex = 0;
                ShowError(Resources.MSG_ERR_BugTitle_Missing);
                return;
            }
            if (tpDescriptionPage.ReporterUserName == string.Empty)
            {
                this.tabOutput.SelectedIndex = 0;
                ShowError(Resources.MSG_ERR_BugSubmitter_Missing);
                return;
            }
            // Selects the third tab added, which is the configuration page.
            this.tabOutput.SelectedIndex = 2;
            // This chained assignment sets all three to false. The UI stays locked and closing is
            // refused until OnEndOfGenerateBugreport sets them back to true.
            btnGenerateZip.Enabled = tabOutput.Enabled = bExitAllowed = false;

            try
            {
                // Computed again so the zip name follows the description as it is now.
                CalculateOutputDirName();
                ReportControler.DoBugReport DoGenerateBugReport = new
                    ReportControler.DoBugReport(reportControler.GenerateBugReport);
                // The delegate's BeginInvoke runs GenerateBugReport on a thread-pool thread with
                // the temp directory and target path. OnEndOfGenerateBugreport is called on that
                // worker thread when it finishes.
                DoGenerateBugReport.BeginInvoke(PathTempDirectory, tpConfigPage.BugReportPathFileName, OnEndOfGenerateBugreport, null);
            }
            catch (Exception ex)
            {
                // Reached only if starting the work throws right away. The UI is unlocked again so
                // the user can retry or exit.
                btnGenerateZip.Enabled = tabOutput.Enabled = bExitAllowed = true;
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Window proceedure.
        /// This overrided window procceder accepts selected 
        /// system window messages and treates them...
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WmActivateapp:
                    if (ActivateAppEvent != null)
                    {
                        // A nonzero WParam means the application is being activated.
                        bool activated = ((int)m.WParam != 0);
                        if (activated)
                        {
                            EventArgs e = new EventArgs();
                            ActivateAppEvent(this, e);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Always called, so every message, including WM_ACTIVATEAPP, still gets its normal
            // handling.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Must run on the UI thread, which ShowInformation ensures. The progress UI is hidden only
        /// while the modal box is open.
        /// </summary>
        private void OnDisplayInformation(string title, string message)
        {
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = false;
            }
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = true;
            }
        }

        private void OnShowError(string message)
        {
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = false;
            }
            MessageBox.Show(this, message, Resources.MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = true;
            }
        }

        /// <summary>
        /// Builds the buttons from options, shows the box, then turns the clicked button into a
        /// UserAcknowledgmentResults value.
        /// </summary>
        private UserAcknowledgmentResults OnDisplayQuestion(string title, string message, UserAcknowledgmentOptions options)
        {
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = false;
            }
            MessageBoxButtons buttons = MessageBoxButtonsFromUserAcknowledgmentOptions(options);
            var dialogResult = MessageBox.Show(this, message, title, buttons, MessageBoxIcon.Question);
            if (dispProgressUi != null)
            {
                dispProgressUi.Visible = true;
            }
            return UserAcknowledgmentResultFromDialogResult(dialogResult);
        }

        /// <summary>
        /// Cancel, Yes and No map to the matching value. Any other result falls back to No.
        /// </summary>
        private static UserAcknowledgmentResults UserAcknowledgmentResultFromDialogResult(DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DialogResult.Cancel:
                    return UserAcknowledgmentResults.Cancel;
                case DialogResult.Yes:
                    return UserAcknowledgmentResults.Yes;
                case DialogResult.No:
                    return UserAcknowledgmentResults.No;
                default:
                    return UserAcknowledgmentResults.No;
            }
        }

        /// <summary>
        /// Any option other than YesNoCancel gives Yes and No buttons.
        /// </summary>
        private static MessageBoxButtons MessageBoxButtonsFromUserAcknowledgmentOptions(UserAcknowledgmentOptions options)
        {
            switch (options)
            {
                case UserAcknowledgmentOptions.YesNo:
                    return MessageBoxButtons.YesNo;
                case UserAcknowledgmentOptions.YesNoCancel:
                    return MessageBoxButtons.YesNoCancel;
                default:
                    return MessageBoxButtons.YesNo;
            }
        }

        // This is necessary to avoid the ambiguous call error.
        object IUiServices.EndInvoke(IAsyncResult asyncResult)
        {
            // Each explicit interface member forwards to the Control method with the same
            // signature, so calls made through IUiServices run against this form's thread.
            return this.EndInvoke(asyncResult);
        }
        // This is necessary to avoid the ambiguous call error.
        object IUiServices.Invoke(Delegate method, Object[] args)
        {
            return this.Invoke(method, args);
        }
        // This is necessary to avoid the ambiguous call error.
        object IUiServices.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }
        // This is necessary to avoid the ambiguous call error.
        IAsyncResult IUiServices.BeginInvoke(Delegate method, Object[] args)
        {
            return this.BeginInvoke(method, args);
        }
        // This is necessary to avoid the ambiguous call error.
        IAsyncResult IUiServices.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }

        /// <summary>
        /// Each call replaces the stored reference, so only the newest progress UI is hidden and
        /// reshown around message boxes.
        /// </summary>
        public IDisplayProgressUi CreateDisplayProgressUi()
        {
            dispProgressUi = new DispProgressUi(this);
            return dispProgressUi;
        }

        public void ShowInformation(string title, string message)
        {
            // From a worker thread, Invoke calls this same method on the UI thread, where it takes
            // the direct branch. The worker blocks until the box is closed.
            if (!this.InvokeRequired)
            {
                OnDisplayInformation(title, message);
            }
            else
            {
                ShowInformationHandler showMessageDelegate = new ShowInformationHandler(ShowInformation);
                this.Invoke(showMessageDelegate, new object[] { title, message });
            }
        }

        public void ShowError(string message)
        {
            if (!this.InvokeRequired)
            {
                OnShowError(message);
            }
            else
            {
                ShowErrorHandler showErrorDelegate = new ShowErrorHandler(ShowError);
                this.Invoke(showErrorDelegate, new object[] { message });
            }
        }

        public UserAcknowledgmentResults ShowQuestion(string title, string message, UserAcknowledgmentOptions options)
        {
            if (!this.InvokeRequired)
            {
                return OnDisplayQuestion(title, message, options);
            }
            else
            {
                ShowQuestionHandler showMessageDelegate = new ShowQuestionHandler(ShowQuestion);
                // Invoke returns object, so the result of the UI-thread call is cast back here.
                return (UserAcknowledgmentResults)this.Invoke(showMessageDelegate, new object[] { title, message, options });
            }
        }

        void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // Before a complete load, or with no configuration file, closing is always allowed.
            if (!initComplete || string.IsNullOrEmpty(ConfigFileName))
            {
                e.Cancel = false;
                return;
            }
            // Generation is running, so the close is refused.
            if (!bExitAllowed)
            {
                e.Cancel = true;
                return;
            }
            // The controller makes the final decision on whether closing may go ahead.
            e.Cancel = !(reportControler.CanExit());

            // Save last user and client name
            if (e.Cancel == false)
            {
                // Save last user name.
                if (this.tpDescriptionPage.ReporterUserName != null)
                {
                    // Names are saved only when the close actually goes ahead, and Save writes
                    // them to the user settings.
                    Settings.Default.LastUser = this.tpDescriptionPage.ReporterUserName;
                }

                // Save last client name.
                if (this.tpDescriptionPage.ClientName != null)
                {
                    Settings.Default.LastClient = this.tpDescriptionPage.ClientName;
                }

                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Esc -> application quits...
        /// </summary>
        void BtnGenerateZipKeyPress(object sender, KeyPressEventArgs e)
        {
            // Esc only arrives while the generate button has focus.
            if (e.KeyChar == (char)Keys.Escape)
            {
                // Application.Exit raises FormClosing, so during generation this exit is still
                // refused.
                Application.Exit();
            }
        }


        private delegate void EndOfGenerateBugreportHandler(IAsyncResult async);
        /// <summary>
        /// Called on the worker thread when generation completes. It calls itself again on the UI
        /// thread through Invoke, because the controls may only be changed there.
        /// </summary>
        private void OnEndOfGenerateBugreport(IAsyncResult async)
        {
            // This field is written on the worker thread before the hand-off; the UI-thread pass
            // sets it again.
            bExitAllowed = true;
            if (!this.InvokeRequired)
            {
                // Unlocks the tabs and the button and allows exit again; this undoes the lock set
                // in BtnGenerateZipClick.
                tabOutput.Enabled = bExitAllowed = btnGenerateZip.Enabled = true;
                // Cleared so that later message boxes no longer hide or show this progress UI.
                dispProgressUi = null;
            }
            else
            {
                EndOfGenerateBugreportHandler endOfGenerateDelegate =
                    new EndOfGenerateBugreportHandler(OnEndOfGenerateBugreport);
                this.Invoke(endOfGenerateDelegate, new object[] { async });
            }
        }

        private void HelpButtonClick(object sender, EventArgs e)
        {
            // Opens the help file at HelpNamespace. The button is enabled only if that file
            // existed at load.
            Help.ShowHelp(this, helpProviderMain.HelpNamespace);
        }
    }
}
