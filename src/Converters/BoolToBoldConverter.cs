namespace FilterProDT.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converts a boolean value to font weigths.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(FontWeights))]
    public class BoolToBoldConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a boolean value to font weights.
        /// </summary>
        /// <param name="value">The property to convert.</param>
        /// <param name="targetType">The property type that you want conversion to.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Used in conversion.</param>
        /// <returns>The converted value..</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only FontWeight targets are accepted, so binding this to a property of any other
            // type throws.
            if (targetType != typeof(FontWeight))
            {
                throw new InvalidOperationException(FilterProDT.Resources.MessagesResource.EXC_TARGET_FONT_WEIGHT);
            }

            // value must be a bool; null throws when unboxed. The weights are the extremes,
            // UltraBold and UltraLight, not Bold and Normal.
            return (bool)value ? FontWeights.UltraBold : FontWeights.UltraLight;
        }

        /// <summary>
        /// Unsupported function.
        /// </summary>
        /// <param name="value">The System.Windows.FontWeights for which to return a boolean value.</param>
        /// <param name="targetType">The out of bounds type.</param>
        /// <param name="parameter">Unsupported parameter.</param>
        /// <param name="culture">Unsupported parameter.</param>
        /// <returns>Unsupported exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding through this converter throws.
            throw new NotSupportedException();
        }
        #endregion
    }
}
