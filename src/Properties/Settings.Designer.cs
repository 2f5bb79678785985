namespace FilterProDT.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("My Designs")]
        public string MyDesignsTreeDisplayName {
            get {
                return ((string)(this["MyDesignsTreeDisplayName"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FFD78E09")]
        public global::System.Windows.Media.Color Bessel {
            get {
                return ((global::System.Windows.Media.Color)(this["Bessel"]));
            }
            set {
                this["Bessel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FFC10B0B")]
        public global::System.Windows.Media.Color Butterworth {
            get {
                return ((global::System.Windows.Media.Color)(this["Butterworth"]));
            }
            set {
                this["Butterworth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF0077FF")]
        public global::System.Windows.Media.Color Chebyshev_05dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Chebyshev_05dB"]));
            }
            set {
                this["Chebyshev_05dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF0000FF")]
        public global::System.Windows.Media.Color Chebyshev_1dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Chebyshev_1dB"]));
            }
            set {
                this["Chebyshev_1dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF8A2BE2")]
        public global::System.Windows.Media.Color Chebyshev_2dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Chebyshev_2dB"]));
            }
            set {
                this["Chebyshev_2dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF060660")]
        public global::System.Windows.Media.Color Chebyshev_3dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Chebyshev_3dB"]));
            }
            set {
                this["Chebyshev_3dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FFA08C21")]
        public global::System.Windows.Media.Color Gaussian_12dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Gaussian_12dB"]));
            }
            set {
                this["Gaussian_12dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF5F502A")]
        public global::System.Windows.Media.Color Gaussian_6dB {
            get {
                return ((global::System.Windows.Media.Color)(this["Gaussian_6dB"]));
            }
            set {
                this["Gaussian_6dB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF105610")]
        public global::System.Windows.Media.Color Linear_Phase_005 {
            get {
                return ((global::System.Windows.Media.Color)(this["Linear_Phase_005"]));
            }
            set {
                this["Linear_Phase_005"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF123412")]
        public global::System.Windows.Media.Color Linear_Phase_05 {
            get {
                return ((global::System.Windows.Media.Color)(this["Linear_Phase_05"]));
            }
            set {
                this["Linear_Phase_05"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\CalteZa\\FilterPro\\My Designs")]
        public string MyDesignsRoot {
            get {
                return ((string)(this["MyDesignsRoot"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowWizardOnStartup {
            get {
                return ((bool)(this["ShowWizardOnStartup"]));
            }
            set {
                this["ShowWizardOnStartup"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*.fpd")]
        public string DesignSearchFilter {
            get {
                return ((string)(this["DesignSearchFilter"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::FilterProDT.NewDesignWizard.NewDesign SavedWizard {
            get {
                return ((global::FilterProDT.NewDesignWizard.NewDesign)(this["SavedWizard"]));
            }
            set {
                this["SavedWizard"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\CalteZa\\FilterPro\\App.log")]
        public string ApplicationLogFileFullPath {
            get {
                return ((string)(this["ApplicationLogFileFullPath"]));
            }
            set {
                this["ApplicationLogFileFullPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowReferenceCurves {
            get {
                return ((bool)(this["ShowReferenceCurves"]));
            }
            set {
                this["ShowReferenceCurves"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::FilterPro.Common.Filter SessionFilter {
            get {
                return ((global::FilterPro.Common.Filter)(this["SessionFilter"]));
            }
            set {
                this["SessionFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedFilterResponse {
            get {
                return ((string)(this["SelectedFilterResponse"]));
            }
            set {
                this["SelectedFilterResponse"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string CurrentCulture
        {
            get
            {
                return ((string)(this["CurrentCulture"]));
            }
            set
            {
                this["CurrentCulture"] = value;
            }
        }
    }
}
