using System;
using System.Globalization;
using FilterPro.Common.Enumerations;

namespace FilterPro.Common.Mathematics
{
    /// <summary>
    /// Turns a number, given as current-culture text, into engineering notation with an SI prefix
    /// and a unit, e.g. "1kHz", "175µs", "4.7nF", "10kΩ". The mantissa keeps four significant digits
    /// and the culture's decimal separator. DeFormatter reads every output back.
    /// </summary>
    public static class Formatter
    {
        private static readonly string[] Prefixes = { "f", "p", "n", "\u00B5", "m", "", "k", "M", "G", "T" };
        private const int UnitPrefixIndex = 5;

        public static string ConvertToUserFriendlyValue(string value, ElectricalUnitTypes unit)
        {
            return Format(value, unit == ElectricalUnitTypes.Time ? "s" : "Hz");
        }

        public static string FormatResistorValueUserFriendly(string value)
        {
            return Format(value, "\u03A9");
        }

        public static string FormatCapacitorValueUserFriendly(string value)
        {
            return Format(value, "F");
        }

        /// <summary>
        /// Text that is not a finite current-culture number comes back unchanged.
        /// </summary>
        private static string Format(string value, string unit)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                || double.IsNaN(number) || double.IsInfinity(number))
            {
                return value;
            }
            return FormatNumber(number, unit);
        }

        internal static string FormatNumber(double number, string unit)
        {
            if (number == 0)
            {
                return "0" + unit;
            }
            // Round to four significant digits first, so that 999.96 becomes 1k and not 1000.
            int digits = (int)Math.Floor(Math.Log10(Math.Abs(number)));
            double scale = Math.Pow(10, digits - 3);
            number = Math.Round(number / scale) * scale;
            digits = (int)Math.Floor(Math.Log10(Math.Abs(number)) + 1e-12);
            int group = (int)Math.Floor(digits / 3.0);
            int index = Math.Max(0, Math.Min(Prefixes.Length - 1, group + UnitPrefixIndex));
            double mantissa = number / Math.Pow(1000, index - UnitPrefixIndex);
            int decimals = Math.Max(0, 3 - (digits - 3 * (index - UnitPrefixIndex)));
            mantissa = Math.Round(mantissa, Math.Min(15, decimals));
            return mantissa.ToString("0.###", CultureInfo.CurrentCulture) + Prefixes[index] + unit;
        }
    }
}
