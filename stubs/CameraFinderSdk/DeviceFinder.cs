// Stand-in for the camera-finder device SDK (a COM device SDK outside this repository) that
// PridaDex reaches through Ixdalin.VideoSDK. It holds only what PridaDex calls and its own interop
// file (Ixdalin/VideoSDK/GCALib/Device.cs) does not: DeviceInfo, IDeviceFinder and DeviceFinder.
// Detection is a plain WS-Discovery probe for ONVIF devices on the local network.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Ixdalin.VideoSDK.Device
{
    /// <summary>
    /// A detected device.
    /// </summary>
    public class DeviceInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string IPAddress { get; set; }
        public string URL { get; set; }
        public string ProgID { get; set; }
    }
}

namespace Ixdalin.VideoSDK.GCALib
{
    using Ixdalin.VideoSDK.Device;

    public interface IDeviceFinder
    {
    }

    public delegate void DeviceFinderEventHandler(DeviceInfo pDeviceInfo);

    /// <summary>
    /// Probes for ONVIF devices (WS-Discovery over UDP multicast) until StopDetect or the timeout
    /// (in seconds, 0 = none). Each new device raises DeviceDetected; a device that stops answering
    /// for three rounds raises DeviceRemoved.
    /// </summary>
    public class DeviceFinder : IDeviceFinder
    {
        public const string OnvifProgID = "GCA.ONVIF.DeviceProxy";
        public static IPEndPoint ProbeEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 3702);
        public static int RoundMilliseconds = 3000;

        public bool EnableDuplicateIP { get; set; }
        public event DeviceFinderEventHandler DeviceDetected;
        public event DeviceFinderEventHandler DeviceRemoved;

        private Thread m_thread;
        private volatile bool b_running;
        private readonly Dictionary<string, DeviceInfo> m_devices = new Dictionary<string, DeviceInfo>();
        private readonly Dictionary<string, int> m_missedRounds = new Dictionary<string, int>();

        public void StartDetect(int Timeout = 0)
        {
            StopDetect();
            b_running = true;
            m_thread = new Thread(() => Detect(Timeout)) { IsBackground = true, Name = "DeviceFinder" };
            m_thread.Start();
        }

        public void StopDetect()
        {
            b_running = false;
            if (m_thread != null && m_thread != Thread.CurrentThread)
                m_thread.Join();
            m_thread = null;
            m_devices.Clear();
            m_missedRounds.Clear();
        }

        private void Detect(int timeout)
        {
            DateTime end = timeout > 0 ? DateTime.Now.AddSeconds(timeout) : DateTime.MaxValue;
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                udp.Client.ReceiveTimeout = 200;
                while (b_running && DateTime.Now < end)
                {
                    var seen = new HashSet<string>();
                    byte[] probe = Encoding.UTF8.GetBytes(Probe(Guid.NewGuid()));
                    try { udp.Send(probe, probe.Length, ProbeEndPoint); } catch (SocketException) { }
                    DateTime roundEnd = DateTime.Now.AddMilliseconds(RoundMilliseconds);
                    while (b_running && DateTime.Now < roundEnd)
                    {
                        IPEndPoint from = null;
                        byte[] data;
                        try { data = udp.Receive(ref from); } catch (SocketException) { continue; }
                        foreach (DeviceInfo info in ParseProbeMatches(Encoding.UTF8.GetString(data)))
                        {
                            string key = EnableDuplicateIP ? info.URL : info.IPAddress;
                            seen.Add(key);
                            if (!m_devices.ContainsKey(key))
                            {
                                m_devices[key] = info;
                                DeviceDetected?.Invoke(info);
                            }
                        }
                    }
                    foreach (string key in new List<string>(m_devices.Keys))
                    {
                        m_missedRounds[key] = seen.Contains(key) ? 0 : (m_missedRounds.ContainsKey(key) ? m_missedRounds[key] : 0) + 1;
                        if (m_missedRounds[key] >= 3)
                        {
                            DeviceInfo gone = m_devices[key];
                            m_devices.Remove(key);
                            m_missedRounds.Remove(key);
                            DeviceRemoved?.Invoke(gone);
                        }
                    }
                }
            }
        }

        private static string Probe(Guid id)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" " +
                "xmlns:d=\"http://schemas.xmlsoap.org/ws/2005/04/discovery\" xmlns:dn=\"http://www.onvif.org/ver10/network/wsdl\">" +
                "<s:Header><a:Action s:mustUnderstand=\"1\">http://schemas.xmlsoap.org/ws/2005/04/discovery/Probe</a:Action>" +
                "<a:MessageID>uuid:" + id + "</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo>" +
                "<a:To s:mustUnderstand=\"1\">urn:schemas-xmlsoap-org:ws:2005:04:discovery</a:To></s:Header>" +
                "<s:Body><d:Probe><d:Types>dn:NetworkVideoTransmitter</d:Types></d:Probe></s:Body></s:Envelope>";
        }

        /// <summary>
        /// One DeviceInfo per ProbeMatch with an http XAddr; name and hardware come from the ONVIF
        /// scopes.
        /// </summary>
        public static List<DeviceInfo> ParseProbeMatches(string xml)
        {
            var result = new List<DeviceInfo>();
            XDocument doc;
            try { doc = XDocument.Parse(xml); } catch (System.Xml.XmlException) { return result; }
            foreach (XElement match in doc.Descendants())
            {
                if (match.Name.LocalName != "ProbeMatch")
                    continue;
                string xaddrs = ChildValue(match, "XAddrs");
                string scopes = ChildValue(match, "Scopes");
                foreach (string addr in xaddrs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Uri uri;
                    if (!Uri.TryCreate(addr, UriKind.Absolute, out uri) || uri.Scheme != "http")
                        continue;
                    result.Add(new DeviceInfo
                    {
                        Name = Scope(scopes, "name"),
                        Description = Scope(scopes, "hardware"),
                        IPAddress = uri.Host,
                        URL = addr,
                        ProgID = OnvifProgID
                    });
                    break;
                }
            }
            return result;
        }

        private static string ChildValue(XElement parent, string localName)
        {
            foreach (XElement child in parent.Elements())
                if (child.Name.LocalName == localName)
                    return child.Value.Trim();
            return "";
        }

        private static string Scope(string scopes, string kind)
        {
            string prefix = "onvif://www.onvif.org/" + kind + "/";
            foreach (string scope in scopes.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                if (scope.StartsWith(prefix))
                    return Uri.UnescapeDataString(scope.Substring(prefix.Length));
            return "";
        }
    }
}
