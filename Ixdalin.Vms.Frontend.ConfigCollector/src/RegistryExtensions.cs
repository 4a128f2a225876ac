using Microsoft.Win32;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Opens a registry root in its 32-bit or 64-bit view.
    /// </summary>
    public static class RegistryExtensions
    {
        public enum RegistryHiveType
        {
            X86,
            X64
        }

        public static RegistryKey OpenBaseKey(RegistryHive registryHive, RegistryHiveType registryType)
        {
            return RegistryKey.OpenBaseKey(registryHive,
                registryType == RegistryHiveType.X64 ? RegistryView.Registry64 : RegistryView.Registry32);
        }
    }
}
