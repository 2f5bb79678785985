using System.Globalization;
using System.Resources;

namespace FilterPro.Presenter.Properties
{
    /// <summary>
    /// The presenter's texts, read from Resources.resx in the current UI culture.
    /// </summary>
    public static class Resources
    {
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

        private static string GetString(string name)
        {
            return resourceManager.GetString(name, CultureInfo.CurrentUICulture);
        }
    }
}
