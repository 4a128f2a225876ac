using System.Globalization;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    internal static class ApplicationInfo
    {
        /// <summary>
        /// The UI culture of the installed operating system.
        /// </summary>
        public static CultureInfo GetUiCulture()
        {
            return CultureInfo.InstalledUICulture;
        }
    }
}
