/*
 * Holds the two camera lists behind the cameras tab: the cameras the detector found and the
 * cameras chosen for stitching, along with the default credentials applied to them. Init creates
 * the detector and must run before scanning, adding or resetting, because it provides the lock
 * object and the found-camera collection. Changes to the stitching list are made under the
 * detector's CameraListLock. When a camera appears in the found list, the timer of the matching
 * stitching entry starts. The close-window actions are set from outside and are invoked after a
 * successful add.
 */
using PridaDex.Model;
using PridaDex.View.HelpersViews;
using Solrovio;
using Solrovio.Helper;
using Solrovio.Model;
using GalaSoft.MvvmLight.Command;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace PridaDex.ViewModel
{
    public class ViewModelCamerasTab : ViewModelController
    {

        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        ViewModelLocator m_locator;
        public Action CloseAddCameraWindowAction { get; set; }
        public Action CloseAddManuallyCameraWindowAction { get; set; }
        public RelayCommand<bool> ChangeCredentialsWithDefaultCommand { get; set; }
        public RelayCommand ScanCameraCommand { get; set; }
        public RelayCommand<string> RemoveCameraCommand { get; set; }

        /// <summary>
        /// Detector that supplies the found-camera list and the lock; created in Init.
        /// </summary>
        GARTEVO _vms;
        /// <summary>
        /// The detector's lock object, shared so that this class and the detector guard the lists
        /// with the same monitor.
        /// </summary>
        public object CameraListLock;
        /// <summary>
        /// Set to the detector's m_cameras in Init; OnCamerasChanged watches it.
        /// </summary>
        public ObservableCollection<IxdalinCamera> Cameras { get; set; }

        ObservableCollection<IxdalinCameraDataGridItem> m_camerasToStitch;
        public ObservableCollection<IxdalinCameraDataGridItem> CamerasToStitch
        {
            get
            {
                return m_camerasToStitch;
            }
            set
            {
                m_camerasToStitch = value;
                RaisePropertyChanged("CamerasToStitch", true);
            }
        }

        List<ComboBoxItemString> m_streams = new List<ComboBoxItemString>() {
            new ComboBoxItemString("Stream 1"),
            new ComboBoxItemString("Stream 2"),
            new ComboBoxItemString("Stream 3")
        };

        public List<ComboBoxItemString> Streams
        {
            get
            {
                return m_streams;
            }
            set
            {
                m_streams = value;
                RaisePropertyChanged("Streams", true);
            }
        }


        string m_defaultUserName = "";

        public string DefaultUsername
        {
            get
            {
                return m_defaultUserName;
            }
            set
            {
                m_defaultUserName = value;
                RaisePropertyChanged("DefaultUsername", true);
            }
        }

        string m_defaultPassword = "";

        public string DefaultPassword
        {
            get
            {
                return m_defaultPassword;
            }
            set
            {
                m_defaultPassword = value;
                RaisePropertyChanged("DefaultPassword", true);
            }
        }

        string m_tmpDefaultUserName = "";

        public string TmpDefaultUsername
        {
            get
            {
                return m_tmpDefaultUserName;
            }
            set
            {
                m_tmpDefaultUserName = value;
                RaisePropertyChanged("TmpDefaultUsername", true);
            }
        }

        string m_tmpDefaultPassword = "";

        public string TmpDefaultPassword
        {
            get
            {
                return m_tmpDefaultPassword;
            }
            set
            {
                m_tmpDefaultPassword = value;
                RaisePropertyChanged("TmpDefaultPassword", true);
            }
        }

        bool b_areDefaultCredentialsSet = false;

        public bool AreDefaultCredentialsSet
        {
            get
            {
                return b_areDefaultCredentialsSet;
            }
            set
            {
                b_areDefaultCredentialsSet = value;
                RaisePropertyChanged("AreDefaultCredentialsSet", true);
            }
        }

        bool b_tmpAreDefaultCredentialsSet = false;

        public bool TmpAreDefaultCredentialsSet
        {
            get
            {
                return b_tmpAreDefaultCredentialsSet;
            }
            set
            {
                b_tmpAreDefaultCredentialsSet = value;
                RaisePropertyChanged("TmpAreDefaultCredentialsSet", true);
            }
        }

        /// <summary>
        /// Sets up the commands and an empty stitching list; the detector is not created until
        /// Init.
        /// </summary>
        public ViewModelCamerasTab()
        {
            // Relay Command
            ScanCameraCommand = new RelayCommand(ScanCameras);
            ChangeCredentialsWithDefaultCommand = new RelayCommand<bool>(ChangeCredentialsWithDefault);
            RemoveCameraCommand = new RelayCommand<string>(removeCameraToStitch);

            // Initialization
            m_camerasToStitch = new ObservableCollection<IxdalinCameraDataGridItem>();
            DefaultUsername = "";
            DefaultPassword = "";
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
        }

        /// <summary>
        /// Init the ViewModelCamerasTab instance
        /// </summary>
        public void Init()
        {
            m_logger.Info("Starts");
            _vms = new GARTEVO();
            CameraListLock = _vms.CameraListLock;
            Cameras = _vms.m_cameras;

            // Subscribe to collection changes in order to maintain all images up to date
            Cameras.CollectionChanged += OnCamerasChanged;
            m_logger.Info("End");
        }


        /// <summary>
        /// Ends detection before clearing, so the new scan starts from an empty found list.
        /// </summary>
        public void ScanCameras()
        {
            _vms.endDetection();
            _vms.clear();
            _vms.startDetection();
        }

        /// <summary>
        /// Clones each selected camera and skips a clone whose UUIDFromIP is already in the
        /// stitching list, so picking the same camera twice adds one entry. New entries get the
        /// default credentials, read through a new ViewModelLocator's CamerasTab. The window is
        /// closed afterwards, so CloseAddCameraWindowAction must be set.
        /// </summary>
        public void AddSelectedCamerasToStitch(IEnumerable<IxdalinCamera> selectedCameras)
        {
            IxdalinCameraQueue.Resume();
            foreach (var camera in selectedCameras)
            {
                var clone = new IxdalinCamera(camera);
                var containsCamera = (from cam in m_camerasToStitch
                                      where cam.IxdalinCamera.UUIDFromIP == clone.UUIDFromIP
                                      select cam).Any();

                if (!containsCamera)
                {
                    clone.setUsername(new ViewModelLocator().CamerasTab.DefaultUsername);
                    clone.setPassword(new ViewModelLocator().CamerasTab.DefaultPassword);
                    // The detector's thread reads the stitch list under the same lock.
                    lock (CameraListLock)
                    {
                        m_camerasToStitch.Add(new IxdalinCameraDataGridItem(clone));
                    }
                }
            }
            Utils.removeFadeToBlackEffect();
            CloseAddCameraWindowAction();
        }

        /// <summary>
        /// Adds a camera by name and IPv4 address to the found cameras. Returns the dictionary key
        /// of the reason when it is refused, else null.
        /// </summary>
        public string AddCameraManually(string name, string ipAddress)
        {
            System.Net.IPAddress ip;
            if (ipAddress.Split('.').Length != 4 || !System.Net.IPAddress.TryParse(ipAddress, out ip))
                return "IP_ADDRESS";
            // The stitching list is checked first, so an address found in both lists reports the
            // stitching reason.
            if (m_camerasToStitch.Any(cam => cam.IPAddress == ipAddress))
                return "CAMERA_ALREADY_IN_STITCHING_LIST";
            // The found list is read under the lock the detector shares.
            lock (CameraListLock)
            {
                if (Cameras.Any(cam => cam.IPAddress == ipAddress))
                    return "CAMERA_ALREADY_IN_RESCAN_LIST";
            }
            _vms.AddCamera(name, ipAddress);
            CloseAddManuallyCameraWindowAction();
            return null;
        }

        /// <summary>
        /// Only additions matter here: for each new camera, the first stitching entry with the same
        /// UUID starts its timer, and removals or resets are ignored.
        /// </summary>
        private void OnCamerasChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            lock (CameraListLock)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (IxdalinCamera cam in e.NewItems)
                    {
                        foreach (var item in m_camerasToStitch)
                        {
                            if (item.UUID == cam.UUID)
                            {
                                item.StartTimer();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first entry with that UUID and does nothing when none matches. The
        /// entry is cleaned before removal, and only RemoveAt runs under the lock.
        /// </summary>
        public void removeCameraToStitch(string uuid)
        {
            m_logger.Debug("Starts");
            for (int i = 0; i < m_camerasToStitch.Count; i++)
            {
                if (m_camerasToStitch[i].UUID == uuid)
                {
                    m_logger.Debug("Camera Found::" + m_camerasToStitch[i].IPAddress);
                    m_logger.Debug("Camera Counter Before Removal::" + m_camerasToStitch.Count);
                    m_camerasToStitch[i].Clean();
                    lock (CameraListLock)
                    {
                        m_camerasToStitch.RemoveAt(i);
                    }
                    m_logger.Debug("Camera Counter After Removal::" + m_camerasToStitch.Count);
                    break;
                }
            }
            m_logger.Debug("Ends");
        }

        public void EndDetection()
        {
            m_logger.Info("End detection");
            _vms.endDetection();
        }

        /// <summary>
        /// Stops and empties the camera queue, then pre-cleans every stitching camera before any
        /// entry is cleaned. Last, it clears the list under the lock and blanks the default and
        /// temporary credentials.
        /// </summary>
        public void DefaultValues()
        {
            m_logger.Info("Reset values");
            IxdalinCameraQueue.Stop();
            IxdalinCameraQueue.Clean();
            foreach (var camera in m_camerasToStitch)
            {
                camera.IxdalinCamera.PreClean();
            }
            foreach (var camera in m_camerasToStitch)
            {
                camera.Clean();
            }
            lock (CameraListLock)
            {
                m_camerasToStitch.Clear();
            }
            DefaultPassword = "";
            DefaultUsername = "";
            TmpDefaultPassword = "";
            TmpDefaultUsername = "";
            AreDefaultCredentialsSet = false;
        }

        /// <summary>
        /// True when no stitching entry has a username or password, including when the list is
        /// empty; one non-empty field makes it false.
        /// </summary>
        public bool AreCrendentialsEmpty()
        {
            foreach (var cam in m_camerasToStitch)
            {
                if (cam.Username != "" || cam.Password != "")
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Entries with both fields empty always take the defaults, and the rest are overwritten
        /// only when overrideCrendetials is true. For example, an entry with user admin and an
        /// empty password keeps both values when it is false. Afterwards the confirmation flag is
        /// cleared through a new ViewModelLocator's Main.
        /// </summary>
        public void ChangeCredentialsWithDefault(bool overrideCrendetials)
        {
            foreach (var cam in m_camerasToStitch)
            {
                if (cam.Username == "" && cam.Password == "")
                {
                    cam.Username = DefaultUsername;
                    cam.Password = DefaultPassword;
                }
                else if (overrideCrendetials)
                {
                    cam.Username = DefaultUsername;
                    cam.Password = DefaultPassword;
                }
            }
            var locator = new ViewModelLocator();
            locator.Main.WindowManager.ShowConfirmationDefaultCredentialsWindow = false;
        }

        /// <summary>
        /// Calls Clean on the detector, whereas EndDetection calls its endDetection.
        /// </summary>
        public void EndVMSDetection()
        {
            m_logger.Info("Cleaning vms");
            _vms.Clean();
        }
    }
}
