/*
 * Holds the settings of one camera (address, credentials, stream list, selected high and low
 * streams, ports) for data binding through PropertyChanged, and drives image fetching through a
 * CameraImageFetcherWrapper. updateImage starts a grab on the high-resolution stream, and the
 * fetcher's ready and failed events are moved onto the WPF dispatcher. There the new bitmap
 * replaces the old one under m_imageLock, the state is updated and IxdalinCameraQueue is told the
 * work is done, with the camera requeued when handling throws. Credential edits set a flag under
 * m_credentialsLock that GetAndSwitchCredentialsChangedFlag reads and clears in one step. Shutdown
 * is PreClean, which detaches listeners, then Clean, which stops fetching and disposes the bitmap.
 */
using PridaDex.Model;
using Solrovio.Helper;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Xml.Serialization;

namespace Solrovio.Model
{
    /// <summary>
    /// This should actually be broken into a few different classes.
    /// It handles configuration and image fetching on Ixdalin cameras
    /// <remarks>
    /// please make sure you acquire m_imageLock before you call anything that can result in deletion
    /// of the contents pointed to by m_image
    /// </remarks>
    /// </summary>
    public class IxdalinCamera : INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless callback that the StateProperty setter invokes on every assignment,
        /// registered through AddStatePropertyListener and RemoveStatePropertyListener.
        /// </summary>
        public delegate void StateChangedCallback();
        /// <summary>
        /// Private, so outside code can only attach or detach through the two listener methods;
        /// PreClean drops every subscriber by setting it to null.
        /// </summary>
        private event StateChangedCallback m_listener;

        public delegate void ImageChange(IxdalinCamera camera);
        /// <summary>
        /// Raised by the Image setter only when the stored bitmap is non-null, after the lock has
        /// been released.
        /// </summary>
        public event ImageChange ListenerToNewImage;

        public delegate void UuidChange(string oldUuid, string newUuid);
        /// <summary>
        /// Raised only from CallListenerNewUUID, which passes UUIDFromIP as the old value and UUID
        /// as the new one.
        /// </summary>
        public event UuidChange ListenerToNewUUID;

        public event PropertyChangedEventHandler PropertyChanged;

        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        private static object m_lockStaticObject = new object();

