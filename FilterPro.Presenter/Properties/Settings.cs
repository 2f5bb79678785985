using System.Configuration;

namespace FilterPro.Presenter.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True while a design is open in the main window.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsDesignOpen
        {
            get { return (bool)this["IsDesignOpen"]; }
            set { this["IsDesignOpen"] = value; }
        }

        /// <summary>
        /// Path of the open design file; "" while the design is untitled.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DesignFileName
        {
            get { return (string)this["DesignFileName"]; }
            set { this["DesignFileName"] = value; }
        }
    }
}
