using PrilaDex.Payroll.Reminders.BusinessLayer;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Converters
{
    public class ReminderTypeEmployeeSubjectConverter : IMultiValueConverter
    {
        /// <summary>
        /// Builds a reminder's subject text. Expected values are subject, employee and reminder
        /// type. When the type parses as WorkContract and both of the first two values are present,
        /// it joins them as "subject - employee". Otherwise it shows only values[0]. If values[0]
        /// is null, it returns an empty string.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            if (values != null)
            {
                // Convert.ToString turns an enum value or a string into text that TryParse can
                // read; a missing or unparsable type falls through to the subject-only branch.
                if (values.Length >= 3 && values[0] != null && values[1] != null && Enum.TryParse(System.Convert.ToString(values[2]), out ReminderType reminderType) && reminderType.Equals(ReminderType.WorkContract))
                {
                    result = $"{values[0]} - {values[1]}";
                }
                else if (values.Length >= 1 && values[0] != null)
                {
                    result = values[0].ToString();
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
