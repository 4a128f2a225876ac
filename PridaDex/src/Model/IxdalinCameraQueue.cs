using System.Collections.Generic;
using System.Threading;
using NLog;
using Solrovio.Model;

namespace PridaDex.Model
{
    /// <summary>
    /// Cameras waiting for an image grab. One worker thread hands them to IxdalinCamera.updateImage,
    /// at most MAX_WORKING at a time; each grab gives its slot back through CameraWorkDone. It runs
    /// from the first camera queued until Stop (a reset); Resume starts it again.
    /// </summary>
    public static class IxdalinCameraQueue
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public const int MAX_WORKING = 4;

        private static readonly object m_lock = new object();
        private static readonly Queue<IxdalinCamera> m_queue = new Queue<IxdalinCamera>();
        private static int m_working = 0;
        private static bool b_running = true;
        private static Thread m_thread;

        public static void AddToQueue(IxdalinCamera camera)
        {
            lock (m_lock)
            {
                if (!m_queue.Contains(camera))
                {
                    m_queue.Enqueue(camera);
                }
                if (m_thread == null && b_running)
                {
                    Resume();
                }
                Monitor.PulseAll(m_lock);
            }
        }

        public static void CameraWorkDone()
        {
            lock (m_lock)
            {
                if (m_working > 0)
                {
                    m_working--;
                }
                Monitor.PulseAll(m_lock);
            }
        }

        public static void Resume()
        {
            lock (m_lock)
            {
                b_running = true;
                if (m_thread == null)
                {
                    m_thread = new Thread(Run) { IsBackground = true, Name = "IxdalinCameraQueue" };
                    m_thread.Start();
                }
                Monitor.PulseAll(m_lock);
            }
        }

        public static void Stop()
        {
            lock (m_lock)
            {
                b_running = false;
            }
        }

        public static void Clean()
        {
            lock (m_lock)
            {
                // Grabs already running give their slots back when they end.
                m_queue.Clear();
            }
        }

        private static void Run()
        {
            while (true)
            {
                IxdalinCamera camera;
                lock (m_lock)
                {
                    while (!b_running || m_queue.Count == 0 || m_working >= MAX_WORKING)
                    {
                        Monitor.Wait(m_lock);
                    }
                    camera = m_queue.Dequeue();
                    m_working++;
                }
                m_logger.Debug("Grabbing image::" + camera.IPAddress);
                camera.updateImage();
            }
        }
    }
}
