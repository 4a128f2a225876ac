/*
 * Stores the last reporter and client names as user-scoped settings, each empty until saved,
 * reached through one synchronized Default instance.
 */
using System.Configuration;

namespace Ixdalin.Vms.Frontend.ConfigCollector.Properties
{
    /// <summary>
    /// The user settings: the reporter and client names of the last run.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so concurrent reads and writes are serialized.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUser
        {
            get => (string)this["LastUser"];
            set => this["LastUser"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastClient
        {
            get => (string)this["LastClient"];
            set => this["LastClient"] = value;
        }
    }
}
