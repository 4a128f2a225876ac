using System;
using System.Windows;
using System.Windows.Data;

namespace PridaDex.View.Converters
{
    /// <summary>
    /// Multi-binding converter that returns true when at least one bound bool is true.
    /// </summary>
    public sealed class BooleanOrConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // Starting at false means an empty array yields false; once result turns true the
            // ternary keeps it true, though every item is still cast to bool.
            bool result =  false;

            foreach(bool v in value)
            {
                result = ( result ? true : v );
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
