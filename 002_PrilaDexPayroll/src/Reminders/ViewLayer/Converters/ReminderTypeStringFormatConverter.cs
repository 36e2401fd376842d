using PrilaDex.Payroll.Reminders.BusinessLayer;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Converters
{
    public class ReminderTypeStringFormatConverter : IMultiValueConverter
    {
        /// <summary>
        /// Formats a reminder's date from the values date and reminder type. Generic reminders show
        /// date and time ("yyyy-MM-dd HH:mm"); every other type, or an unparsable type, shows only
        /// the date. A null date gives an empty string. Because the format goes through
        /// string.Format, a value that is not IFormattable is printed with its plain ToString.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            if (values != null)
            {
                if (values.Length >= 2 && values[0] != null && Enum.TryParse(System.Convert.ToString(values[1]), out ReminderType reminderType) && reminderType.Equals(ReminderType.Generic))
                {
                    result = string.Format("{0:yyyy-MM-dd HH:mm}", values[0]);
                }
                else if (values.Length >= 1 && values[0] != null)
                {
                    result = string.Format("{0:yyyy-MM-dd}", values[0]);
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
