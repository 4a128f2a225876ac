using System;
using System.Windows;
using System.Windows.Data;

namespace PridaDex.View.Converters
{
    /// <summary>
    /// Multi-binding converter that returns value[0] only when value[1] is true and otherwise
    /// returns true; (false, true) yields false, while (false, false) yields true.
    /// </summary>
    public sealed class BoolWithCheckConditionConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // Both bound values must be bools, and at least two must be supplied for these casts.
            bool toggle = (bool)value[0];
            bool check = (bool)value[1];
            
                return (check ? toggle : true);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
