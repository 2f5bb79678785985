using System;
using System.Windows.Data;
using System.Globalization;

namespace FilterProDT.Converters
{
    /// <summary>
    /// Turns a FilterTopology name (Step 4's radio Tags) into the text the radio buttons show.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class FilterTopologyConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // A name that is no topology is shown as it is.
            switch (value.ToString())
            {
                case "SinglePole":
                    return "Single Pole";
                case "SallenKey":
                    return "Sallen Key";
                case "MFB":
                    return "Multiple Feedback";
                case "DifferentialMFB":
                    return "Fully Differential Multiple Feedback";
                case "Differential":
                    return "Fully Differential Single Pole";
                default:
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
