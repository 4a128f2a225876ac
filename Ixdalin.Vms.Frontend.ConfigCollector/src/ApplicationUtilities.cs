/*
 * Checks whether another process with the current process's name is running, and restores and
 * activates the main window of another process with a given name through two user32 calls. The two
 * static methods share no state and can be called in either order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    internal static class ApplicationUtilities
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// ShowWindowAsync command that restores a minimized window before SetForegroundWindow
        /// activates it.
        /// </summary>
        private const int SwRestore = 9;

        /// <summary>
        /// True when no other process of this program runs.
        /// </summary>
        public static bool SingleInstanceConstraint()
        {
            using (Process current = Process.GetCurrentProcess())
            {
                foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                {
                    using (process)
                    {
                        // A lookup by name also returns this process itself, so it is told apart
                        // by Id; the first other match means another instance runs.
                        if (process.Id != current.Id)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Brings the main window of the other process with this name to the front.
        /// </summary>
        public static void SetForeground(string processName)
        {
            int currentId = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                using (process)
                {
                    // A process whose main window handle is zero has no window to show, so it is
                    // skipped, as is this process itself.
                    if (process.Id != currentId && process.MainWindowHandle != IntPtr.Zero)
                    {
                        ShowWindowAsync(process.MainWindowHandle, SwRestore);
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                }
            }
        }
    }
}
