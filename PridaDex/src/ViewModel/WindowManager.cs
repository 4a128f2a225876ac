/*
 * Keeps one flag per overlay dialog of the main window, and each flag is bound to that dialog's
 * visibility. Every Show* setter stores its flag through Set and then raises a change for
 * IsWindowOpened, so bindings on that derived value refresh whenever any dialog opens or closes.
 * IsWindowOpened ORs all fourteen backing fields, and CloseAllWindows clears them through the
 * setters so that each change is notified. The *Instance properties hold overlay controls assigned
 * from outside. OpenCustomWindowWithPath fills one of them with localized text and a geometry
 * resource before it sets that dialog's flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using PridaDex.View;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// The dialogs of the main window are overlays: each Show flag is bound to one dialog's
    /// visibility. The *Instance members are the overlays the code talks to directly.
    /// </summary>
    public class WindowManager : ObservableObject
    {
        /// <summary>
        /// Backing flags, each true while its dialog is shown; IsWindowOpened reads these fields
        /// directly rather than the properties, so adding a dialog means adding its field to that
        /// OR chain and to CloseAllWindows.
        /// </summary>
        private bool b_showAbout;
        private bool b_showCompatibilityWindow;
        private bool b_showConfirmExit;
        private bool b_showConfirmationDefaultCredentialsWindow;
        private bool b_showConfirmationOverwriteFileWindow;
        private bool b_showCustomMessageWindow;
        private bool b_showCustomMessageWithPathWindow;
        private bool b_showDefaultCredentialsWindow;
        private bool b_showLoadSceneWindow;
        private bool b_showLoginWindow;
        private bool b_showOptions;
        private bool b_showRemoveCamera;
        private bool b_showSaveSceneWindow;
        private bool b_showSupportPackage;

        /// <summary>
        /// Auto-properties with no initializer, so each is null until someone assigns it;
        /// OpenCustomWindowWithPath dereferences CustomMessageWindowWithPathInstance, which must
        /// therefore be assigned before that call.
        /// </summary>
        public DefaultCredentialsWindow DefaultCredentialsInstance { get; set; }
        public AddCameraWindow AddCameraInstance { get; set; }
        public AddCameraManuallyWindow AddCameraManuallyInstance { get; set; }
        public ConfirmationOverwriteFileWindow ConfirmationOverwriteFileInstance { get; set; }
        public CustomMessageWindow CustomMessageWindowInstance { get; set; }
        public CustomMessageWindowWithPath CustomMessageWindowWithPathInstance { get; set; }
        public SaveSceneWindow SaveSceneInstance { get; set; }

        /// <summary>
        /// Plain stored values that raise no change notification, so a binding does not refresh
        /// when they are set later.
        /// </summary>
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }

        /// <summary>
        /// Every Show* property follows this pattern: Set stores the flag and notifies it only when
        /// the value actually changed, then IsWindowOpened is notified on every assignment, because
        /// its value is derived from all the flags and it has no setter of its own to raise it.
        /// </summary>
        public bool ShowAbout
        {
            get { return b_showAbout; }
            set { Set(ref b_showAbout, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowCompatibilityWindow
        {
            get { return b_showCompatibilityWindow; }
            set { Set(ref b_showCompatibilityWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowConfirmExit
        {
            get { return b_showConfirmExit; }
            set { Set(ref b_showConfirmExit, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowConfirmationDefaultCredentialsWindow
        {
            get { return b_showConfirmationDefaultCredentialsWindow; }
            set { Set(ref b_showConfirmationDefaultCredentialsWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowConfirmationOverwriteFileWindow
        {
            get { return b_showConfirmationOverwriteFileWindow; }
            set { Set(ref b_showConfirmationOverwriteFileWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowCustomMessageWindow
        {
            get { return b_showCustomMessageWindow; }
            set { Set(ref b_showCustomMessageWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowCustomMessageWithPathWindow
        {
            get { return b_showCustomMessageWithPathWindow; }
            set { Set(ref b_showCustomMessageWithPathWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowDefaultCredentialsWindow
        {
            get { return b_showDefaultCredentialsWindow; }
            set { Set(ref b_showDefaultCredentialsWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowLoadSceneWindow
        {
            get { return b_showLoadSceneWindow; }
            set { Set(ref b_showLoadSceneWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowLoginWindow
        {
            get { return b_showLoginWindow; }
            set { Set(ref b_showLoginWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowOptions
        {
            get { return b_showOptions; }
            set { Set(ref b_showOptions, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowRemoveCamera
        {
            get { return b_showRemoveCamera; }
            set { Set(ref b_showRemoveCamera, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowSaveSceneWindow
        {
            get { return b_showSaveSceneWindow; }
            set { Set(ref b_showSaveSceneWindow, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        public bool ShowSupportPackage
        {
            get { return b_showSupportPackage; }
            set { Set(ref b_showSupportPackage, value); RaisePropertyChanged("IsWindowOpened"); }
        }

        /// <summary>
        /// True while any dialog is shown.
        /// </summary>
        public bool IsWindowOpened
        {
            get
            {
                // Example: with the login and options dialogs both open, setting ShowLoginWindow
                // to false still yields true here because b_showOptions stays set; only clearing
                // the last set flag turns this false.
                return b_showAbout
                    || b_showCompatibilityWindow
                    || b_showConfirmExit
                    || b_showConfirmationDefaultCredentialsWindow
                    || b_showConfirmationOverwriteFileWindow
                    || b_showCustomMessageWindow
                    || b_showCustomMessageWithPathWindow
                    || b_showDefaultCredentialsWindow
                    || b_showLoadSceneWindow
                    || b_showLoginWindow
                    || b_showOptions
                    || b_showRemoveCamera
                    || b_showSaveSceneWindow
                    || b_showSupportPackage;
            }
        }

        /// <summary>
        /// Goes through the setters rather than the fields so that each dialog whose flag flips
        /// gets its own notification; IsWindowOpened is notified fourteen times, once per setter,
        /// and reads false from the moment the last flag that was set is cleared.
        /// </summary>
        public void CloseAllWindows()
        {
            ShowAbout = false;
            ShowCompatibilityWindow = false;
            ShowConfirmExit = false;
            ShowConfirmationDefaultCredentialsWindow = false;
            ShowConfirmationOverwriteFileWindow = false;
            ShowCustomMessageWindow = false;
            ShowCustomMessageWithPathWindow = false;
            ShowDefaultCredentialsWindow = false;
            ShowLoadSceneWindow = false;
            ShowLoginWindow = false;
            ShowOptions = false;
            ShowRemoveCamera = false;
            ShowSaveSceneWindow = false;
            ShowSupportPackage = false;
        }

        /// <summary>
        /// Shows the message dialog with the texts of the two dictionary keys and the geometry
        /// resource named by pathKey; parent, when given, is the only control faded behind it.
        /// </summary>
        public void OpenCustomWindowWithPath(string headerKey, string textKey, string pathKey, UserControl parent)
        {
            // Both texts are looked up in the current UI language; TryFindResource returns null
            // when no resource has the key, and the as cast also gives null when the resource is
            // not a Geometry, so InitData can receive a null path.
            CustomMessageWindowWithPathInstance.InitData(ResXDictionary.GetTextCurrentLanguage(headerKey),
                ResXDictionary.GetTextCurrentLanguage(textKey),
                Application.Current.TryFindResource(pathKey) as Geometry, parent);
            // The flag is raised only after InitData, so the dialog's texts and path are already
            // in place when its visibility binding shows it.
            ShowCustomMessageWithPathWindow = true;
        }
    }
}
