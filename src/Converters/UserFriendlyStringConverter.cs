/*
 * Turns bound values into display text for WPF bindings, and edited text back into values. Double
 * and decimal values are formatted with the current culture, not the binding's culture argument,
 * and all other values use plain ToString. ConvertBack hands the text to
 * DeFormatter.ConvertFromUserFriendlyValue.
 */
using System;

using System.Windows.Data;
using System.Globalization;
using FilterPro.Common.Mathematics;

namespace FilterProDT.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class UserFriendlyStringConverter : IValueConverter 
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value is double)
                {
                    return ((double)value).ToString(CultureInfo.CurrentCulture);
                }
                else if (value is decimal)
                {
                    return ((decimal)value).ToString(CultureInfo.CurrentCulture);
                }
                
                return value.ToString();
            }

            // A target type other than string still gets a string: the same plain ToString text as
            // above.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DeFormatter.ConvertFromUserFriendlyValue(value.ToString());
           
        }

        #endregion
    }
}
