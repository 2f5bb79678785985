using System.Configuration;

namespace FilterPro.Common.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Capacitor value in farads from which the design engine starts; 0 = chosen automatically.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double SeedCap
        {
            get { return (double)this["SeedCap"]; }
            set { this["SeedCap"] = value; }
        }
    }
}
