/*
 * Binding value converter that reads the incoming value as user-friendly text through DeFormatter,
 * maps it with DecibelsConverter.ConvertDecToDB toward the target or ConvertDBtoDec back toward
 * the source, and returns the result as current-culture text in both directions.
 */
using System;
using System.Globalization;

using FilterPro.Common.Mathematics; 
using FilterProDT.Resources;

using System.Windows.Data;


namespace FilterProDT.Converters
{
    public class DecToDBConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both directions return text only, so any target type other than string is refused
            // with an exception.
            if (targetType != typeof(string))
                throw new System.InvalidOperationException(MessagesResource.EXC_TARGET_STRING);

            // The value goes through ToString first, so a source of any type is parsed as text.
            double val = DeFormatter.ConvertFromUserFriendlyValue(value.ToString());
            return DecibelsConverter.ConvertDecToDB(val).ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
                throw new System.InvalidOperationException(MessagesResource.EXC_TARGET_STRING);

            // Unlike Convert, the value is cast rather than converted with ToString, so
            // ConvertBack expects the edited string itself.
            double val = DeFormatter.ConvertFromUserFriendlyValue((string)value);
            return DecibelsConverter.ConvertDBtoDec(val).ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
