using System;
using System.Diagnostics;
using System.Linq;
using NLog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PridaDex.ViewModel;

namespace PridaDex.View
{
    /// <summary>
    /// UserControl for the Login Window
    /// </summary>
    public partial class LoginWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        private System.Timers.Timer m_timer = new System.Timers.Timer();
        private ViewModelLocator m_locator = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public LoginWindow()
        {
            m_logger.Info("Starts");
            // The locator is taken before InitializeComponent so it is ready for any handler
            // raised while the XAML loads.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            //Do this first to avoid other tabs from loading first and crashes when not found
            InitializeComponent();
            IsVisibleChanged += Control_IsVisibleChanged;
            Loaded += LoginWindow_Loaded;
            m_logger.Info("Ends");
        }
        /// <summary>
        /// Fires when LoginWindow_Loaded loads
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            m_logger.Info("Starts");
            // Focus is set after a 500 ms delay once loaded, rather than directly in Loaded.
            m_timer.Interval = 500;
            m_timer.Start();
            // Loaded can come more than once, so the handler is taken off before it is added.
            m_timer.Elapsed -= OnTimerElapsed;
            m_timer.Elapsed += OnTimerElapsed;
            // AutoReset false makes the timer fire once per start.
            m_timer.AutoReset = false;
            m_logger.Info("Ends");
        }
        /// <summary>
        /// Fires when m_timer elapsed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so focusing the password
            // box has to go through the UI dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Focus can throw if the control is no longer in the visual tree; the
                    // exception is logged at debug level and ignored.
                    PasswordBoxPass.Focus();
                }
                catch (Exception ex)
                {
                    m_logger.Debug(ex.Message);
                    //The form was removed from visual tree
                }
            }));
        }
        /// <summary>
        /// Clicked on OK button, tries to login and closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Login();
        }
        /// <summary>
        /// The typed password goes to the login view model, which checks it.
        /// </summary>
        private void PasswordBoxPass_PasswordChanged(object sender, RoutedEventArgs e)
        {
            m_locator.LoginWindow.Password = PasswordBoxPass.Password;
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
            m_locator.Main.WindowManager.ShowLoginWindow = false;
        }
        /// <summary>
        /// Function for trying to login with given password in textbox
        /// </summary>
        public void Login()
        {
            // The password check is done by the login view model; this control only reacts to its
            // result.
            if (m_locator.LoginWindow.CheckPassword())
            {
                // On success the error icon is hidden and the window closes; on failure the window
                // stays open and the icon is shown.
                m_locator.LoginWindow.IsIconVisible = false;
                m_locator.Main.WindowManager.ShowLoginWindow = false;
            }
            else
                m_locator.LoginWindow.IsIconVisible = true;
        }
    }
}
