/*
 * Reads GPU driver versions from WMI and an OpenGL version string into static fields, then answers
 * minimum-version checks against those fields. RetrieveInfo must run before any Is*Supported call,
 * or every field is still 0 and the check only passes for a minimum of 0.0. A separate method
 * lists physical network interfaces by matching MAC addresses reported by WMI against the .NET
 * interface list.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using NLog;

namespace Solrovio.SystemInfo
{
    public class SystemInfo
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared process-wide state, written only by RetrieveInfo. A vendor pair stays 0 when no
        /// matching controller is found.
        /// </summary>
        public static int NV_MAJOR_VERSION = 0;
        public static int NV_MINOR_VERSION = 0;
        public static int GL_MAJOR_VERSION = 0;
        public static int GL_MINOR_VERSION = 0;
        public static int AMD_MAJOR_VERSION = 0;
        public static int AMD_MINOR_VERSION = 0;

        /// <summary>
        /// No exception is caught here, so a failed WMI query or a version part that is not a
        /// number propagates to the caller.
        /// </summary>
        public static void RetrieveInfo(string glVersion)
        {
            ParseGPUVersion();
            ParseGLVersion(glVersion);
        }

        /// <summary>
        /// When several controllers match, the last one enumerated wins. The NVIDIA check runs
        /// first, so a name containing both words only updates the NV fields.
        /// </summary>
        private static void ParseGPUVersion()
        {
            using (ManagementObjectSearcher moSearcher = new ManagementObjectSearcher("select * from Win32_VideoController"))
            using (ManagementObjectCollection controllers = moSearcher.Get())
            {
                foreach (ManagementObject mo in controllers)
                {
                    string name = Convert.ToString(mo["Name"]);
                    if (name.ToLower().Contains("nvidia"))
                    {
                        string driverVersion = Convert.ToString(mo["DriverVersion"]);
                        string[] parts = driverVersion.Split(new string[] { "." }, StringSplitOptions.None);
                        if (parts.Length >= 2)
                        {
                            // Joins the last character of the second-to-last part with the whole
                            // last part, e.g. "26.21.14.4250" gives '4' + "4250" = "44250".
                            string nvidiaVersion = parts[parts.Length - 2][parts[parts.Length - 2].Length - 1] + parts[parts.Length - 1];
                            // Digits 0–2 form the major and digits 3–4 the minor, so "44250" gives
                            // major 442 and minor 50. The joined string needs at least five
                            // characters or Substring throws.
                            NV_MAJOR_VERSION = int.Parse(nvidiaVersion.Substring(0, 3));
                            NV_MINOR_VERSION = int.Parse(nvidiaVersion.Substring(3, 2));
                            logger.Info("Nvidia driver version : " + driverVersion);
                        }
                    }
                    else if (name.ToLower().Contains("amd"))
                    {
                        string driverVersion = Convert.ToString(mo["DriverVersion"]);
                        string[] parts = driverVersion.Split(new string[] { "." }, StringSplitOptions.None);
                        if (parts.Length >= 2)
                        {
                            // Unlike the NVIDIA branch, the first two dotted parts are used
                            // directly, so "31.0.12027" gives major 31 and minor 0.
                            AMD_MAJOR_VERSION = int.Parse(parts[0]);
                            AMD_MINOR_VERSION = int.Parse(parts[1]);
                            logger.Info("AMD driver version : " + driverVersion);
                        }
                    }
                    mo.Dispose();
                }
            }
        }

        private static void ParseGLVersion(string glVersion)
        {
            char[] delimiter = { '.' };
            // Only the first two parts are read, so "4.6.0 NVIDIA" gives 4 and 6. A minor part
            // with trailing text would make int.Parse throw.
            string[] parts = glVersion.Split(delimiter);
            if (parts.Length >= 2)
            {
                GL_MAJOR_VERSION = int.Parse(parts[0]);
                GL_MINOR_VERSION = int.Parse(parts[1]);
            }
        }

        /// <summary>
        /// The major version decides first and the minor is compared only when the majors are
        /// equal: 4.5 against a minimum of 4.3 passes, and 3.9 against 4.0 fails.
        /// </summary>
        private static bool versionCheck(int vmajor, int vminor, int minMajor, int minMinor)
        {
            if(vmajor > minMajor)
            {
                return true;
            }
            else if( vmajor == minMajor && vminor >= minMinor)
            {
                return true;
            }
            return false;
        }

        public static bool IsOpenGLVersionSupported(int major, int minor)
        {
            return versionCheck(GL_MAJOR_VERSION, GL_MINOR_VERSION, major, minor);
        }

        public static bool IsNvidiaVersionSupported(int major, int minor)
        {
            return versionCheck(NV_MAJOR_VERSION, NV_MINOR_VERSION, major, minor);
        }

        public static bool IsAMDVersionSupported(int major, int minor)
        {
            return versionCheck(AMD_MAJOR_VERSION, AMD_MINOR_VERSION, major, minor);
        }

        /// <summary>
        /// Any exception is logged and turned into an empty list, so callers cannot tell a failure
        /// from a machine with no physical adapters.
        /// </summary>
        public static List<NetworkInterface> RetrievePhysicalNetworkInterfaces()
        {
            try 
            { 
                logger.Debug("RetrievePhysicalNetworkInterfaces WMI");
                // iterate over the WMI objects to get all the physical adapters
                List<string> adapters = new List<string>(); 
 
                string query = "SELECT * FROM Win32_NetworkAdapter " +
                            " WHERE PhysicalAdapter = True"; 
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                using (ManagementObjectCollection queryCollection = searcher.Get())
                {
                    // Adapters without a MAC address are skipped, so that no interface without a
                    // physical address (loopback, tunnels) matches.
                    foreach (ManagementObject mo in queryCollection)
                    {
                        // Convert.ToString turns a null MACAddress into an empty string. The
                        // colons are removed so the value can equal PhysicalAddress.ToString(),
                        // which has no separators.
                        string mac = Convert.ToString(mo["MACAddress"]).Replace(":","");
                        if (mac.Length > 0)
                        {
                            adapters.Add(mac);
                        }
                        mo.Dispose();
                    }
                }

                logger.Debug("RetrievePhysicalNetworkInterfaces NI");
                // go though all the interfaces and filter out the ones that arn't physical
                List<NetworkInterface> physicalAdapters = new List<NetworkInterface>();
                NetworkInterface[] allAdapter = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in allAdapter)
                {
                    // Matching is by exact string, so an interface whose address is formatted
                    // differently from the WMI value is left out.
                    if (adapters.Contains(ni.GetPhysicalAddress().ToString()))
                    { 
                        physicalAdapters.Add(ni);
                    }
                }

                logger.Debug("RetrievePhysicalNetworkInterfaces End");
                return physicalAdapters;
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return new List<NetworkInterface>();
            }
        }
    }
}
