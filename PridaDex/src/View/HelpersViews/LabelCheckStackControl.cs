using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PridaDex.ViewModel;
using Solrovio.Model;

namespace PridaDex.View.HelpersViews
{
    /// <summary>
    /// One camera of the layout tab's camera list: a tick box that adds or removes the camera's
    /// projector and its name, which selects the projector. check and uncheck change the tick
    /// without telling the layout tab.
    /// </summary>
    public class LabelCheckStackControl : UserControl
    {
        private CheckBox m_checkBox = new CheckBox();
        private TextBlock m_name = new TextBlock();
        private IxdalinCamera m_camera;

        public LabelCheckStackControl(IxdalinCamera camera)
        {
            m_camera = camera;
            m_name.Text = camera.Name;
            m_name.Margin = new Thickness(5, 0, 0, 0);
            m_checkBox.VerticalAlignment = VerticalAlignment.Center;

            var panel = new StackPanel { Orientation = Orientation.Horizontal, Background = Brushes.Transparent };
            panel.Children.Add(m_checkBox);
            panel.Children.Add(m_name);
            Content = panel;

            m_checkBox.Click += (sender, e) => Locator.CurrentLayoutTab.OnListChecked(ID, isChecked());
            m_name.MouseLeftButtonUp += (sender, e) => Locator.CurrentLayoutTab.OnListMouseLeftButtonUp(ID);
        }

        private static ViewModelLocator Locator
        {
            get { return (ViewModelLocator)Application.Current.FindResource("Locator"); }
        }

        public IxdalinCamera Camera
        {
            get { return m_camera; }
        }

        /// <summary>
        /// The camera's current UUID (it changes once the camera's streams are known).
        /// </summary>
        public string ID
        {
            get { return m_camera.UUID; }
        }

        public bool IsSelected
        {
            get { return m_name.FontWeight == FontWeights.Bold; }
            set { m_name.FontWeight = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        public void check()
        {
            m_checkBox.IsChecked = true;
        }

        public void uncheck()
        {
            m_checkBox.IsChecked = false;
        }

        public bool isChecked()
        {
            return m_checkBox.IsChecked == true;
        }
    }
}
