/*
 * Holds the system settings as bindable properties: the virtual ONVIF camera's name, interface,
 * port and credentials, the encoder's size, GOP, RTSP port and bitrate, and the PTZ speeds. Init
 * lists the physical interfaces and loads a default LensFrameModel. LoadSystemData later loads the
 * scene's model through the same LoadModel path, which sets every value through its property. The
 * numeric and port setters go through Validate, which accepts a value only within its limits. A
 * refused value leaves the previous one and opens the tooltip handed in by the second Init. Update
 * raises every property name so the view reads the whole state again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using PridaDex.View;
using Solrovio.Helper;
using Solrovio.Model;
using NLog;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// System tab: the virtual ONVIF camera (name, network interface and its IP, port, server
    /// credentials), the output stream (size, GOP, RTSP port, bitrate) and the PTZ speeds.
    /// </summary>
    public class ViewModelSystemTab : ViewModelController
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        // Limits of the numeric fields, as the tooltip texts state them.
        private const int MIN_WIDTH = 320, MAX_WIDTH = 7680;
        private const int MIN_HEIGHT = 240, MAX_HEIGHT = 4320;
        private const int MIN_GOP = 1, MAX_GOP = 300;
        private const int MIN_PORT = 1, MAX_PORT = 65535;
        /// <summary>
        /// With these limits the bitrate ranges from 0.1 to 100 Mbit/s, since the property is in
        /// kbit/s.
        /// </summary>
        private const int MIN_BITRATE = 100, MAX_BITRATE = 100000;

        /// <summary>
        /// Kept in the same order as NetworkInterfaces and OnvifIP, so an index chosen in the view
        /// maps back to the interface object and its Id.
        /// </summary>
        private List<NetworkInterface> m_interfaces = new List<NetworkInterface>();
        private List<string> m_networkInterfaces = new List<string>();
        private List<string> m_onvifIP = new List<string>();
        private int m_selectedIPNetworkInterface;
        private string m_onvifName = "";
        private string m_onvifPort = "";
        private int m_width;
        private int m_height;
        private int m_gopSize;
        private int m_rtspPort;
        private int m_bitrate;
        private string m_serverUsername = "";
        private string m_serverPassword = "";
        private PTZDeviceViewModel m_ptzDeviceViewModel = new PTZDeviceViewModel();

        private ToolTip m_widthToolTip, m_heightToolTip, m_gopSizeToolTip, m_rtspPortToolTip, m_bitrateToolTip, m_onvifPortToolTip;

        #region Properties

        /// <summary>
        /// Names of the physical network interfaces, in the order of OnvifIP.
        /// </summary>
        public List<string> NetworkInterfaces
        {
            get { return m_networkInterfaces; }
            set { m_networkInterfaces = value; RaisePropertyChanged("NetworkInterfaces", false); }
        }

        /// <summary>
        /// The IPv4 address of each interface of NetworkInterfaces ("" when it has none).
        /// </summary>
        public List<string> OnvifIP
        {
            get { return m_onvifIP; }
            set { m_onvifIP = value; RaisePropertyChanged("OnvifIP", false); }
        }

        /// <summary>
        /// Index of the chosen interface in NetworkInterfaces and OnvifIP.
        /// </summary>
        public int SelectedIPNetworkInterface
        {
            get { return m_selectedIPNetworkInterface; }
            set
            {
                m_selectedIPNetworkInterface = value;
                RaisePropertyChanged("SelectedIPNetworkInterface", true);
                RaisePropertyChanged("SelectedNetworkInterface", false);
            }
        }

        /// <summary>
        /// The chosen interface as the ONVIF server finds it: its index among all the machine's
        /// interfaces; -1 (loopback) when none is chosen.
        /// </summary>
        public int SelectedNetworkInterface
        {
            get
            {
                // Covers an empty interface list, which LoadModel still selects as index 0, and
                // any index left over from an earlier, longer list.
                if (m_selectedIPNetworkInterface < 0 || m_selectedIPNetworkInterface >= m_interfaces.Count)
                {
                    return -1;
                }
                // The Id is matched against the machine's full list, so if the chosen interface is
                // third among all interfaces the result is 2. FindIndex gives -1 if no interface
                // with that Id is found.
                string id = m_interfaces[m_selectedIPNetworkInterface].Id;
                return System.Array.FindIndex(NetworkInterface.GetAllNetworkInterfaces(), ni => ni.Id == id);
            }
        }

        public string OnvifName
        {
            get { return m_onvifName; }
            set { m_onvifName = value; RaisePropertyChanged("OnvifName", true); }
        }

        public string OnvifPort
        {
            get { return m_onvifPort; }
            set
            {
                int port;
                // A text that is not a number, such as "80a", or a number outside 1 to 65535 is
                // refused, and the previous port text stays.
                if (Validate(int.TryParse(value, out port) && port >= MIN_PORT && port <= MAX_PORT, m_onvifPortToolTip, "ONVIF_PORT_TOOLTIP_TEXT"))
                {
                    m_onvifPort = value;
                    RaisePropertyChanged("OnvifPort", true);
                }
            }
        }

        public int Width
        {
            get { return m_width; }
            set
            {
                // A refused value raises no change, so the property keeps its old value while the
                // tooltip stays open by the box.
                if (Validate(value >= MIN_WIDTH && value <= MAX_WIDTH, m_widthToolTip, "WIDTH_TOOLTIP_TEXT"))
                {
                    m_width = value;
                    RaisePropertyChanged("Width", true);
                }
            }
        }

        public int Height
        {
            get { return m_height; }
            set
            {
                if (Validate(value >= MIN_HEIGHT && value <= MAX_HEIGHT, m_heightToolTip, "HEIGHT_TOOLTIP_TEXT"))
                {
                    m_height = value;
                    RaisePropertyChanged("Height", true);
                }
            }
        }

        public int GOPSize
        {
            get { return m_gopSize; }
            set
            {
                if (Validate(value >= MIN_GOP && value <= MAX_GOP, m_gopSizeToolTip, "GOP_SIZE_TOOLTIP_TEXT"))
                {
                    m_gopSize = value;
                    RaisePropertyChanged("GOPSize", true);
                }
            }
        }

        public int RTSPPort
        {
            get { return m_rtspPort; }
            set
            {
                if (Validate(value >= MIN_PORT && value <= MAX_PORT, m_rtspPortToolTip, "RTSP_PORT_TOOLTIP_TEXT"))
                {
                    m_rtspPort = value;
                    RaisePropertyChanged("RTSPPort", true);
                }
            }
        }

        /// <summary>
        /// Target bitrate of the output stream in kbit/s.
        /// </summary>
        public int Bitrate
        {
            get { return m_bitrate; }
            set
            {
                // The limits apply to kbit/s, the unit LoadModel converts to, not to the model's
                // own bits per second.
                if (Validate(value >= MIN_BITRATE && value <= MAX_BITRATE, m_bitrateToolTip, "BITRATE_TOOLTIP_TEXT"))
                {
                    m_bitrate = value;
                    RaisePropertyChanged("Bitrate", true);
                }
            }
        }

        public string ServerUsername
        {
            get { return m_serverUsername; }
            set { m_serverUsername = value; RaisePropertyChanged("ServerUsername", true); }
        }

        public string ServerPassword
        {
            get { return m_serverPassword; }
            set { m_serverPassword = value; RaisePropertyChanged("ServerPassword", true); }
        }

        public PTZDeviceViewModel PtzDeviceViewModel
        {
            get { return m_ptzDeviceViewModel; }
        }

        #endregion

        #region Init

        /// <summary>
        /// Lists the physical network interfaces and sets the default values.
        /// </summary>
        public void Init()
        {
            m_interfaces = Solrovio.SystemInfo.SystemInfo.RetrievePhysicalNetworkInterfaces();
            NetworkInterfaces = m_interfaces.Select(ni => ni.Name).ToList();
            // Only the first IPv4 unicast address of each interface is kept, and IPv6 addresses
            // are skipped.
            OnvifIP = m_interfaces.Select(ni => ni.GetIPProperties().UnicastAddresses
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).FirstOrDefault() ?? "").ToList();
            logger.Info("{0} physical network interfaces", m_interfaces.Count);
            // The defaults are loaded only after OnvifIP is filled, because LoadModel looks up the
            // model's streaming IP in that list.
            defaultValues();
        }

        /// <summary>
        /// The tooltips that tell a value out of its limits, each by its text box.
        /// </summary>
        public void Init(ToolTip width, ToolTip height, ToolTip gopSize, ToolTip rtspPort, ToolTip bitrate, ToolTip onvifPort)
        {
            m_widthToolTip = width;
            m_heightToolTip = height;
            m_gopSizeToolTip = gopSize;
            m_rtspPortToolTip = rtspPort;
            m_bitrateToolTip = bitrate;
            m_onvifPortToolTip = onvifPort;
        }

        #endregion

        #region Data

        /// <summary>
        /// Takes the values of the scene read by sdm.
        /// </summary>
        public void LoadSystemData(SerializedDataManager sdm)
        {
            // The scene's model goes through the same LoadModel path as the defaults, so each
            // value is checked again by its setter.
            LoadModel(sdm.BVSModel);
        }

        public void defaultValues()
        {
            LoadModel(new LensFrameModel());
        }

        /// <summary>
        /// Raises every property so that the view shows the values loaded.
        /// </summary>
        public void Update()
        {
            // Raised even for values a setter refused, so the bound view reads back the values
            // actually stored.
            foreach (string name in new[] { "NetworkInterfaces", "OnvifIP", "SelectedIPNetworkInterface", "SelectedNetworkInterface",
                "OnvifName", "OnvifPort", "Width", "Height", "GOPSize", "RTSPPort", "Bitrate", "ServerUsername", "ServerPassword", "PtzDeviceViewModel" })
            {
                RaisePropertyChanged(name);
            }
        }

        private void LoadModel(LensFrameModel model)
        {
            Onvif onvif = model.onvifManager;
            ENCODERTYPE encoder = model.streamer.streamer.encoder.encoder;

            OnvifName = onvif.cameraName;
            // When the scene's streaming IP is not among this machine's addresses, IndexOf gives
            // -1 and the first interface is chosen instead.
            int ipIndex = OnvifIP.IndexOf(onvif.streamingIp);
            SelectedIPNetworkInterface = (ipIndex >= 0) ? ipIndex : 0;
            // The port is turned into text here, so it passes the same parse and range check as a
            // typed value.
            OnvifPort = onvif.onvifPort.ToString();
            ServerUsername = onvif.username;
            ServerPassword = SerializedDataManager.Decrypt(onvif.password, onvif.iv);
            Width = encoder.encoderWidth;
            Height = encoder.encoderHeight;
            GOPSize = encoder.gopSize;
            RTSPPort = model.streamer.streamer.rtspPort;
            // The model stores bits per second and the property kilobits, so 4000000 becomes 4000.
            // Integer division drops any remainder, so 4500999 gives 4500.
            Bitrate = encoder.targetBitrate / 1000;
            // The speeds come from the PTZ device factory of the same model, so loading the
            // defaults and loading a scene fill them the same way.
            m_ptzDeviceViewModel.InitializeSpeeds(model.ptzDeviceManager.ptzDeviceFactory);
        }

        /// <summary>
        /// Shows the tooltip with its text while the value is refused, hides it once accepted.
        /// </summary>
        private bool Validate(bool isValid, ToolTip toolTip, string textKey)
        {
            // Until the tooltip Init has run the tooltips are null, and only the check result is
            // returned.
            if (toolTip != null)
            {
                // The text is looked up on each call, so it follows the language current at that
                // moment.
                toolTip.Content = ResXDictionary.GetTextCurrentLanguage(textKey);
                toolTip.IsOpen = !isValid;
            }
            return isValid;
        }

        #endregion
    }
}
