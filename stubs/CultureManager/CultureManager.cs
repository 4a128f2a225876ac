// Stand-in for Infralution.Localization.Wpf's CultureManager (not served on NuGet): the UI
// culture of the application. Setting it sets the UI thread's CurrentUICulture, so localized
// text (ResXDictionary) is looked up in the new culture.
using System.Globalization;
using System.Threading;

namespace Infralution.Localization.Wpf
{
    public static class CultureManager
    {
        private static CultureInfo m_uiCulture;

        public static CultureInfo UICulture
        {
            get { return m_uiCulture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                m_uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }
    }
}
