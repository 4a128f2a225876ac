/*
 * Shows the result of each compatibility check as a list row, with a green check mark when it
 * passes and a red exit icon when it fails. The constructor reads the shared icon geometries and
 * sets the colours; Init must be called afterwards to refresh the compatibility view model and
 * fill the list. While the control is visible the rest of the application is faded to black. OK
 * closes it by clearing the window manager's flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NLog;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;


namespace PridaDex.View
{
    /// <summary>
    /// Interaction logic for CompatibilityWindow.xaml
    /// </summary>
    public partial class CompatibilityWindow : UserControl
    {
        /// <summary>
        /// One logger for the class, shared by all instances.
        /// </summary>
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        ViewModelLocator m_locator;
        Geometry m_pathVersionCompatible;
        Geometry m_pathVersionIncompatible;
        SolidColorBrush m_colorVersionCompatible;
        SolidColorBrush m_colorVersionIncompatible;

        public CompatibilityWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            // FindResource throws if no "Locator" resource exists, so the application resources
            // must be loaded before this control is built.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            // The "as" casts leave these fields null if a resource exists but is not a Geometry.
            m_pathVersionCompatible = Application.Current.FindResource("GeometryIconCheckMark") as Geometry;       
            m_pathVersionIncompatible = Application.Current.FindResource("GeometryExit") as Geometry;
            m_colorVersionCompatible = Brushes.Green;
            m_colorVersionIncompatible = Brushes.Red;

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Control_IsVisibleChanged);      
            m_logger.Info("Ends");
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisible is a bool property, so NewValue can be cast directly.
            if ((bool)e.NewValue)
                Utils.applyFadeToBlackEffect();
            else
                Utils.removeFadeToBlackEffect();           
        }

        public void Init()
        {
            m_logger.Info("Starts");
            

            // The view model is refreshed first so the dictionary read below holds current
            // results.
            m_locator.CompatibilityTab.Init();

            System.Collections.Generic.Dictionary<ViewModelCompatibilityTab.CompatibilityType, ViewModelCompatibilityTab.CompatibilityInfo> infos = 
                m_locator.CompatibilityTab.CompatibilityInfos;

            // Rows follow the dictionary's enumeration order and are added after any rows already
            // in the list.
            foreach (ViewModelCompatibilityTab.CompatibilityInfo ci in infos.Values)
            {
                IxdalinListBoxItem item = new IxdalinListBoxItem();
                // Rows are for display only and take no keyboard focus.
                item.Focusable = false;

                if (ci.IsCompatible)
                {
                    item.Content = ci.TextCompatible;
                    item.PathData = m_pathVersionCompatible;
                    item.PathColor = m_colorVersionCompatible;
                }

                else
                {
                    item.Content = ci.TextIncompatible;
                    item.PathData = m_pathVersionIncompatible;
                    item.PathColor = m_colorVersionIncompatible;
                }

                // The icon is made visible for every row, whether it passes or fails.
                item.PathVisibility = System.Windows.Visibility.Visible;

                CompatibilityListBox.Items.Add(item);
            }

            m_logger.Info("Ends");
        }



        private void OK_Click(object sender, RoutedEventArgs e)
        {
            m_locator.Main.WindowManager.ShowCompatibilityWindow = false;
        }
    }
}
