// Stand-in for the native RTSP frame grabber (outside this repository) that PridaDex's
// CameraImageFetcherWrapper wraps. It opens the stream's RTSP session (DESCRIBE, with Basic or
// Digest credentials) to check that the stream answers; it decodes no video, so the frame it
// returns is a blank placeholder of the stream's size when the SDP gives one (else 640x360).
using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace FrameGrabber
{
    public static class NativeFrameGrabber
    {
        /// <summary>
        /// Returns a frame of rtspUrl (rtsp://host[:port]/path), or throws IOException when the
        /// stream does not answer or refuses the credentials.
        /// </summary>
        public static Bitmap GrabFrame(string rtspUrl, string user, string password, int timeoutMs)
        {
            Uri uri = new Uri(rtspUrl);
            using (var client = new TcpClient())
            {
                if (!client.ConnectAsync(uri.Host, uri.Port > 0 ? uri.Port : 554).Wait(timeoutMs))
                    throw new IOException("RTSP connect timed out: " + uri.Host);
                client.ReceiveTimeout = timeoutMs;
                client.SendTimeout = timeoutMs;
                NetworkStream stream = client.GetStream();
                string response = Describe(stream, rtspUrl, 1, null);
                if (StatusCode(response) == 401 && !string.IsNullOrEmpty(user))
                {
                    response = Describe(stream, rtspUrl, 2, Authorization(response, rtspUrl, user, password));
                }
                int status = StatusCode(response);
                if (status != 200)
                    throw new IOException("RTSP DESCRIBE answered " + status);
                Match size = Regex.Match(response, @"a=(?:x-dimensions:|framesize:\d+ )(\d+)[,-](\d+)");
                int width = size.Success ? int.Parse(size.Groups[1].Value) : 640;
                int height = size.Success ? int.Parse(size.Groups[2].Value) : 360;
                return new Bitmap(width, height);
            }
        }

        private static string Describe(NetworkStream stream, string url, int cseq, string authorization)
        {
            string request = "DESCRIBE " + url + " RTSP/1.0\r\nCSeq: " + cseq + "\r\nAccept: application/sdp\r\n"
                + (authorization != null ? "Authorization: " + authorization + "\r\n" : "") + "\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(request);
            stream.Write(bytes, 0, bytes.Length);

            var text = new StringBuilder();
            var buffer = new byte[4096];
            int contentLength = -1;
            int headerEnd = -1;
            while (headerEnd < 0 || text.Length < headerEnd + 4 + contentLength)
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    break;
                text.Append(Encoding.ASCII.GetString(buffer, 0, read));
                string all = text.ToString();
                headerEnd = all.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd >= 0)
                {
                    Match length = Regex.Match(all.Substring(0, headerEnd), @"Content-Length:\s*(\d+)", RegexOptions.IgnoreCase);
                    contentLength = length.Success ? int.Parse(length.Groups[1].Value) : 0;
                }
            }
            return text.ToString();
        }

        private static int StatusCode(string response)
        {
            Match m = Regex.Match(response, @"^RTSP/1\.\d (\d{3})");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        private static string Authorization(string challenge, string url, string user, string password)
        {
            Match digest = Regex.Match(challenge, @"WWW-Authenticate:\s*Digest\s+(.*)", RegexOptions.IgnoreCase);
            if (!digest.Success)
                return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            string realm = Regex.Match(digest.Groups[1].Value, "realm=\"([^\"]*)\"").Groups[1].Value;
            string nonce = Regex.Match(digest.Groups[1].Value, "nonce=\"([^\"]*)\"").Groups[1].Value;
            string response = Md5(Md5(user + ":" + realm + ":" + password) + ":" + nonce + ":" + Md5("DESCRIBE:" + url));
            return "Digest username=\"" + user + "\", realm=\"" + realm + "\", nonce=\"" + nonce + "\", uri=\"" + url + "\", response=\"" + response + "\"";
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
        }
    }
}
