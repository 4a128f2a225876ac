using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View.Converters
{
    /// <summary>
    /// Colours a menu button: the selected brush when the selected tab is the button's tab (the
    /// converter parameter), the default brush otherwise. The CONFIG button follows the open
    /// config panel instead, which is why opening it raises TypeSelectedTab.
    /// </summary>
    public sealed class SelectedTabToBrushConverter : IValueConverter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private SolidColorBrush defaultBrush = (SolidColorBrush)Application.Current.FindResource("BrushPrimaryBlue75Trans60PerCent");
        private LinearGradientBrush selectedBrush = (LinearGradientBrush)Application.Current.FindResource("BrushScrollViewerButtonGradient");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                MainViewModel.TabType tab = (MainViewModel.TabType)parameter;
                bool isSelected = (tab == MainViewModel.TabType.CONFIG) ? new ViewModelLocator().Main.ShowConfig : (MainViewModel.TabType)value == tab;
                return isSelected ? (Brush)selectedBrush : defaultBrush;
            }
            catch (Exception e)
            {
                logger.Error("SelectedTabToBrushConverter::Exception::" + e.Message);
                return defaultBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