        /// <summary>
        /// Backed by b_credentialsChanged under m_credentialsLock, the same lock
        /// GetAndSwitchCredentialsChangedFlag uses, so a set cannot slip between that method's read
        /// and its clear.
        /// </summary>
        public bool CredentialsChanged
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    // Monitor.Enter with a ref flag lets the finally block release the lock only
                    // if it was actually acquired.
                    Monitor.Enter(m_credentialsLock, ref lockTaken);
                    return b_credentialsChanged;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(m_credentialsLock);
                    }
                }
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(m_credentialsLock, ref lockTaken);
                    b_credentialsChanged = value;
                    // its not enough to set this variable. If it is set to true,
                    // we need to alert the camera queue that this camera needs attention two
                    if (b_credentialsChanged == true)
                    {
                        if(OnCrendentialsChanged != null)
                            OnCrendentialsChanged(this, new EventArgs());
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(m_credentialsLock);
                    }
                }

            }
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event EventHandler StreamsChanged;

        /// <summary>
        /// The setter also raises change notices for StreamNames and Streams, because both are
        /// computed from this list. It leaves the selected high and low indexes as they were.
        /// </summary>
        public List<StreamInfo> StreamInfos
        {
            get
            {
                return m_streamInfos;
            }

            set
            {
                m_streamInfos = value;
                NotifyPropertyChanged("StreamNames");
                NotifyPropertyChanged("Streams");
                NotifyPropertyChanged("StreamInfos");
                if (StreamsChanged != null)
                    StreamsChanged(this, new EventArgs());
            }
        }

        public string HighResolutionRTSP
        {
            get
            {
                return m_highResolutionRTSP;
            }

            set
            {
                m_highResolutionRTSP = value;
                NotifyPropertyChanged("HighResolutionRTSP");
            }
        }

        /// <summary>
        /// Unlike HighResolutionRTSP, this setter raises no PropertyChanged.
        /// </summary>
        public string LowResolutionRTSP
        {
            get
            {
                return m_lowResolutionRTSP;
            }

            set
            {
                m_lowResolutionRTSP = value;
            }
        }

        /// <summary>
        /// Keeps the real connection status even while StateProperty is held at Incompatible; the
        /// callbacks write here instead of StateProperty in that case.
        /// </summary>
        private volatile State m_actualStateProperty;

        public State ActualStateProperty 
        {
            get
            {
                return m_actualStateProperty;
            }

            set
            {
                m_actualStateProperty = value;
            }
        }

        private volatile State m_state;

        public State StateProperty
        {
            get
            {
                return m_state;
            }

            // Every state except Incompatible is copied into ActualStateProperty. Setting
            // Connected updates both, while setting Incompatible leaves ActualStateProperty at its
            // previous value. PropertyChanged and m_listener fire on every set, even when the
            // value is unchanged.
            set
            {
                m_state = value;
                if (m_state != State.Incompatible)
                {
                    m_actualStateProperty = m_state;
                }
                
                NotifyPropertyChanged("StateProperty");

                if(m_listener != null)
                    m_listener();
            }
        }

        /// <summary>
        /// An empty string falls back to 554, the standard RTSP port, while null is stored as
        /// given. updateImage parses HighRTSPPort with Convert.ToInt32.
        /// </summary>
        private string m_lowRTSPPort = "554"; public string LowRTSPPort
        {
            get
            {
                return m_lowRTSPPort;
            }

            set
            {
                m_lowRTSPPort = (value == "" ? "554" : value);
                NotifyPropertyChanged("LowRTSPPort");
            }
        }

        private string m_highRTSPPort = "554"; public string HighRTSPPort
        {
            get
            {
                return m_highRTSPPort;
            }

            set
            {
                m_highRTSPPort = (value == "" ? "554" : value);
                NotifyPropertyChanged("HighRTSPPort");
            }
        }

        /// <summary>
        /// Setting this raises the credentials flag and OnCrendentialsChanged; setUsername writes
        /// the field without either.
        /// </summary>
        private string m_username = ""; public string Username
        {
            get
            {
                return m_username;
            }

            set
            {
                m_username = value;
                CredentialsChanged = true;
                NotifyPropertyChanged("Username");
            }
        }

        /// <summary>
        /// Same as Username, allows caller to distiughish more clearly that we are doing a credentials update
        /// </summary>
        /// <param name="username"></param>
        public void setUsername(string username) { m_username = username; }

        private string m_password = ""; public string Password
        {
            get
            {
                return m_password;
            }

            set
            {
                m_password = value;
                CredentialsChanged = true;
                NotifyPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Same as Password, allows caller to distiughish more clearly that we are doing a credentials update
        /// </summary>
        /// <param name="password"></param>
        public void setPassword(string password) { m_password = password; }

        /// <summary>
        /// Labels are one-based, so a StreamInfo with Index 0 becomes "Stream 1". The list is
        /// rebuilt on every get, and the empty setter lets the property be named in notifications.
        /// </summary>
        public List<string> StreamNames
        {
            get
            {
                if (StreamInfos != null)
                {
                    List<String> names = new List<string>();

                    foreach (StreamInfo info in StreamInfos)
                    {
                        names.Add("Stream " + (info.Index + 1));
                    }
                    return names;
                }
                else
                {
                    return new List<string>();
                }
            }

            private set { }
        }

        /// <summary>
        /// Returns each raw StreamURI in list order, before the port extraction and clean-up
        /// applied to the selected streams.
        /// </summary>
        public List<string> Streams
        {
            get
            {
                if (StreamInfos != null)
                {
                    return StreamInfos.Select(x => x.StreamURI).ToList<String>();
                }
                else
                {
                    return new List<string>();
                }
            }

            private set { }
        }

        /// <summary>
        /// Setting this delegates to SetHighRTSPSelectedStream and then raises StreamsChanged;
        /// calling that method directly does not raise StreamsChanged.
        /// </summary>
        public int HighRTSPSelectedStream
        {
            get
            {
                return m_highRTSPSelectedStream;
            }

            set
            {
                SetHighRTSPSelectedStream(value);
                if (StreamsChanged != null)
                    StreamsChanged(this, new EventArgs());
            }
        }

        public int LowRTSPSelectedStream
        {
            get
            {
                return m_lowRTSPSelectedStream;
            }

            set
            {
                SetLowRTSPSelectedStream(value);
                if (StreamsChanged != null)
                    StreamsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Set to true by the Image setter when a non-null bitmap arrives; nothing in this class
        /// sets it back to false, even when CleanImages nulls m_image.
        /// </summary>
        private bool m_hasImage; public bool HasImage
        {
            get
            {
                return m_hasImage;
            }

            set
            {
                m_hasImage = value;
                NotifyPropertyChanged("HasImage");
            }
        }

        /// <summary>
        /// Custom stitching UUID.
        /// This value is copied from UUIDFromIP and it can be changed by the user
        /// </summary>
        public string UUID
        {
            get
            {
                return m_uuid;
            }

            set
            {
                m_uuid = value;
                NotifyPropertyChanged("UUID");
            }
        }

        /// <summary>
        /// Computed from the IP address
        /// </summary>
        public string UUIDFromIP
        {
            get
            {
                return m_uuidFromIP;
            }

            set
            {
                m_uuidFromIP = value;
                NotifyPropertyChanged("UUIDFromIP");
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// Each set recomputes UUIDFromIP and overwrites UUID with it, so a custom UUID is lost.
        /// The fields are written directly, so neither UUID property raises PropertyChanged here.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return m_IPAdress;
            }

            set
            {
                m_IPAdress = value;
                m_uuidFromIP = IxdalinUtils.ComputeUUIDFromIP(IPAddress);
                m_uuid = m_uuidFromIP;
            }
        }

        public event EventHandler OnCrendentialsChanged;

        // For implementing the default camera
        public IxdalinCamera(IxdalinCamera mom)
        {
            Name = mom.Name;
            IPAddress = mom.IPAddress;
            ONVIFDeviceURL = mom.ONVIFDeviceURL;
            ProgID = mom.ProgID;
            m_cameraImageFetcher.OnImageReady += OnImageReadyCallback;
            m_cameraImageFetcher.OnImageFailed += OnImageFailedCallback;
        }

        public IxdalinCamera()
        {
            IPAddress = "";
            Name = ""; 
            HighResolutionRTSP = ""; 
            LowResolutionRTSP = ""; 
            
            m_cameraImageFetcher.OnImageReady += OnImageReadyCallback;
            m_cameraImageFetcher.OnImageFailed += OnImageFailedCallback;
        }

        /// <summary>
        /// Guards replacement and disposal of m_image; taken by the Image setter and by Clean
        /// around CleanImages.
        /// </summary>
        private object m_imageLock = new object();
        private object m_credentialsLock = new object();

        /// <summary>
        /// One fetcher per camera, created by the field initializer before either constructor
        /// subscribes its two callbacks.
        /// </summary>
        private PridaDex.Model.CameraImageFetcherWrapper m_cameraImageFetcher = new PridaDex.Model.CameraImageFetcherWrapper();

        // all cameras start with credentials changed so we can conviently try to get them in the camera manager
        private volatile bool b_credentialsChanged = true;

        /// <summary>
        /// Set when updateImage starts a grab and cleared when starting fails or
        /// OnImageReadyCallback runs; in this class it is only read for the log line in Clean.
        /// </summary>
        private volatile bool b_updatingImage;

        private string m_highResolutionRTSP = "";
        private string m_lowResolutionRTSP = "";

        private void saveImage()
        {
        }

        /// <summary>
        /// Grabs from the high-resolution stream with the current credentials, Name and
        /// HighRTSPPort as an integer; the result comes back through the fetcher's OnImageReady or
        /// OnImageFailed events. Convert.ToInt32 runs inside the try, so a port such as "abc" lands
        /// in the catch. The catch cleans the fetcher, requeues the camera and calls CameraWorkDone
        /// so the queue's count stays balanced.
        /// </summary>
        public void updateImage()
        {
            try
            {
                b_updatingImage = true;
                m_cameraImageFetcher.StartGrabbingImage(
                    HighResolutionRTSP,
                    Username,
                    Password,
                    Name,
                    Convert.ToInt32(HighRTSPPort));
            }
            catch (Exception e)
            {
                Console.WriteLine("Ex IPAdress::" + IPAddress);
                m_cameraImageFetcher.Clean();
                b_updatingImage = false;
                // Requeue the camera and decrease the thread count
                IxdalinCameraQueue.AddToQueue(this);
                IxdalinCameraQueue.CameraWorkDone();
                m_logger.Debug(e.Message);
                m_logger.Debug(e.StackTrace);
            }
        }

        /// <summary>
        /// Draws a striped 200x100 test bitmap. The loop runs for i = 11, 31, 51, 71, 91, painting
        /// red 10-pixel bands at y = 0, 20, 40, 60, 80 and white bands at each i. Assigning through
        /// Image disposes the previous bitmap.
        /// </summary>
        private void updateDummyImage()
        {
            Bitmap image = new Bitmap(200, 100);

            Graphics g = Graphics.FromImage(image);

            int y = 0;
            for (int i = 11; i <= 100; i+=20)
            {
                g.FillRectangle(System.Drawing.Brushes.Red, 0, y + 00, 200, 10);
                g.FillRectangle(System.Drawing.Brushes.White, 0, i + 00, 200, 10); y += 20;
            }
            
            Image = image;
        }



        public void AddStatePropertyListener(StateChangedCallback fun)
        {
            m_listener += fun;
        }

        public void RemoveStatePropertyListener(StateChangedCallback fun)
        {
            m_listener -= fun;
        }

        /// <summary>
        /// Stops the fetcher; Clean calls this before touching the image.
        /// </summary>
        public void CleanThreading()
        {
            m_cameraImageFetcher.Clean();
        }

        /// <summary>
        /// Disposes and nulls m_image without taking m_imageLock itself, so callers must hold it,
        /// as the Image setter and Clean do. Exceptions are logged and swallowed.
        /// </summary>
        public void CleanImages()
        {
            try
            {
                m_logger.Debug("Start::" + IPAddress);

                if (m_image != null)
                {
                    m_logger.Debug("Dispose");
                    m_image.Dispose();
                    m_logger.Debug("Disposed");
                    m_image = null;
                }

                m_logger.Debug("End::" + IPAddress);
            }
            catch (Exception e)
            {
                m_logger.Debug(IPAddress);
                m_logger.Error(e.Message);
            }
        }

        /// <summary>
        /// Sets Disconnected first so current subscribers see that last change, then detaches every
        /// listener except PropertyChanged, so later callbacks reach no outside handlers.
        /// </summary>
        public void PreClean()
        {
            StateProperty = State.Disconnected;
            ListenerToNewImage = null;
            ListenerToNewUUID = null;
            m_listener = null;
            StreamsChanged = null;
            OnCrendentialsChanged = null;
        }

        /// <summary>
        /// Fetching is stopped before the bitmap is disposed under m_imageLock, so the fetcher is
        /// no longer running when the image is released.
        /// </summary>
        public void Clean()
        {
            CleanThreading();
            m_logger.Debug("Start::" + IPAddress);

            lock (m_imageLock)
            {
                m_logger.Debug("Cleaning Images::" + IPAddress);
                CleanImages();
                m_logger.Debug("Incoming proxy disconnect::" + IPAddress);
                m_logger.Debug("IsUpdatingImage::" + b_updatingImage);
            }
            m_logger.Debug("End::" + IPAddress);
        }

        /// <summary>
        /// A public field: writing it directly skips both m_imageLock and disposal of the previous
        /// bitmap, which the Image setter performs.
        /// </summary>
        public Bitmap m_image;
        
        /// <summary>
        /// StreamInfos must be non-null and value must lie in 0..Count-1, or the indexer throws
        /// after the index has already been stored. The port is taken from the raw URI before the
        /// URI is cleaned, and it goes through LowRTSPPort, so an empty port becomes 554.
        /// </summary>
        public void SetLowRTSPSelectedStream(int value)
        {
            m_lowRTSPSelectedStream = value;
            LowRTSPPort = IxdalinUtils.ExtractPort(StreamInfos[m_lowRTSPSelectedStream].StreamURI);
            LowResolutionRTSP = IxdalinUtils.CleanUpRTSPUri(StreamInfos[m_lowRTSPSelectedStream].StreamURI);
            NotifyPropertyChanged("LowRTSPSelectedStream");
        }

        /// <summary>
        /// Same steps as the low-stream version, writing through HighRTSPPort and
        /// HighResolutionRTSP, which both raise PropertyChanged.
        /// </summary>
        public void SetHighRTSPSelectedStream(int value)
        {
            m_highRTSPSelectedStream = value;
            HighRTSPPort = IxdalinUtils.ExtractPort(StreamInfos[m_highRTSPSelectedStream].StreamURI);
            HighResolutionRTSP = IxdalinUtils.CleanUpRTSPUri(StreamInfos[m_highRTSPSelectedStream].StreamURI);
            NotifyPropertyChanged("HighRTSPSelectedStream");
        }

        /// <summary>
        /// Reports the IP-derived UUID as old and the current UUID as new.
        /// </summary>
        public void CallListenerNewUUID()
        {
            if (ListenerToNewUUID != null)
            {
                ListenerToNewUUID(UUIDFromIP, UUID);
            }
        }

        /// <summary>
        /// If the credentials weren't changed, return false. If they were, return true and reset the credentials flag.
        /// accessess need to be protected via lock.
        /// </summary>
        /// <returns></returns>
        public bool GetAndSwitchCredentialsChangedFlag()
        {
            // The read and the clear happen under one lock, so a concurrent set to true is either
            // returned now or kept for the next call. The flag starts true, so the first call
            // returns true, and later calls return false until Username, Password or
            // CredentialsChanged sets it again.
            bool toReturn;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(m_credentialsLock, ref lockTaken);
                toReturn = b_credentialsChanged;
                b_credentialsChanged = false;
                return toReturn;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(m_credentialsLock);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no WPF Application; otherwise all handling runs on its
        /// dispatcher.
        /// </summary>
        public void OnImageReadyCallback(Object sender, EventArgs e)
        {
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        // Takes over the fetcher's bitmap and clears the fetcher's reference, so
                        // from here this camera's Image setter and CleanImages manage its
                        // disposal.
                        Image = m_cameraImageFetcher.CameraImage;
                        m_cameraImageFetcher.CameraImage = null;
                        b_updatingImage = false;

                        IxdalinCameraQueue.CameraWorkDone();

                        // Incompatible stays visible in StateProperty while ActualStateProperty
                        // records Connected. The explicit notice below also refreshes bindings in
                        // the branch that bypasses the setter.
                        if (StateProperty != State.Incompatible)
                        {
                            StateProperty = State.Connected;
                        }
                        else
                        {
                            ActualStateProperty = State.Connected;
                        }

                        NotifyPropertyChanged("StateProperty");
                    }
                    catch (Exception ex)
                    {
                        // A throw during the handoff requeues the camera and still calls
                        // CameraWorkDone once, applying the same Incompatible rule for
                        // Disconnected.
                        b_updatingImage = false;
                        // Requeue the camera and decrease the thread count
                        IxdalinCameraQueue.AddToQueue(this);
                        IxdalinCameraQueue.CameraWorkDone();
                        m_logger.Debug(ex.Message);
                        m_logger.Debug(ex.StackTrace);
                        if (StateProperty != State.Incompatible)
                        {
                            StateProperty = State.Disconnected;
                        }
                        else
                        {
                            ActualStateProperty = State.Disconnected;
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Marks the camera disconnected with the same Incompatible rule and releases the queue
        /// slot; unlike the other failure paths, it does not requeue the camera.
        /// </summary>
        public void OnImageFailedCallback(Object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (StateProperty != State.Incompatible)
                {
                    StateProperty = State.Disconnected;
                }
                else
                {
                    ActualStateProperty = State.Disconnected;
                }
                IxdalinCameraQueue.CameraWorkDone();
            }));
        }

        /// <summary>
        /// Copied by the copy constructor along with ONVIFDeviceURL.
        /// </summary>
        public string ProgID;

        public string ONVIFDeviceURL;

        private List<StreamInfo> m_streamInfos;

        /// <summary>
        /// Indexes into StreamInfos, defaulting to 0 until a stream is selected.
        /// </summary>
        private int m_highRTSPSelectedStream;
        private int m_lowRTSPSelectedStream;

        /// <summary>
        /// Write-only entry point that posts the assignment to Image onto the dispatcher, so the
        /// disposal and the ListenerToNewImage call happen there; exceptions from that assignment
        /// are logged. The getter is private and always returns null.
        /// </summary>
        public Bitmap TmpImage
        {
            private get { return null; }
            set
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        Image = value;
                    }
                    catch (Exception e)
                    {
                        m_logger.Debug(e.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// The getter reads the field without the lock. Assigning the same reference skips
        /// disposal, while assigning null disposes the current bitmap but leaves HasImage unchanged
        /// and raises no ListenerToNewImage.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                return m_image;
            }

            set
            {
                // A replaced bitmap is released, under m_imageLock as the class remarks require.
                lock (m_imageLock)
                {
                    if (m_image != value)
                        CleanImages();
                    m_image = value;
                }
                if (m_image != null)
                {
                    HasImage = true;
                    if (ListenerToNewImage != null)
                        ListenerToNewImage(this);
                }
            }
        }

        // used in duplicate detection
        private string m_uuid = "";

        // used previously when we were using IP as the hashcode
        private string m_uuidFromIP = "";

        /// <summary>
        /// Written only through the IPAddress setter, which also derives both UUIDs from it.
        /// </summary>
        private string m_IPAdress = "";
    }
}
