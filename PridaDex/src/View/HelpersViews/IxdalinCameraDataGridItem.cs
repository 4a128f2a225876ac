/*
 * Wraps one IxdalinCamera as a data-grid row, forwarding its properties and raising
 * PropertyChanged so bindings refresh. A one-shot timer, first started by the constructor, fires
 * one second later; when the camera is Connecting, or Disconnected with changed credentials, it
 * runs the first ONVIF connection or, once that has succeeded, puts the camera back on
 * IxdalinCameraQueue. Editing Username or Password, or a credentials event from the camera,
 * restarts that timer. A successful ONVIF connection loads the stream list, picks high and low
 * stream indices, recomputes the UUID and queues the camera. Clean detaches the handlers and stops
 * the timer.
 */
using System;
using System.ComponentModel;
using System.Timers;
using PridaDex.Model;
using Solrovio.Helper;
using Solrovio.Model;
using NLog;

namespace PridaDex.View.HelpersViews
{
    //Item for DataGrid
    public class IxdalinCameraDataGridItem : INotifyPropertyChanged
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// May be called from a thread-pool thread, because the timer's Elapsed handler and the
        /// connection code below set properties that reach here.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region IxdalinCamera
        private IxdalinCamera m_ixdalinCamera;
        public IxdalinCamera IxdalinCamera
        {
            get { return m_ixdalinCamera; }
            set
            {
                m_ixdalinCamera = value;
                NotifyPropertyChanged("IxdalinCamera");
            }
        }

        /// <summary>
        /// These properties read and write the wrapped camera directly; each setter only adds a
        /// change notification for the grid.
        /// </summary>
        public string UUID
        {
            get { return m_ixdalinCamera.UUID; }
            set
            {
                m_ixdalinCamera.UUID = value;
                NotifyPropertyChanged("UUID");
            }
        }
        
        public State StateProperty
        {
            get { return m_ixdalinCamera.StateProperty; }
            set
            {
                m_ixdalinCamera.StateProperty = value;
                NotifyPropertyChanged("StateProperty");
            }
        }

        public string IPAddress
        {
            get { return m_ixdalinCamera.IPAddress; }
            set
            {
                m_ixdalinCamera.IPAddress = value;
                NotifyPropertyChanged("IPAddress");
            }
        }

