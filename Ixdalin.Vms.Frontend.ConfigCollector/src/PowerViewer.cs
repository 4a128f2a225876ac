using Microsoft.Win32;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The viewer-only installation, found by its installation path in the registry.
    /// </summary>
    public static class PowerViewer
    {
        private const string RegistryPath = @"SOFTWARE\Ixdalin\VMS Viewer";
        private const string RegistryValueName = "InstallationPath";

        /// <summary>
        /// The installation folder of the viewer, or an empty string when it is not installed.
        /// </summary>
        public static string PowerViewerInstallationPath
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryPath))
                {
                    return key == null ? string.Empty : (key.GetValue(RegistryValueName) as string ?? string.Empty);
                }
            }
        }

        public static bool IsInstallationTypePowerViewer()
        {
            return !string.IsNullOrEmpty(PowerViewerInstallationPath);
        }
    }
}
