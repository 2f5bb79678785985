using System;
using System.Windows.Data;
using System.Globalization;

using FilterPro.Common;
using FilterPro.Common.Enumerations;

namespace FilterProDT.Converters
{
    /// <summary>
    /// Shows a response name (values[0], a FilterResponse name) with its display text from
    /// CommonUtils.FilterResponseCollection, the "%ripple%" placeholder filled with the ripple
    /// (values[1]), as the chart legends show it.
    /// </summary>
    public class FilterResponseMultiValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string responseName = values[0] as string;
            string ripple = values[1] as string;
            FilterResponse response;
            string text;

            // A name that is no response, or has no display text, is shown as it is.
            if (!Enum.TryParse(responseName, true, out response)
                || !CommonUtils.FilterResponseCollection.TryGetValue(response, out text))
            {
                return responseName;
            }

            return text.Replace("%ripple%", ripple ?? string.Empty);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
