/*
 * Asks the user to confirm use of the default credentials and fades the application to black while
 * it is shown. Cancel hides it by clearing the window manager's flag.
 */
using System.Windows;
using System.Windows.Controls;

using NLog;
using PridaDex.ViewModel;
using PridaDex.View.HelpersViews;

namespace PridaDex.View
{
    /// <summary>
    /// Interaction logic for ConfirmationCredentials.xaml
    /// </summary>
    public partial class ConfirmationDefaultCredentialsWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public ConfirmationDefaultCredentialsWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Control_IsVisibleChanged);
            m_logger.Info("Ends");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // A new ViewModelLocator is built here, not the "Locator" application resource used by
            // the other windows.
            ViewModelLocator vml = new ViewModelLocator();
            vml.Main.WindowManager.ShowConfirmationDefaultCredentialsWindow = false;
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fades the application while the control is visible and restores it when the control
            // is hidden.
            if ((bool)e.NewValue)
                Utils.applyFadeToBlackEffect();
            else
                Utils.removeFadeToBlackEffect();           
        }
    }
}
