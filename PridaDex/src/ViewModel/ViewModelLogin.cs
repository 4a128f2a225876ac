/*
 * Checks the password typed on the login screen. When the LoadLast setting is false the password
 * must match the built-in default. Otherwise it must equal the server password held by the
 * system-tab view model.
 */
using System.Windows;
using PridaDex.Properties;
using NLog;

namespace PridaDex.ViewModel
{
    public class ViewModelLogin : ViewModelController
    {
        private const string DEFAULT_PASSWORD = "admin";

        private ViewModelLocator m_locator;
        private string m_password = "";
        private bool b_isIconVisible;

        public string Password
        {
            get
            {
                return m_password;
            }
            set
            {
                m_password = value;
                RaisePropertyChanged("Password", false);
            }
        }

        public bool IsIconVisible
        {
            get { return b_isIconVisible; }
            set { b_isIconVisible = value; RaisePropertyChanged("IsIconVisible", false); }
        }

        public ViewModelLogin()
        {
            // Fetches the shared locator from application resources under the key Locator. This
            // needs a running Application with that resource defined, or FindResource throws.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

        }

        public bool CheckPassword()
        {
            bool bRet = false;
            // The setting is unboxed directly, so LoadLast must hold a bool or the cast throws.
            bool bLoadLast = (bool)Settings.Default["LoadLast"];

            if (!bLoadLast)
            {
                bRet = (Password == DEFAULT_PASSWORD);
            }
            else
            {
                bRet = (m_locator.ViewModelSystemTab.ServerPassword == Password);
            }

            return bRet;
        }
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
