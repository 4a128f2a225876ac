/*
 * Shows the About panel as a user control: while visible it darkens the rest of the window through
 * Utils' fade effect, and its cancel button hides it by clearing ShowAbout on the main view
 * model's window manager.
 */
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;
using NLog;
using System.Windows;
using System.Windows.Controls;

namespace PridaDex.View
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : UserControl
    {
        public About()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            this.IsVisibleChanged += Control_IsVisibleChanged;
            m_logger.Info("Ends");
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the new IsVisible value, so the fade follows each show and hide.
            if ((bool)e.NewValue == true)
            {
                Utils.applyFadeToBlackEffect();
            }
            else
            {
                Utils.removeFadeToBlackEffect();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator vml = new ViewModelLocator();
            vml.Main.WindowManager.ShowAbout = false;
        }
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
