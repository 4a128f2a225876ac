/*
 * Code-behind for the cameras tab. The constructor loads the XAML between two log lines. Neither
 * button builds a window itself: each one only sets state on the main view model's WindowManager.
 */
using System.Windows;
using System.Windows.Controls;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View.CameraTab
{
    /// <summary>
    /// The cameras to stitch (ViewModelCamerasTab.CamerasToStitch): credentials, streams, state,
    /// removal; opens AddCameraWindow and the default credentials dialog.
    /// </summary>
    public partial class CamerasTab : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public CamerasTab()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            m_logger.Info("Ends");
        }

        private void AddCameraButton_Click(object sender, RoutedEventArgs e)
        {
            // The add-camera window object already exists, so the click only makes it visible.
            new ViewModelLocator().Main.WindowManager.AddCameraInstance.Visibility = Visibility.Visible;
        }

        private void DefaultCredentialsButton_Click(object sender, RoutedEventArgs e)
        {
            // The click only sets a flag. The window manager acts on that flag to show the default
            // credentials dialog.
            new ViewModelLocator().Main.WindowManager.ShowDefaultCredentialsWindow = true;
        }
    }
}
