using System;
using System.Windows.Data;
using System.Globalization;

using FilterPro.Common.Mathematics;

namespace FilterProDT.Converters
{
    /// <summary>
    /// Turns a phase delay text (seconds) into the phase shift in degrees that the delay gives at
    /// Frequency: -360 · f · τ, a lag. For example 0.000175 s at 1000 Hz gives -63.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class PhaseDelayToShiftConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// The frequency in Hz at which the shift is taken (the passband frequency).
        /// </summary>
        public double Frequency { get; set; }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or illegal delay gives "0", which the design treats as no phase shift.
            double delay = (value == null) ? double.NaN : DeFormatter.ConvertFromUserFriendlyValue(value.ToString());

            if (double.IsNaN(delay) || double.IsInfinity(delay) || double.IsNaN(Frequency))
            {
                return "0";
            }

            // The text is read back with DeFormatter, which parses the current culture.
            return Math.Round(-360.0 * Frequency * delay, 2).ToString(CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
