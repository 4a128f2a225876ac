namespace Solrovio.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using Ixdalin.VideoSDK.Device;
    using Ixdalin.VideoSDK.GCALib;
    using NLog;

    /// <summary>
    /// GARTEVO camera list class
    /// </summary>
    public class GARTEVO
    {
        /// <summary>
        /// logger
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// m_deviceFinder
        /// </summary>
        private DeviceFinder m_deviceFinder = null;

        /// <summary>
        /// m_cameras
        /// </summary>
        public  ObservableCollection<IxdalinCamera> m_cameras;

        public Object CameraListLock;

        public GARTEVO()
        {
            m_cameras = new ObservableCollection<IxdalinCamera>();
            CameraListLock = new Object();
            m_deviceFinder = new DeviceFinder();
            m_deviceFinder.DeviceDetected += OnDeviceDetected;
            m_deviceFinder.DeviceRemoved += OnDeviceRemoved;
        }

        private void AddCamera(DeviceInfo deviceInfo)
        {
            var newCamera = new IxdalinCamera();

            // Copy the device info to our internal structure:
            newCamera.Name = deviceInfo.Name + " " + deviceInfo.Description;
            newCamera.IPAddress = deviceInfo.IPAddress;
            newCamera.ONVIFDeviceURL = deviceInfo.URL;
            newCamera.ProgID = deviceInfo.ProgID;
            lock (CameraListLock)
            {
                m_cameras.Add(newCamera);
            }
        }
        public void AddCamera( String name, String IPAddress)
        {
            var newCamera = new IxdalinCamera();

            // Copy the device info to our internal structure:
            newCamera.Name = name;
            newCamera.IPAddress = IPAddress;
            newCamera.ONVIFDeviceURL = "http://" + IPAddress + "/onvif/device_service";
            newCamera.ProgID = "GCA.ONVIF.DeviceProxy";
            lock (CameraListLock)
            {
                m_cameras.Add(newCamera);
            }
        }

        /// <summary>
        /// OnDeviceDetected event handler
        /// </summary>
        /// <param name="deviceInfo">Detected device information</param>
        private void OnDeviceDetected(DeviceInfo deviceInfo)
        {
            // Only ONVIF devices are added, on the finder's thread, so a later removal finds them
            if (deviceInfo.ProgID == "GCA.ONVIF.DeviceProxy")
                AddCamera(deviceInfo);
        }

        /// <summary>
        /// OnDeviceRemoved event handler
        /// </summary>
        /// <param name="deviceInfo">Detected device information</param>
        private void OnDeviceRemoved(DeviceInfo deviceInfo)
        {
            lock (CameraListLock)
            {
                foreach (var camera in m_cameras.ToList())
                {
                    if (camera.ONVIFDeviceURL == deviceInfo.URL)
                    {
                        m_cameras.Remove(camera);
                    }
                }
            }
        }

        /// <summary>
        /// Start detection
        /// </summary>
        public void startDetection()
        {
            // Enable duplicated IP detection
            m_deviceFinder.EnableDuplicateIP = true;
            m_deviceFinder.StartDetect(0);

        }

        /// <summary>
        /// end detection
        /// </summary>
        public void endDetection()
        {
            m_deviceFinder.StopDetect();
        }
        public void clear()
        {
            lock (CameraListLock)
            {
                m_cameras.Clear();
            }
        }

        public void Clean()
        {
            m_deviceFinder.DeviceDetected -= OnDeviceDetected;
            m_deviceFinder.DeviceRemoved -= OnDeviceRemoved;
            endDetection();
            clear();
        }
    }
}
