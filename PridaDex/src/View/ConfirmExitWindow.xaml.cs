/*
 * Confirmation panel for exiting: while visible it applies Utils' fade-to-black effect, removing
 * it once hidden, and its cancel button hides the panel by clearing ShowConfirmExit on the main
 * view model's window manager.
 */
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;
using NLog;
using System.Windows;
using System.Windows.Controls;

namespace PridaDex.View
{
    /// <summary>
    /// Interaction logic for ConfirmExitWindow.xaml
    /// </summary>
    public partial class ConfirmExitWindow : UserControl
    {
        public ConfirmExitWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            this.IsVisibleChanged += Control_IsVisibleChanged;
            m_logger.Info("Ends");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // A new ViewModelLocator is built on each click just to reach Main and its
            // WindowManager.
            ViewModelLocator vml = new ViewModelLocator();
            vml.Main.WindowManager.ShowConfirmExit = false;
        }      

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                Utils.applyFadeToBlackEffect();
            }
            else
            {
                Utils.removeFadeToBlackEffect();
            }
        }
        /// <summary>
        /// Static, so it exists before the constructor's first log call.
        /// </summary>
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
