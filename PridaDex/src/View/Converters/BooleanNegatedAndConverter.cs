using System;
using System.Windows;
using System.Windows.Data;

namespace PridaDex.View.Converters
{
    /// <summary>
    /// Multi-binding converter that returns true only when every bound bool is false, so (false,
    /// false) gives true and (false, true) gives false.
    /// </summary>
    public sealed class BooleanNegatedAndConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // Starting at true means an empty value array also yields true.
            bool result = true;

            foreach (bool v in value)
            {
                result = (result && !v);
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