        public string Name
        {
            get { return m_ixdalinCamera.Name; }
            set
            {
                m_ixdalinCamera.Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Stop then Start restarts the countdown, so a connection attempt comes one second after
        /// the last edit and quick successive edits keep pushing it back.
        /// </summary>
        public string Username
        {
            get { return m_ixdalinCamera.Username; }
            set
            {
                m_ixdalinCamera.Username = value;
                NotifyPropertyChanged("Username");
                m_timer.Stop();
                m_timer.Interval = FAST_INTERVAL_TIME;
                m_timer.Start();
            }
        }

        /// <summary>
        /// Masked text the grid shows for the password. Only a non-empty value other than the mask
        /// is passed to Password. Typing "abc" sets Password to "abc" and restarts the timer, while
        /// leaving "********" or clearing the field keeps the stored password and starts no
        /// reconnect.
        /// </summary>
        private string m_tmpPassword = "********";
        public string TmpPassword
        {
            get { return m_tmpPassword; }
            set
            {
                m_tmpPassword = value;
                if (value != "" && value != "********")
                    Password = value;
                NotifyPropertyChanged("TmpPassword");
            }
        }

        public string Password
        {
            get { return m_ixdalinCamera.Password; }
            set 
            {
                m_ixdalinCamera.Password = value;
                NotifyPropertyChanged("Password");
                m_timer.Stop();
                m_timer.Interval = FAST_INTERVAL_TIME;
                m_timer.Start(); 
            }
        }

        public System.Collections.Generic.List<string> StreamNames
        {
            get
            {
                return m_ixdalinCamera.StreamNames;
            }
            // The empty private setter means the list is always read from the camera.
            private set { }
        }

        /// <summary>
        /// After storing the index the state is re-evaluated. A high stream over the size limit
        /// sets Incompatible. The state returns to ActualStateProperty only when both streams fit;
        /// if only the low one is too large, the state is left as it was. StateProperty is notified
        /// by hand because the state was written on the camera, not through this class's setter.
        /// </summary>
        public int HighRTSPSelectedStream
        {
            get { return m_ixdalinCamera.HighRTSPSelectedStream; }
            set 
            {
                m_ixdalinCamera.SetHighRTSPSelectedStream(value); 

                if (!IsCompatibleHighStream())
                    m_ixdalinCamera.StateProperty = State.Incompatible;
                else if (IsCompatibleLowStream())
                    m_ixdalinCamera.StateProperty = m_ixdalinCamera.ActualStateProperty;

                NotifyPropertyChanged("StateProperty");
                NotifyPropertyChanged("HighRTSPSelectedStream");
            }
        }

        /// <summary>
        /// Mirror of HighRTSPSelectedStream: Incompatible when the low stream is too large,
        /// restored from ActualStateProperty only when the high stream also fits.
        /// </summary>
        public int LowRTSPSelectedStream
        {
            get { return m_ixdalinCamera.LowRTSPSelectedStream; }
            set
            {
                m_ixdalinCamera.SetLowRTSPSelectedStream(value);

                if (!IsCompatibleLowStream())
                    m_ixdalinCamera.StateProperty = State.Incompatible;
                else if (IsCompatibleHighStream())
                    m_ixdalinCamera.StateProperty = m_ixdalinCamera.ActualStateProperty;
                NotifyPropertyChanged("StateProperty");
                NotifyPropertyChanged("LowRTSPSelectedStream");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Subscribes three camera callbacks that Clean removes, then starts the first one-second
        /// countdown.
        /// </summary>
        public IxdalinCameraDataGridItem(IxdalinCamera ixdalinCamera)
        {
            m_ixdalinCamera = ixdalinCamera;
            m_ixdalinCamera.AddStatePropertyListener(new IxdalinCamera.StateChangedCallback(UpdateState));
            m_ixdalinCamera.StreamsChanged += IxdalinCamera_StreamsChanged;
            m_ixdalinCamera.OnCrendentialsChanged += IxdalinCamera_CredentialsChanged;

            TimerInit();
        }
        #endregion

        #region Threading
        /// <summary>
        /// AutoReset is false, so each Start gives a single Elapsed and OnTimerElapsed never
        /// restarts it; further attempts need a Username or Password change, a credentials event or
        /// StartTimer.
        /// </summary>
        private System.Timers.Timer m_timer = new System.Timers.Timer();
        private bool b_timerFirstTime = true;
        public const int FAST_INTERVAL_TIME = 1000;
        public const int TIMER_INTERVAL_MIN = 1000;
        public const int TIMER_INTERVAL_MAX = 3000;

        private void TimerInit()
        {
            m_timer.Interval = IxdalinCameraDataGridItem.FAST_INTERVAL_TIME;
            m_timer.Elapsed += OnTimerElapsed;
            m_timer.AutoReset = false;
            m_timer.Start();
        }

        /// <summary>
        /// Restarts with the last Interval set, which in this class is always FAST_INTERVAL_TIME.
        /// </summary>
        public void StartTimer()
        {
            m_timer.Start();
        }
        
        //Get called as soon as the interval time has been reached
        private object m_lockObject = new object();

        /// <summary>
        /// The lock keeps two elapsed handlers from overlapping if Start is called again while one
        /// still runs. States other than Connecting, or Disconnected with changed credentials, are
        /// ignored. Before the first successful ONVIF connection this connects; afterwards it only
        /// re-queues the camera.
        /// </summary>
        private void OnTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            lock (m_lockObject)
            {
                bool credentialsChanged = m_ixdalinCamera.CredentialsChanged;

                if ((StateProperty == State.Connecting || (StateProperty == State.Disconnected && credentialsChanged)))
                {
                    StateProperty = State.Connecting;
                    if (!b_onvifConnectionDone)
                        connect();
                    else
                        PridaDex.Model.IxdalinCameraQueue.AddToQueue(m_ixdalinCamera);
                }
            }
        } 
        #endregion

        #region Connection
        private object m_lockConnectionState = new object();
        /// <summary>
        /// Any exception is logged and ends as Disconnected. An Incompatible camera keeps its
        /// visible state and records Disconnected in ActualStateProperty, so the stream setters can
        /// restore it once both streams fit.
        /// </summary>
        public void connect()
        {
            try
            {
                string onvifDeviceUrl = m_ixdalinCamera.ONVIFDeviceURL;
                string httpString = "http://";
                if (onvifDeviceUrl.IndexOf(httpString) == 0)
                    onvifDeviceUrl =  "http://"+ this.Username + ":" + this.Password + "@" + onvifDeviceUrl.Substring(httpString.Length);
                
                m_logger.Info("connect with uuid::" + UUID + " and IP: " + IPAddress);
                lock (m_lockConnectionState)
                {
                    // The flag is checked again under the lock, so two callers cannot both run the
                    // ONVIF connection.
                    if (!b_onvifConnectionDone)
                        ConnectOnvif();
                }
            }

            catch (Exception e)
            {
                m_logger.Warn("Could not connect to: {0}", m_ixdalinCamera.ONVIFDeviceURL);
                m_logger.Warn("Exception caught : {0}", e.ToString());

                if (StateProperty != State.Incompatible)
                    this.StateProperty = State.Disconnected;
                else
                    m_ixdalinCamera.ActualStateProperty = State.Disconnected;
            }
        }

        /// <summary>
        /// On success the camera is queued before the flag is set; on failure the state is handled
        /// as in connect's catch block.
        /// </summary>
        private void ConnectOnvif()
        {
            if (ConnectOnvifClient())
            {
                PridaDex.Model.IxdalinCameraQueue.AddToQueue(m_ixdalinCamera);
                b_onvifConnectionDone = true;
                return;
            }
            m_logger.Warn("ONVIF connection failed");
            if (StateProperty != State.Incompatible)
                this.StateProperty = State.Disconnected;
            else
                m_ixdalinCamera.ActualStateProperty = State.Disconnected;
        }

        /// <summary>
        /// Each call builds a new OnvifClient and copies its StreamInfos to the camera. Stored RTSP
        /// URIs are matched so earlier choices survive a reconnect; otherwise high takes the first
        /// stream and low the last, e.g. with three streams and no match high is 0 and low is 2.
        /// Assigning through the wrapper properties runs the compatibility checks.
        /// </summary>
        private bool ConnectOnvifClient()
        {
            OnvifClient onvifClient = new OnvifClient();
            if (onvifClient.connect(m_ixdalinCamera.ONVIFDeviceURL, Username, Password))
            {
                m_ixdalinCamera.StreamInfos = onvifClient.StreamInfos;

                int index = m_ixdalinCamera.StreamInfos.FindIndex(delegate(StreamInfo streamInfo)
                {
                    return streamInfo.StreamURI == m_ixdalinCamera.HighResolutionRTSP;
                });

                if (index != -1)
                    HighRTSPSelectedStream = index;
                else
                    HighRTSPSelectedStream = 0;

                index = m_ixdalinCamera.StreamInfos.FindIndex(delegate(StreamInfo streamInfo)
                {
                    return streamInfo.StreamURI == m_ixdalinCamera.LowResolutionRTSP;
                });

                if (index != -1)
                    LowRTSPSelectedStream = index;
                else
                    LowRTSPSelectedStream = onvifClient.StreamInfos.Count - 1;
                // The UUID is rebuilt from the streams after the selections, then the camera's
                // listeners are told about the new value.
                UUID = IxdalinUtils.ComputeUUIDFromStreams(m_ixdalinCamera.Streams);

                m_ixdalinCamera.CallListenerNewUUID();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set after the first successful connection and never cleared here; volatile because
        /// OnTimerElapsed reads it outside m_lockConnectionState.
        /// </summary>
        private volatile bool b_onvifConnectionDone = false;

        #endregion

        #region Appel evenement
        /// <summary>
        /// A changed stream list can change every column, so all bindings are refreshed.
        /// </summary>
        private void IxdalinCamera_StreamsChanged(object sender, System.EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Lets OnTimerElapsed see the credential change and retry a Disconnected camera.
        /// </summary>
        private void IxdalinCamera_CredentialsChanged(object sender, System.EventArgs e)
        {
            StartTimer();
        }

        public void Update()
        {
            NotifyPropertyChanged("IxdalinCamera");
            NotifyPropertyChanged("UUID");
            NotifyPropertyChanged("StateProperty");
            NotifyPropertyChanged("IPAddress");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("Username");
            NotifyPropertyChanged("Password");
            NotifyPropertyChanged("HighRTSPSelectedStream");
            NotifyPropertyChanged("LowRTSPSelectedStream");
            NotifyPropertyChanged("StreamNames");
        }
        #endregion
        private volatile State m_ixdalinVideoSDKState = State.Disconnected;


        #region Clean helper

        public void CleanThreading()
        {
            m_timer.Stop();
        }
        /// <summary>
        /// Handlers are detached first so no camera callback arrives during teardown, then the
        /// timer is stopped and the camera pre-cleaned before a forced collection that waits for
        /// finalizers.
        /// </summary>
        public void Clean()
        {
            m_logger.Debug("Start Cleaning::" + IPAddress);
            m_ixdalinCamera.RemoveStatePropertyListener(new IxdalinCamera.StateChangedCallback(UpdateState));
            m_ixdalinCamera.StreamsChanged -= IxdalinCamera_StreamsChanged;
            m_ixdalinCamera.OnCrendentialsChanged -= IxdalinCamera_CredentialsChanged;
            m_logger.Debug("ThreadCleaning");
            CleanThreading();
            m_logger.Debug("Precleaning");
            m_ixdalinCamera.PreClean();
            m_logger.Debug("GC Starts");
            GC.Collect();
            GC.WaitForPendingFinalizers();
            m_logger.Debug("Stop Cleaning::" + IPAddress);
        }
        #endregion

        #region CheckIncompatibleStream

        /// <summary>
        /// The low stream must be at most 850 wide and 480 high: 640x480 passes, 1280x720 fails.
        /// </summary>
        public bool IsCompatibleLowStream()
        {
            if (m_ixdalinCamera.StreamInfos[this.LowRTSPSelectedStream].Width > 850 || m_ixdalinCamera.StreamInfos[this.LowRTSPSelectedStream].Height > 480)
                return false;
            return true;
        }

        /// <summary>
        /// The high stream must be at most 4005 wide and 3005 high: 3840x2160 passes.
        /// </summary>
        public bool IsCompatibleHighStream()
        {
            if (m_ixdalinCamera.StreamInfos[this.HighRTSPSelectedStream].Width > 4005 || m_ixdalinCamera.StreamInfos[this.HighRTSPSelectedStream].Height > 3005)
                return false;
            return true;
        }
        #endregion

        /// <summary>
        /// Callback the camera invokes on its own state changes, so the grid shows them.
        /// </summary>
        private void UpdateState()
        {
            NotifyPropertyChanged("StateProperty");
        }
    }
}
