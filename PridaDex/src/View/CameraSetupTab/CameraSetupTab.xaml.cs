/*
 * Hosts the camera setup view. The constructor fetches the shared view-model locator. Init sends
 * the viewport's mouse, key and scrollbar events to the InputController singleton and hands the
 * zoom box and scrollbars to the viewport. InitLayoutTab picks a planar or spherical layout from
 * the app configuration. UpdateBindings ties the counters, the tags popup and the add-tag button
 * to the current layout tab, so it belongs after the layout has been chosen.
 */
using PridaDex.ViewModel;
using NLog;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Interaction logic for CameraSetupTab.xaml
    /// </summary>
    public partial class CameraSetupTab : UserControl
    {
        #region Attributes
        // For logging
        private static Logger m_logger = LogManager.GetCurrentClassLogger(); 
        private ViewModelLocator m_locator; 
        #endregion

        #region Methods
        public CameraSetupTab()
        {
            m_logger.Info("Starts");
            // FindResource throws if no "Locator" resource exists, and the cast throws if that
            // resource is of another type.
            m_locator = (ViewModelLocator)System.Windows.Application.Current.FindResource("Locator");
            InitializeComponent();
            m_logger.Info("Ends");
        }
        #endregion

        private void DesignerViewport_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this.MainViewport.ViewportSizeChanged();
        }

        /// <summary>
        /// Must run after InitializeComponent has created the named elements; a second call
        /// subscribes every handler again, so each event would be handled twice.
        /// </summary>
        public void Init()
        {
            // Create Callbacks
            ViewportBorder.MouseWheel += new MouseWheelEventHandler(InputController.Instance.MouseWheel);
            ViewportBorder.MouseDown += new MouseButtonEventHandler(InputController.Instance.MouseDown);
            ViewportBorder.MouseUp += new MouseButtonEventHandler(InputController.Instance.MouseUp);
            ViewportBorder.MouseMove += new MouseEventHandler(InputController.Instance.MouseMove);
            ViewportBorder.MouseLeave += new MouseEventHandler(InputController.Instance.ViewportBorder_MouseLeave);

            // ScrollbarController detaches and reattaches these same InputController handlers
            // while it sets values, so the two places must use the same methods.
            this.HorizontalScroll.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(InputController.Instance.HScrollBar_ValueChanged);
            this.VerticalScroll.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(InputController.Instance.VScrollBar_ValueChanged);
            this.MainViewport.Init(this.ZoomBoxView, this.HorizontalScroll, this.VerticalScroll);

            this.MainViewport.KeyDown += new KeyEventHandler(InputController.Instance.KeyDown);
            this.MainViewport.KeyUp += new KeyEventHandler(InputController.Instance.KeyUp);
        }

        public void InitLayoutTab()
        {
            if (!m_locator.AppConfigTab.IsSphericalActive)
            {
                m_locator.ChangeToPlanar();
            }
            else
            {
                m_locator.ChangeToSpherical();
            }
        }

        public void UpdateBindings()
        {
            #region Bind to Labels
            // Bindings to tag and camera that have been added
            Binding binding = new Binding();
            binding.Path = new System.Windows.PropertyPath("NumberOfCamerasAdded");
            // Source holds the object CurrentLayoutTab returns at this moment; if it later returns
            // another object, these bindings stay on the old one until UpdateBindings runs again.
            binding.Source = m_locator.CurrentLayoutTab;
            BindingOperations.SetBinding(this.CamerasCounterLabel, ContentProperty, binding);

            binding = new Binding();
            binding.Path = new System.Windows.PropertyPath("NumberOfTagsAdded");
            binding.Source = m_locator.CurrentLayoutTab;
            BindingOperations.SetBinding(this.TagsCounterLabel, ContentProperty, binding);

            // Binding to the action that blocks the mouse when there is any action related to save
            Binding bindingShowTagsMenu = new Binding();
            bindingShowTagsMenu.Path = new System.Windows.PropertyPath("ShowTagsMenu");
            bindingShowTagsMenu.Source = m_locator.Main;

            Binding bindingIsThereTagOut = new Binding();
            bindingIsThereTagOut.Path = new System.Windows.PropertyPath("IsThereTagOut");
            bindingIsThereTagOut.Source = m_locator.CurrentLayoutTab;

            // The popup's visibility depends on ShowTagsMenu from the main view model and
            // IsThereTagOut from the layout tab together, merged by the converter.
            MultiBinding result = new MultiBinding();
            result.Bindings.Add(bindingShowTagsMenu);
            result.Bindings.Add(bindingIsThereTagOut);
            result.Mode = BindingMode.OneWay;
            result.Converter = new Converters.MultipleBoolToVisibilityConverter();
            Popup1.SetBinding(System.Windows.UIElement.VisibilityProperty, result);

            // Bindings to buttons
            binding = new Binding();
            binding.Path = new System.Windows.PropertyPath("AddTag");
            binding.Source = m_locator.CurrentLayoutTab;
            binding.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this.AddTagButton, Button.CommandProperty, binding);
            #endregion
        }
    }
}
