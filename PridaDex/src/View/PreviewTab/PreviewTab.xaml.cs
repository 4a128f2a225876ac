/*
 * Code-behind for the preview tab. The constructor takes the view-model locator from the "Locator"
 * application resource; the support-package button sets ShowSupportPackage to true on the window
 * manager, the flag SupportPackageWindow sets back to false. UpdateBindings builds the
 * configurator button's IsEnabled binding in code and must be called from outside, after
 * construction, since it reads m_locator.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;

using System.IO.Compression; // Compress
using NLog; // Logger

namespace PridaDex.View.PreviewTab
{
    /// <summary>
    /// Lógica de interacción para PreviewTab.xaml
    /// </summary>
    public partial class PreviewTab : UserControl
    {
        #region Constructors
        public PreviewTab()
        {
            m_logger.Info("Starts");

            InitializeComponent();

            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            m_logger.Info("Ends");
        }
        #endregion

        #region Private methods
        private void CreateSupportPackage_Click(Object sender, RoutedEventArgs e)
        {
            ViewModelLocator locator = new ViewModelLocator();
            locator.Main.WindowManager.ShowSupportPackage = true;
        }
        #endregion

        #region method public that need to be done because binding doesn't work when use other control inside an user control
        /// <summary>
        /// Combines CurrentLayoutTab.IsThereCamerasSelected and AppConfigTab.IsSphericalActive into
        /// one value through BoolWithCheckConditionConverter. The order in which the bindings are
        /// added sets the order of the values the converter receives: index 0 is the camera
        /// selection, index 1 the spherical state. Calling it again replaces the earlier IsEnabled
        /// binding.
        /// </summary>
        public void UpdateBindings()
        {
            System.Windows.Data.Binding bindingCamerasSelected = new System.Windows.Data.Binding();
            bindingCamerasSelected.Path = new PropertyPath("IsThereCamerasSelected");
            bindingCamerasSelected.Source = m_locator.CurrentLayoutTab;

            System.Windows.Data.Binding bindingSphericalActive = new System.Windows.Data.Binding();
            bindingSphericalActive.Path = new PropertyPath("IsSphericalActive");
            bindingSphericalActive.Source = m_locator.AppConfigTab;

            System.Windows.Data.MultiBinding multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(bindingCamerasSelected);
            multiBinding.Bindings.Add(bindingSphericalActive);
            // OneWay: changes in either source update the button; the button never writes back.
            multiBinding.Mode = BindingMode.OneWay;
            multiBinding.Converter = new PridaDex.View.Converters.BoolWithCheckConditionConverter();
            ConfiguratorButton.SetBinding(Control.IsEnabledProperty, multiBinding);
        }
        #endregion

        #region Attributes
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        private ViewModelLocator m_locator;
        #endregion
    }
}
