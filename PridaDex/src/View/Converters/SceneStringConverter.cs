/*
 * Turns a bool into a scene label for bindings: false gives the linear label and true the
 * spherical one, each built from strings in the PridaDex.View.dictionary resources of the running
 * assembly. Only one-way use is supported, as ConvertBack returns UnsetValue.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows;
using System.Resources;
using System.Reflection;
using NLog;

namespace PridaDex.View.Converters
{
    public sealed class SceneStringConverter : IValueConverter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                bool val = (bool)value;
                string[] ret = new string[2];
                // A new ResourceManager is created and all three strings are looked up on every
                // conversion, using the current UI culture since no culture is passed to
                // GetString.
                ResourceManager rm = new ResourceManager("PridaDex.View.dictionary", Assembly.GetExecutingAssembly());
                string linearStr = rm.GetString("LINEAR");
                string sphericalStr = rm.GetString("SPHERICAL");
                string sceneStr = rm.GetString("SCENE");
                ret[0] = linearStr + " " + sceneStr;
                ret[1] = sphericalStr + " " + sceneStr;

                if (!val)
                {
                    return ret[0];
                }
                else
                {
                    return ret[1];
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
