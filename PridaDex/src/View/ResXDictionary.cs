using Infralution.Localization.Wpf;

namespace PridaDex.View
{
    /// <summary>
    /// Text of the View/dictionary resources in the culture the UI is set to.
    /// </summary>
    public static class ResXDictionary
    {
        /// <summary>
        /// An unknown key gives the key itself.
        /// </summary>
        public static string GetTextCurrentLanguage(string key)
        {
            return dictionary.ResourceManager.GetString(key, CultureManager.UICulture) ?? key;
        }
    }
}
