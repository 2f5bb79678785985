using System;
using System.Globalization;

namespace FilterPro.Common.Mathematics
{
    /// <summary>
    /// Reads what a user types or Formatter writes: a current-culture number (exponent allowed), then
    /// an optional SI prefix (f p n u µ m k K M G T) and an optional unit (Hz, s, F, Ω, ohm, ohms),
    /// spaces allowed between them. Anything else, including partial input such as "", "-" or "1e",
    /// gives NaN; it never throws.
    /// </summary>
    public static class DeFormatter
    {
        private static readonly string[] Units = { "ohms", "ohm", "Hz", "\u03A9", "s", "F" };

        public static double ConvertFromUserFriendlyValue(string text)
        {
            if (text == null)
            {
                return double.NaN;
            }
            string rest = text.Trim();
            foreach (string unit in Units)
            {
                if (rest.Length > unit.Length && rest.EndsWith(unit, StringComparison.Ordinal))
                {
                    rest = rest.Substring(0, rest.Length - unit.Length).TrimEnd();
                    break;
                }
            }
            double multiplier = 1;
            if (rest.Length > 1)
            {
                double prefix = PrefixMultiplier(rest[rest.Length - 1]);
                if (!double.IsNaN(prefix))
                {
                    multiplier = prefix;
                    rest = rest.Substring(0, rest.Length - 1);
                }
            }
            double number;
            if (rest.Length == 0 || char.IsWhiteSpace(rest[0])
                || !double.TryParse(rest, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return double.NaN;
            }
            number *= multiplier;
            return double.IsInfinity(number) ? double.NaN : number;
        }

        private static double PrefixMultiplier(char prefix)
        {
            switch (prefix)
            {
                case 'f': return 1e-15;
                case 'p': return 1e-12;
                case 'n': return 1e-9;
                case 'u':
                case '\u00B5':
                case '\u03BC': return 1e-6;
                case 'm': return 1e-3;
                case 'k':
                case 'K': return 1e3;
                case 'M': return 1e6;
                case 'G': return 1e9;
                case 'T': return 1e12;
                default: return double.NaN;
            }
        }
    }
}
