/*
 * Code-behind for an options overlay: while it is visible the shared fade-to-black effect dims the
 * rest of the interface, and it is removed once the overlay is hidden. Its OK button sets the
 * window manager's ShowOptions flag to false.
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
    /// Lógica de interacción para OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : UserControl
    {
        #region Constructors
        public OptionsWindow()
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
            // The flag is reached through a freshly created ViewModelLocator rather than the
            // "Locator" application resource.
            locator.Main.WindowManager.ShowOptions = false;
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is the new IsVisible value; true applies the fade and false removes it, so
            // the effect tracks visibility both ways.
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
