using System.Windows;
using System.Windows.Controls;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View
{
    /// <summary>
    /// A UserControl Window for making a common login/password combination for all cameras
    /// </summary>
    public partial class DefaultCredentialsWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultCredentialsWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            IsVisibleChanged += Control_IsVisibleChanged;
            m_logger.Info("Ends");
        }
        /// <summary>
        /// Clicked on OK button, stores default credentials, and if there exist any overwritten credentials, ask the user if he wants to overwrite them and closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // default credentials are stored
            // if they were not initialized (i.e., not set) before, they are now immediately
            ViewModelLocator loc = new ViewModelLocator();
            // The Tmp values hold what the user edited in the dialog; OK copies them into the
            // stored defaults, and Cancel copies the other way.
            loc.CamerasTab.DefaultUsername = loc.CamerasTab.TmpDefaultUsername;
            loc.CamerasTab.DefaultPassword = loc.CamerasTab.TmpDefaultPassword;
            loc.CamerasTab.AreDefaultCredentialsSet = loc.CamerasTab.TmpAreDefaultCredentialsSet;
            // The dialog is hidden before any confirmation window is shown.
            loc.Main.WindowManager.ShowDefaultCredentialsWindow = false;

            // Credentials are applied to the cameras only when the stored defaults are marked as
            // set.
            if (loc.CamerasTab.AreDefaultCredentialsSet)
            {
                // If any camera already has its own credentials, the user is asked before they are
                // overwritten; otherwise the defaults are applied directly.
                if (!loc.CamerasTab.AreCrendentialsEmpty())
                {
                    //ask the user if he wants to overwrite the individual credentials
                    loc.Main.WindowManager.ShowConfirmationDefaultCredentialsWindow = true;
                }
                else
                {
                    //the user is not using individual credentials
                    // no needs to ask him with a confirmation window
                    loc.CamerasTab.ChangeCredentialsWithDefault(false);
                }
            }
        }
        /// <summary>
        /// Fires when Visibility changed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                View.HelpersViews.Utils.applyFadeToBlackEffect();
            }
            else
                View.HelpersViews.Utils.removeFadeToBlackEffect();
        }
        /// <summary>
        /// Clicked on Cancel button, closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            // Cancel restores the Tmp fields from the stored values, so edits made in this dialog
            // are dropped and the next opening shows the stored values.
            loc.CamerasTab.TmpDefaultUsername = loc.CamerasTab.DefaultUsername;
            loc.CamerasTab.TmpDefaultPassword = loc.CamerasTab.DefaultPassword;
            loc.CamerasTab.TmpAreDefaultCredentialsSet = loc.CamerasTab.AreDefaultCredentialsSet;
            loc.Main.WindowManager.ShowDefaultCredentialsWindow = false;
        }
        /// <summary>
        /// Set asteriks when passwordbox lost focus
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void PasswordBoxPass_LostFocus(object sender, RoutedEventArgs e)
        {
            // A fixed mask is shown while the box is unfocused; it is not the real password and
            // has the same length for every password.
            PasswordBoxPass.Password = "********";
        }
        /// <summary>
        /// Empty passwordbox when passwordbox got focus
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void PasswordBoxPass_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clearing on focus means the user types a full new password rather than editing the
            // mask.
            PasswordBoxPass.Password = "";
        }
        /// <summary>
        /// Stores Password if no asteriks has been added.
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void PasswordBoxPass_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();

            // Empty text and the mask itself are ignored, so the clear on focus and the mask on
            // lost focus never overwrite the stored temporary password.
            if (PasswordBoxPass.Password != "" && PasswordBoxPass.Password != "********")
                loc.CamerasTab.TmpDefaultPassword = PasswordBoxPass.Password;
        }
    }
}
