using System;
using System.Collections.Generic;
using System.Linq;
using Solrovio.Data;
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
            return MEDIATYPE.Hash(ip ?? "");
        }

        /// <summary>
        /// Id of a camera from its stream addresses stripped of logins and ports, in the order the
        /// camera gives them, hashed as the scene's media ids are (SHA-1, lowercase hex).
        /// </summary>
        public static string ComputeUUIDFromStreams(List<string> streams)
        {
            return MEDIATYPE.Hash(string.Concat(streams.Select(CleanUpRTSPUri)));
        }

        /// <summary>
        /// Port of an address such as rtsp://user:pass@host:8554/path ("8554"); "" when it has none.
        /// </summary>
        public static string ExtractPort(string uri)
        {
            return HttpManager.Program.ExtractPort(uri);
        }

        /// <summary>
        /// The address without login and port.
        /// </summary>
        public static string CleanUpRTSPUri(string uri)
        {
            return CameraUtils.getCleanRTSP(uri);
        }
    }
}
