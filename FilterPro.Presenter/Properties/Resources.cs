/*
 * Serves the presenter's message texts as static properties. Each getter passes its own key to a
 * shared ResourceManager and reads the current UI culture on every call, so a later change of
 * culture affects texts read after it.
 */
using System.Globalization;
using System.Resources;

namespace FilterPro.Presenter.Properties
{
    /// <summary>
    /// The presenter's texts, read from Resources.resx in the current UI culture.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The base name must equal the embedded resource name, or lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("FilterPro.Presenter.Properties.Resources", typeof(Resources).Assembly);

        public static string INVALID_DESIGN_FILE
        {
            get { return GetString("INVALID_DESIGN_FILE"); }
        }

        public static string CANNOT_OPEN_DESIGN
        {
            get { return GetString("CANNOT_OPEN_DESIGN"); }
        }

        public static string ORDER_GREATERTHAN_TEN
        {
            get { return GetString("ORDER_GREATERTHAN_TEN"); }
        }

        public static string ERROR_OCCURRED
        {
            get { return GetString("ERROR_OCCURRED"); }
        }

        public static string INVALID_ELEMENT_VALUE
        {
            get { return GetString("INVALID_ELEMENT_VALUE"); }
        }

        public static string GRAPH_HELP
        {
            get { return GetString("GRAPH_HELP"); }
        }

        public static string CENTER_FREQUENCY_AND_BANDWIDTH_NOT_SET
        {
            get { return GetString("CENTER_FREQUENCY_AND_BANDWIDTH_NOT_SET"); }
        }

        public static string PASSBAND_FREQUENCY_NOT_SET
        {
            get { return GetString("PASSBAND_FREQUENCY_NOT_SET"); }
        }

        public static string PHASE_NOT_SET
        {
            get { return GetString("PHASE_NOT_SET"); }
        }

        public static string GAIN_BELOW_ONE_NEEDS_MFB
        {
            get { return GetString("GAIN_BELOW_ONE_NEEDS_MFB"); }
        }

        /// <summary>
        /// StageSynthesis.Build throws with this text when f0, or Q above first order, is not a
        /// positive finite number.
        /// </summary>
        public static string UNSTABLE_STAGE
        {
            get { return GetString("UNSTABLE_STAGE"); }
        }

        /// <summary>
        /// CheckAmplifierGain throws with this text when a non-inverting first-order or Sallen-Key
        /// stage is given a gain below 1.
        /// </summary>
        public static string NON_INVERTING_GAIN_BELOW_ONE
        {
            get { return GetString("NON_INVERTING_GAIN_BELOW_ONE"); }
        }

        public static string FIRST_ORDER_TOPOLOGY
        {
            get { return GetString("FIRST_ORDER_TOPOLOGY"); }
        }

        private static string GetString(string name)
        {
            // An entry missing for the culture falls back to the neutral resources, and a key
            // missing everywhere gives null.
            return resourceManager.GetString(name, CultureInfo.CurrentUICulture);
        }
    }
}
