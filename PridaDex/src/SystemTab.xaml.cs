/*
 * Code-behind for a settings tab that reaches its view models through the application-wide
 * "Locator" resource. On the first Loaded event it points six tooltips at the text boxes they
 * describe, hands them to the system-tab view model, and fills a list with one row per
 * compatibility check. The password box shows a mask while unfocused and the stored password while
 * focused, and only real edits are written back to the view model. Pressing Tab in an open combo
 * box moves its selection instead of moving focus.
 */
using PridaDex.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NLog; // Logger

namespace PridaDex
{
    /// <summary>
    /// Lógica de interacción para SystemTab.xaml
    /// </summary>
    public partial class SystemTab : UserControl
    {
        #region Constructors
        public SystemTab()
        {
            m_logger.Info("Starts");

            InitializeComponent();

            // The locator is fetched here so handlers that use m_locator have it from construction
            // on; SystemTab_Loaded fetches it again during first-time setup.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            this.Loaded += SystemTab_Loaded;

            m_logger.Info("Ends");
        }
        #endregion

        #region Private methods
        private void SystemTab_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once, for example each time the control re-enters the
            // visual tree; without this guard InitCompatibility would append a second set of list
            // items.
            if (b_hasAlreadyBeenInit == false)
            {
                m_logger.Info("Starts");

                b_hasAlreadyBeenInit = true;
                m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

                // Each tooltip is tied to its text box before being passed to the view model, so
                // the tooltips it receives are already anchored.
                WidthToolTip.PlacementTarget = WidthTextBox;
                HeightToolTip.PlacementTarget = HeightTextBox;
                GopSizeToolTip.PlacementTarget = GOPSizeTextBox;
                RTSPPortToolTip.PlacementTarget = RTSPPortTextBox;
                BitrateToolTip.PlacementTarget = BitrateTextBox;
                OnvifPortToolTip.PlacementTarget = OnvifPortTextBox;
                m_locator.ViewModelSystemTab.Init(WidthToolTip, HeightToolTip, GopSizeToolTip, RTSPPortToolTip, BitrateToolTip, OnvifPortToolTip);

                InitCompatibility();

                m_logger.Info("Ends");
            }
        }

        private void ComboBox_KeyDown(Object sender, KeyEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // With the drop-down open, Tab steps to the next item and wraps: with 3 items and
            // index 2 selected, (2 + 1) % 3 gives 0. Setting Handled keeps Tab from also moving
            // focus.
            if (e.Key == Key.Tab && combo.IsDropDownOpen == true)
            {
                combo.SelectedIndex = (combo.SelectedIndex + 1) % combo.Items.Count;
                e.Handled = true;
            }
        }

        private void OpenCompatibilityButton_Click(Object sender, RoutedEventArgs e)
        {
            m_locator.Main.WindowManager.ShowCompatibilityWindow = true;
        }

        private void PasswordBoxPass_GotFocus(object sender, RoutedEventArgs e)
        {
            // Putting the real password in the box raises PasswordChanged, but the check there
            // finds it equal to the stored value and writes nothing back.
            PasswordBoxPass.Password = m_locator.ViewModelSystemTab.ServerPassword;
        }

        private void PasswordBoxPass_LostFocus(object sender, RoutedEventArgs e)
        {
            // The mask replaces the text when focus leaves; PasswordChanged ignores this exact
            // string, so the stored password is not overwritten with it.
            PasswordBoxPass.Password = "********";
        }

        private void PasswordBoxPass_PasswordChanged(object sender, RoutedEventArgs e)
        {
            string input = PasswordBoxPass.Password;
            // Only text that is neither the mask nor the value already stored counts as a user
            // edit and is pushed to the view model.
            if (input != "********" && m_locator.ViewModelSystemTab.ServerPassword != PasswordBoxPass.Password)
            {
                m_locator.ViewModelSystemTab.ServerPassword = PasswordBoxPass.Password;
            }
            
        }

        /// <summary>
        /// CompatibilityTab.Init runs first so CompatibilityInfos is filled before it is read. Each
        /// entry becomes a non-focusable list item: compatible entries get their compatible text
        /// with the green check-mark geometry, others their incompatible text with the red invalid
        /// geometry. Items are appended, never cleared, so each call adds a full new set.
        /// </summary>
        public void InitCompatibility()
        {
            System.Windows.Media.Geometry checkMarkGeometry = Application.Current.FindResource("GeometryIconCheckMark") as System.Windows.Media.Geometry;
            System.Windows.Media.Geometry invalidGeometry = Application.Current.FindResource("GeometryIconInvalid") as System.Windows.Media.Geometry;

            System.Windows.Media.SolidColorBrush greenBrush = System.Windows.Media.Brushes.Green;
            System.Windows.Media.SolidColorBrush redBrush = System.Windows.Media.Brushes.Red;

            m_locator.CompatibilityTab.Init();
            Dictionary<ViewModelCompatibilityTab.CompatibilityType, ViewModelCompatibilityTab.CompatibilityInfo> infos = m_locator.CompatibilityTab.CompatibilityInfos;
            foreach (ViewModelCompatibilityTab.CompatibilityInfo info in infos.Values)
            {
                View.HelpersViews.IxdalinListBoxItem item = new View.HelpersViews.IxdalinListBoxItem();
                // Keeps keyboard focus from stopping on rows that only report a result.
                item.Focusable = false;
                if (info.IsCompatible == true)
                {
                    item.Content = info.TextCompatible;
                    item.PathData = checkMarkGeometry;
                    item.PathColor = greenBrush;
                }
                else
                {
                    item.Content = info.TextIncompatible;
                    item.PathData = invalidGeometry;
                    item.PathColor = redBrush;
                }
                item.PathVisibility = System.Windows.Visibility.Visible;
                CompatibilityListBox.Items.Add(item);
            }
        }
        #endregion

        #region Attributes
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        private ViewModelLocator m_locator;
        /// <summary>
        /// Set once by SystemTab_Loaded so its setup runs on the first load only.
        /// </summary>
        private bool b_hasAlreadyBeenInit = false;
        private bool passEmpty = true;
        #endregion
    }
}
