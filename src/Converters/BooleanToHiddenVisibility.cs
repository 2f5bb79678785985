using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace FilterProDT.Converters
{
    /// <summary>
    /// Like BooleanToVisibilityConverter, but false (or null) hides the element and keeps its
    /// place in the layout.
    /// </summary>
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class BooleanToHiddenVisibility : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
