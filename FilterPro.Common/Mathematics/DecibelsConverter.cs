using System;
using System.Globalization;

namespace FilterPro.Common.Mathematics
{
    /// <summary>
    /// Voltage ratios and decibels: dB = 20·log10(ratio).
    /// </summary>
    public static class DecibelsConverter
    {
        public static double ConvertDecToDB(double ratio)
        {
            return 20 * Math.Log10(ratio);
        }

        /// <summary>
        /// Ratio given as a current-culture number; NaN when the text is not a number.
        /// </summary>
        public static double ConvertDecToDB(string ratio)
        {
            double value;
            if (!double.TryParse(ratio, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                return double.NaN;
            }
            return ConvertDecToDB(value);
        }

        public static double ConvertDBtoDec(double dB)
        {
            return Math.Pow(10, dB / 20);
        }
    }
}
