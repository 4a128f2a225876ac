/*
 * Turns four bound values into a gap size. The fourth value comes back as a double only when the
 * first is a nonzero double, the second has non-empty text and the third is non-null; every other
 * case gives 0. The conversion works in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace PridaDex.View.Converters
{
    [ValueConversion(typeof(object[]), typeof(double))]
    public class InnerGapConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object Convert(object[] value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Every missing or unset input yields a gap of 0. The array must hold at least four
            // items or indexing throws.
            if (value == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }

            if (value == null)
            {
                return 0.0;
            }

            if (value[0] == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }
            if (value[1] == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }
            if (value[2] == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }
            if (value[3] == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }

            if (value[0] == null)
            {
                return 0.0;
            }
            else if ((double)value[0] == 0.0)
            {
                return 0.0;
            }
            // Only the text form of the second value is checked, so it may be any type: an empty
            // string gives 0, while 0 as a number passes.
            if (value[1] == null || string.IsNullOrEmpty(value[1].ToString()))
            {
                return 0.0;
            }

            // The third value is tested only for null and is not read otherwise.
            if (value[2] == null)
            {
                return 0.0;
            }

            // The fourth value is the gap itself and must be a boxed double.
            return (double)value[3];
        }

        public object[] ConvertBack(
            object value,
            Type[] targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Any binding that tries to write back through this converter gets this exception.
            throw new NotSupportedException();
        }

        #endregion
    }
}
