using NLog;
using System.Windows;
using System.Windows.Controls;
using PridaDex.ViewModel;

namespace PridaDex.View
{
    /// <summary>
    /// A user control for dialogue with a single OK button closing the dialog
    /// </summary>
    public partial class CustomMessageWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        private ViewModelLocator m_locator = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomMessageWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            IsVisibleChanged += Control_IsVisibleChanged;
            // The shared locator is looked up once here so that hiding the dialog can check
            // whether another window is still open before removing the fade.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            m_logger.Info("Ends");
        }
        /// <summary>
        /// Sets the text and header with two different text inputs.
        /// </summary>
        /// <param name="header">header of the window</param>
        /// <param name="text">text of the window</param>
        public void SetText(string header, string text)
        {
            // Only the header and text change; callers set both before showing the dialog, since
            // it keeps the previous values otherwise.
            WindowGroup.Header = header;
            CustomText.Text = text;
        }
        /// <summary>
        /// Clicked on OK button, closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            loc.Main.WindowManager.ShowCustomMessageWindow = false;
        }
        /// <summary>
        /// Fires when Visibility changed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is true when the control becomes visible and false when it is hidden.
            if ((bool)e.NewValue)
            {
                View.HelpersViews.Utils.applyFadeToBlackEffect();
            }
            else if (!m_locator.Main.WindowManager.IsWindowOpened)
                View.HelpersViews.Utils.removeFadeToBlackEffect();
        }
    }
}
