namespace FilterProDT.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using FilterPro.Common.Enumerations;
    using FilterProDT.Utilities;

    /// <summary>
    /// ColorConverter.
    /// </summary>
    [ValueConversion(typeof(FilterResponse), typeof(SolidColorBrush))]
    public class ColorConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts <see cref="FilterResponse"/> property to a <see cref="SolidColorBrush"/> brush.
        /// </summary>
        /// <param name="value">The property to convert.</param>
        /// <param name="targetType">The property type that you want conversion to (Currently only <see cref="SolidColorBrush"/> is supported.)</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Used in conversion.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a FilterResponse; null or any other type throws on the cast.
            // targetType and parameter are ignored, and every call creates a new brush.
            return new SolidColorBrush(ResponseColorFinder.GetColorByResponse((FilterResponse)value));
        }

        /// <summary>
        /// Unsupported function.
        /// </summary>
        /// <param name="value">Unsupported parameter.</param>
        /// <param name="targetType">Unsupported parameter.</param>
        /// <param name="parameter">Unsupported parameter.</param>
        /// <param name="culture">Unsupported parameter.</param>
        /// <returns>Never returns: throws NotImplementedException.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
