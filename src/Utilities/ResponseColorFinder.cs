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
        /// The setting named like the response (e.g. Chebyshev_1dB) holds its colour.
        /// </summary>
        public static Color GetColorByResponse(FilterResponse response)
        {
            return (Color)Properties.Settings.Default[response.ToString()];
        }
    }
}
