using System.Threading;

namespace Solrovio.Helper {
    /// <summary>
    /// A lock shared between processes through a named system mutex.
    /// </summary>
    public class SharedMutex {
        private Mutex m_mutex;

        public SharedMutex(string name) {
            m_mutex = new Mutex(false, name);
        }

        public void Lock() {
            try {
                m_mutex.WaitOne();
            } catch (AbandonedMutexException) {
                // The previous owner exited while holding it; the wait still acquired it.
            }
        }

        public void Unlock() {
            m_mutex.ReleaseMutex();
        }
    }
}
