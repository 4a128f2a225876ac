/*
 * Asks whether an existing file should be overwritten when saving a scene. Yes saves the file and
 * opens the configurator, then hides this prompt. No only hides it. While the prompt is visible,
 * only the save scene control under it is faded, not the whole application.
 */
using System.Windows;
using System.Windows.Controls;
using NLog;
using PridaDex.ViewModel;
using PridaDex.View.HelpersViews;


namespace PridaDex.View
{
    /// <summary>
    /// Interaction logic for ConfirmationOverwriteFileWindow.xaml
    /// </summary>
    public partial class ConfirmationOverwriteFileWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        ViewModelLocator m_locator;

        public ConfirmationOverwriteFileWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            // Throws if the "Locator" resource is missing, so application resources must be loaded
            // first.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Control_IsVisibleChanged);
            m_logger.Info("Ends");
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            m_locator.Main.WindowManager.ShowConfirmationOverwriteFileWindow = false;
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            // The save runs before the flag is cleared, so the prompt stays up until the save call
            // returns.
            m_locator.Main.WindowManager.SaveSceneInstance.SaveFileAndOpenConfigurator();

            m_locator.Main.WindowManager.ShowConfirmationOverwriteFileWindow = false;
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Takes the save scene instance from the window manager each time, so it dims
            // whichever instance is current when visibility changes.
            if ((bool)e.NewValue)
                Utils.applyFadeToBlackEffectToAControl(m_locator.Main.WindowManager.SaveSceneInstance);
            else
                Utils.removeFadeToBlackEffectToAControl(m_locator.Main.WindowManager.SaveSceneInstance);           
        }
    }
}
