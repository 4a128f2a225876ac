/*
 * Hides itself through an action handed to the camera tab view model, which clears both text
 * boxes. OK passes the name and the trimmed IP to that view model; a non-null string back is a
 * refusal, shown as a warning while the window stays open. Cancel only hides the window, so any
 * typed text stays.
 */
using System.Windows;
using System.Windows.Controls;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View
{
    /// <summary>
    /// Adds a camera that the finder did not find, by name and IPv4 address, to the found cameras
    /// of AddCameraWindow.
    /// </summary>
    public partial class AddCameraManuallyWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public AddCameraManuallyWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            new ViewModelLocator().CamerasTab.CloseAddManuallyCameraWindowAction = () =>
            {
                NameTextBox.Text = "";
                IPTextBox.Text = "";
                Visibility = Visibility.Collapsed;
            };
            m_logger.Info("Ends");
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator locator = new ViewModelLocator();
            // Only the IP is trimmed; the name is passed as typed.
            string refusal = locator.CamerasTab.AddCameraManually(NameTextBox.Text, IPTextBox.Text.Trim());
            if (refusal != null)
            {
                locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", refusal, "GeometryIconRisk", this);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
