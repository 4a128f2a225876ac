using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View.AppConfigTab
{
    /// <summary>
    /// A UserControl for the Application Config Tab which holds buttons for options, about page, and exit.
    /// </summary>
    public partial class AppConfigTab : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Constructor
        /// </summary>
        public AppConfigTab()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            m_logger.Info("Ends");
        }
        /// <summary>
        /// Clicked on About button, shows about window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void About_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            loc.Main.WindowManager.ShowAbout = true;
        }
        /// <summary>
        /// Clicked on Options button. Shows options window.
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Options_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            loc.Main.WindowManager.ShowOptions = true;
        }

        /// <summary>
        /// Close the app by clicking on the exit button.
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            // Exit closes the main window rather than shutting down the application directly.
            loc.Main.MainWindow.Close();
        }

        private void UserControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from reaching the window-level mouse-up handler,
            // so a click inside the menu does not close it.
            e.Handled = true; // this prevents the global mouse up from firing (we don't want to close the menu ourselves)
        }

    }
}
