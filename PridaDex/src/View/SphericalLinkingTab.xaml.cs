/*
 * Code-behind for the spherical-linking tab. The constructor takes the view-model locator from the
 * "Locator" application resource. UpdateBindings then connects two buttons to CurrentLayoutTab in
 * code: the help and configurator buttons run its OpenHelp and OpenConfigurator commands, and the
 * configurator button is enabled only while IsThereCamerasSelected is true. It must be called
 * after construction, since it reads m_locator.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;

using System.IO.Compression; // Compress
using NLog; // Logger

namespace PridaDex.View
{
    /// <summary>
    /// Lógica de interacción para SphericalLinkingTab.xaml
    /// </summary>
    public partial class SphericalLinkingTab : UserControl
    {
        #region Constructors
        public SphericalLinkingTab()
        {
            m_logger.Info("Starts");

            InitializeComponent();

            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            m_logger.Info("Ends");
        }
        #endregion

        #region method public that need to be done because binding doesn't work when use other control inside an user control
        public void UpdateBindings()
        {
            Binding bindingHelpButton = new Binding();
            bindingHelpButton.Path = new PropertyPath("OpenHelp");
            bindingHelpButton.Source = m_locator.CurrentLayoutTab;

            Binding bindingConfiguratorButton = new Binding();
            bindingConfiguratorButton.Path = new PropertyPath("OpenConfigurator");
            bindingConfiguratorButton.Source = m_locator.CurrentLayoutTab;

            Binding bindingEnableButton = new Binding();
            bindingEnableButton.Path = new PropertyPath("IsThereCamerasSelected");
            bindingEnableButton.Source = m_locator.CurrentLayoutTab;
            // OneWay: the selection state drives the button's enabled state, and the button never
            // writes back.
            bindingEnableButton.Mode = BindingMode.OneWay;

            System.Windows.Data.BindingOperations.SetBinding(HelpButton, Button.CommandProperty, bindingHelpButton);
            System.Windows.Data.BindingOperations.SetBinding(ConfiguratorButton, Button.CommandProperty, bindingConfiguratorButton);
            // This button also has a command bound, and WPF disables a command button while the
            // command's CanExecute is false, so both conditions must allow it to be enabled.
            System.Windows.Data.BindingOperations.SetBinding(ConfiguratorButton, Button.IsEnabledProperty, bindingEnableButton);
        }
        #endregion

        #region Attributes
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        private ViewModelLocator m_locator;
        #endregion
    }
}
