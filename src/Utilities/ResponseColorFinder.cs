using System.Configuration;
using System.Windows.Media;
using FilterPro.Common.Enumerations;

namespace FilterProDT.Utilities
{
    /// <summary>
    /// Finds the plot colour of a filter response in the user's colour settings.
    /// </summary>
    public static class ResponseColorFinder
    {
        /// <summary>
        /// The setting named like the response (e.g. Chebyshev_1dB) holds its colour. A response
        /// without a colour setting is drawn black.
        /// </summary>
        public static Color GetColorByResponse(FilterResponse response)
        {
            try
            {
                object color = Properties.Settings.Default[response.ToString()];

                if (color is Color)
                {
                    return (Color)color;
                }
            }
            catch (SettingsPropertyNotFoundException)
            {
            }
            return Colors.Black;
        }
    }
}
