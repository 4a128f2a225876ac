/*
 * Holds the app configuration state, chiefly whether the wizard runs in spherical or planar mode,
 * and provides the config menu's exit command. Setting IsSphericalActive refreshes the main tabs,
 * resets the scene data and switches the locator's layout. SetSphericalActiveWithoutChangingMode,
 * used when a loaded scene fixes the mode, only refreshes the tabs.
 */
using System.Windows;
using PridaDex.Properties;
using PridaDex.View.CameraTab;
using Solrovio.Data;
using GalaSoft.MvvmLight.CommandWpf;
using NLog;

namespace PridaDex.ViewModel
{
    public class ViewModelAppConfigTab : ViewModelController
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        ViewModelLocator m_locator;

        private bool b_isSphericalActive;

        public RelayCommand Exit { get; set; }
        public RelayCommand About { get; set; }

        public bool IsSphericalActive
        {
            get { return b_isSphericalActive; }
            // Resetting the scene data and switching layout happen only after the new value is
            // stored and the main tabs are refreshed.
            set
            {
                b_isSphericalActive = value;
                RaisePropertyChanged("IsSphericalActive", true);
                new ViewModelLocator().Main.updateTabs();

                // Force layout tab change when user changes mode inside configurator
                if (m_locator.Main.ShowConfig) m_locator.Main.forceTransition();

                // Adjust change made on render options
                m_locator.Main.SerializedDataManagerProperty.Reset(m_locator.AppConfigTab.IsSphericalActive);
                if (b_isSphericalActive) m_locator.ChangeToSpherical();
                else m_locator.ChangeToPlanar();
            }
        }

        public ViewModelAppConfigTab()
        {
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            Exit = new RelayCommand(exit);
            About = new RelayCommand(about);
        }
        
        /// <summary>
        /// ForceClose is set before Close is called, so it is already true when the window begins
        /// closing.
        /// </summary>
        public void exit()
        {
            logger.Info("User is forcing application close without saving changes");
            FileManager.Instance.ForceClose = true;
            m_locator.Main.MainWindow.Close();
        }

        public void about()
        {
        }

        /// <summary>
        /// Called while loading a scene. It updates the flag and tabs but leaves the scene data and
        /// layout alone; the caller decides whether to switch layouts.
        /// </summary>
        public void SetSphericalActiveWithoutChangingMode(bool isSphericalActive)
        {
            b_isSphericalActive = isSphericalActive;
            RaisePropertyChanged("IsSphericalActive", true);
            new ViewModelLocator().Main.updateTabs();

            // Force layout tab change when user changes mode inside configurator
            if (new ViewModelLocator().Main.ShowConfig) new ViewModelLocator().Main.forceTransition();
        }
    }
}
