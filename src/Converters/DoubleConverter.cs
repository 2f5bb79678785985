/*
 * Binding converter: values go to the view unchanged, and edits come back as the string half of a
 * Ripple/string pair, which DeFormatter parses and which is rounded to three decimals.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using FilterPro.Common.Mathematics;

namespace FilterProDT.Converters
{
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var userValue = ((KeyValuePair<FilterPro.Common.Enumerations.Ripple, string>)value).Value;
            var convertedValue = DeFormatter.ConvertFromUserFriendlyValue(userValue);

            // For example, 1.23456 becomes 1.235.
            return Math.Round(convertedValue, 3);
        }
    }
}
