/*
 * Maps a ProjectorDriver Tool value to a brush for bindings: the element whose ConverterParameter
 * equals the bound tool gets the selected gradient brush, and every other one gets the default
 * brush. Both brushes are fetched from application resources once, when the converter is created.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using static PridaDex.View.CameraSetupTab.ProjectorDriver;
using NLog;

namespace PridaDex.View.Converters
{
    public sealed class SelectedEditModeToBrushConverter : IValueConverter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// FindResource throws when a key is not found, so these resources must exist before the
        /// converter is instantiated.
        /// </summary>
        private SolidColorBrush defaultBrush = (SolidColorBrush)Application.Current.FindResource("BrushPrimaryBlue75Trans60PerCent");
        private LinearGradientBrush selectedBrush = (LinearGradientBrush)Application.Current.FindResource("BrushScrollViewerButtonGradient");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                Tool val = (Tool)value;

                if (val == (Tool)parameter)
                {
                    return selectedBrush;
                }
                else
                {
                    return defaultBrush;
                }
            }
            catch (Exception e)
            {
                // A null or non-Tool value or parameter makes a cast throw, which lands here and
                // falls back to the default brush.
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
