/*
 * Combines two bound booleans into one visibility: Visible only when both are true. Errors are
 * logged and also give Collapsed, so the element is hidden rather than the binding failing.
 */
using NLog;
using System;
using System.Windows;
using System.Windows.Data;


namespace PridaDex.View.Converters
{
    public sealed class MultipleBoolToVisibilityConverter : IMultiValueConverter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array or one with fewer than two items also ends in the catch below. Any
            // items after the second are ignored.
            try
            {
                // Visible only when both of the first two values are true; anything else, or a bad
                // cast, gives Collapsed.
                bool v0 = (bool)value[0];
                bool v1 = (bool)value[1];

                if (v0)
                {
                    if (v1)
                    {
                        return Visibility.Visible;
                    }
                }
               
                return Visibility.Collapsed;

            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Converting back is not supported, so bindings that use this converter must not write
        /// back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
