/*
 * Code-behind for the support-package overlay. Each time it becomes visible it dims the rest of
 * the interface with the shared fade-to-black effect and asks the preview-tab view model to create
 * a support package; hiding it removes the fade. Its OK button sets the window manager's
 * ShowSupportPackage flag to false, the same flag the preview tab's button sets to true.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;

using System.IO.Compression; // Compress
using NLog; // Logger


namespace PridaDex.View
{
    /// <summary>
    /// Lógica de interacción para SupportPackageWindow.xaml
    /// </summary>
    public partial class SupportPackageWindow : UserControl
    {
        #region Constructors
        public SupportPackageWindow()
        {
            m_logger.Info("Starts");

            InitializeComponent();

            this.IsVisibleChanged += Control_IsVisibleChanged;

            m_logger.Info("Ends");
        }
        #endregion

        #region Private methods
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator locator = new ViewModelLocator();
            // The flag is reached through a new ViewModelLocator instance rather than the
            // "Locator" application resource.
            locator.Main.WindowManager.ShowSupportPackage = false;
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                // The fade is applied before package creation starts, and creation runs again on
                // every show.
                PridaDex.View.HelpersViews.Utils.applyFadeToBlackEffect();
                ViewModelLocator locator = new ViewModelLocator();
                locator.PreviewTab.createSupportPackage();
            }
            else
            {
                PridaDex.View.HelpersViews.Utils.removeFadeToBlackEffect();
            }
        }
        #endregion

        #region Attributes
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
    }
}
