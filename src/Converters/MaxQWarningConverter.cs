/*
 * Turns a decimal Max Q value into warning text for a WPF binding. Above 15 it gives a short
 * marker with no parameter, or a message with a "ToolTip" parameter; otherwise it gives an empty
 * string. Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace FilterProDT.Converters
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class MaxQWarningConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal decimalValue = System.Convert.ToDecimal(value);
            if (decimalValue > 15)
            {
                if (parameter == null)
                {
                    return " *";
                }
                else if (String.Compare(parameter.ToString(), "ToolTip", true) == 0)
                {
                    return "Max Q exceeds 15";
                }
            }
            // Reached for Q of 15 or less, and also for Q above 15 when the parameter is non-null
            // but not "ToolTip" (compared case-insensitively).
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
