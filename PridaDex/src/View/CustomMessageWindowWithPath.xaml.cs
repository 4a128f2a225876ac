using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View
{
    /// <summary>
    /// A user control for dialogue with a single OK button closing the dialog and a path geometry to illustrate the message.
    /// </summary>
    public partial class CustomMessageWindowWithPath : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        private ViewModelLocator m_locator = null;
        private UserControl m_parent = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomMessageWindowWithPath()
        {
            m_logger.Info("Starts");
            Init();
            m_logger.Info("Ends");
        }

        /// <summary>
        /// Runs InitializeComponent first so the named parts exist before the visibility handler
        /// can use them.
        /// </summary>
        private void Init()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            IsVisibleChanged += Control_IsVisibleChanged;
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            m_logger.Info("Ends");
        }

        /// <summary>
        /// Initializes the data of the window
        /// </summary>
        /// <param name="header">Header of the window</param>
        /// <param name="text">Message of the window</param>
        /// <param name="path">path displayed in the window</param>
        /// <param name="parent">optional parent control</param>
        public void InitData(string header, string text, Geometry path, UserControl parent = null)
        {
            // The parent is stored here and read on each visibility change, so it has to be set
            // before the dialog is shown.
            WindowGroup.Header = header;
            CustomText.Text = text;
            PathImage.Data = path;
            // A null parent means the fade covers the whole application; otherwise only the given
            // control is faded.
            m_parent = parent;
        }
        /// <summary>
        /// Clicked on OK button, closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            m_locator.Main.WindowManager.ShowCustomMessageWithPathWindow = false;
        }
        /// <summary>
        /// Fires when Visibility changed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, the fade goes either on the whole screen or only on the parent control,
            // depending on whether a parent was given.
            if ((bool)e.NewValue)
            {
                if (m_parent == null)
                    View.HelpersViews.Utils.applyFadeToBlackEffect();
                else
                    View.HelpersViews.Utils.applyFadeToBlackEffectToAControl(m_parent);
            }
            else if (!m_locator.Main.WindowManager.IsWindowOpened && m_parent == null)
                View.HelpersViews.Utils.removeFadeToBlackEffect();
            else
                View.HelpersViews.Utils.removeFadeToBlackEffectToAControl(m_parent);
        }
    }
}
