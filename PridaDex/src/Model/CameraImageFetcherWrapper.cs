using System;
using System.Drawing;
using System.Threading;
using FrameGrabber;
using NLog;

namespace PridaDex.Model
{
    /// <summary>
    /// Grabs one image of a camera's stream on its own thread with the native frame grabber and
    /// raises OnImageReady (the image is then in CameraImage) or OnImageFailed.
    /// </summary>
    public class CameraImageFetcherWrapper
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public const int GRAB_TIMEOUT = 10000;

        public event EventHandler OnImageReady;
        public event EventHandler OnImageFailed;

        public Bitmap CameraImage { get; set; }

        private int m_generation = 0;

        /// <summary>
        /// rtsp is the address without login or port; the port is put back here.
        /// </summary>
        public void StartGrabbingImage(string rtsp, string username, string password, string name, int port)
        {
            UriBuilder builder = new UriBuilder(rtsp);
            builder.Port = port;
            string url = builder.Uri.ToString();
            int generation = Interlocked.Increment(ref m_generation);
            var thread = new Thread(() =>
            {
                try
                {
                    Bitmap image = NativeFrameGrabber.GrabFrame(url, username, password, GRAB_TIMEOUT);
                    if (generation != m_generation)
                    {
                        image.Dispose();
                        IxdalinCameraQueue.CameraWorkDone();
                        return;
                    }
                    CameraImage = image;
                    if (OnImageReady != null)
                        OnImageReady(this, new EventArgs());
                }
                catch (Exception e)
                {
                    m_logger.Debug(name + "::" + e.Message);
                    if (generation != m_generation)
                        IxdalinCameraQueue.CameraWorkDone();
                    else if (OnImageFailed != null)
                        OnImageFailed(this, new EventArgs());
                }
            }) { IsBackground = true, Name = "CameraImageFetcher " + name };
            thread.Start();
        }

        /// <summary>
        /// Drops the grab in progress: its result is neither kept nor reported.
        /// </summary>
        public void Clean()
        {
            Interlocked.Increment(ref m_generation);
            CameraImage = null;
        }
    }
}
