using System;
using System.Collections.Generic;
using System.Linq;
using Solrovio.Helper;

namespace PridaDex.Model
{
    /// <summary>
    /// Camera identifiers and RTSP address helpers.
    /// </summary>
    public static class IxdalinUtils
    {
        /// <summary>
        /// Temporary id of a camera, from its address only.
        /// </summary>
        public static string ComputeUUIDFromIP(string ip)
        {
            return Hash(ip ?? "");
        }

        /// <summary>
        /// Id of a camera from its stream addresses stripped of logins and ports, in the order the
        /// camera gives them, hashed as the scene's media ids are (SHA-1, lowercase hex).
        /// </summary>
        public static string ComputeUUIDFromStreams(List<string> streams)
        {
            return Hash(string.Concat(streams.Select(CleanUpRTSPUri)));
        }

        /// <summary>
        /// Port of an address such as rtsp://user:pass@host:8554/path ("8554"); "" when it has none.
        /// </summary>
        public static string ExtractPort(string uri)
        {
            string port = "";
            if (uri != null)
            {
                string[] scheme = uri.Split(new string[] { "://" }, StringSplitOptions.None);
                if (scheme.Length == 2)
                {
                    string[] login = scheme[1].Split('@');
                    string[] hostPort = login[login.Length - 1].Split('/')[0].Split(':');
                    if (hostPort.Length == 2)
                    {
                        port = hostPort[1];
                    }
                }
            }
            return port;
        }

        /// <summary>
        /// The address without login and port.
        /// </summary>
        public static string CleanUpRTSPUri(string uri)
        {
            return CameraUtils.getCleanRTSP(uri);
        }

        private static string Hash(string input)
        {
            using (var sha1 = new System.Security.Cryptography.SHA1Managed())
            {
                var hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }
    }
}
