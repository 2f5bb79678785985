// Stand-in for the updater library's AppUpdater.Properties.Settings, written from how the program calls it:
// public user settings for where the downloaded installer is copied and the checksum it must have (the
// MSIUpdater stores the checksum of the manifest it acts on).
using System.Configuration;
using System.IO;

namespace AppUpdater.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Empty means "Update.msi" in the user's temporary folder.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MSI_FILE_FULLPATH
        {
            get
            {
                string path = (string)this["MSI_FILE_FULLPATH"];
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "Update.msi") : path;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MSI_CHECKSUM
        {
            get { return (string)this["MSI_CHECKSUM"]; }
            set { this["MSI_CHECKSUM"] = value; }
        }
    }
}
