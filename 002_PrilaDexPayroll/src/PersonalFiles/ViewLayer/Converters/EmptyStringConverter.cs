/*
 * Turns null, empty and non-string values into an empty string and passes non-empty strings
 * through unchanged. For example, an int 42 becomes an empty string.
 */
using System;
using System.Windows.Data;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Converters
{
    public class EmptyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!string.IsNullOrEmpty(value as string))
            {
                return value;
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The edited value goes back unchanged.
            return value;
        }
    }
}
