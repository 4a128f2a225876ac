/*
 * Code-behind for an overlay panel that dims the rest of the interface with a fade-to-black effect
 * while it is visible and removes the effect when it is hidden. Its OK button asks the window
 * manager to open a custom window, passing the keys "NOTIFICATION" and "CONFIGURATION_ACTIVATED",
 * the check-mark geometry resource name and null.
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
    /// Lógica de interacción para NotificationActiveConfigWindow.xaml
    /// </summary>
    public partial class NotificationActiveConfigWindow : UserControl
    {
        #region Constructors
        public NotificationActiveConfigWindow()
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
            // The call goes through a freshly created ViewModelLocator, not the "Locator"
            // application resource used by other views.
            ViewModelLocator locator = new ViewModelLocator();
            locator.Main.WindowManager.OpenCustomWindowWithPath("NOTIFICATION", "CONFIGURATION_ACTIVATED", "GeometryIconCheckMark", null);
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the new IsVisible value, so the effect is applied on show and
            // removed on hide.
            if ((bool)e.NewValue == true)
            {
                PridaDex.View.HelpersViews.Utils.applyFadeToBlackEffect();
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
