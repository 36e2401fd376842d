using System;

namespace PrilaDex.PIT.ViewLayer.Converters
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;


    public class DeclarationEventConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // parameter is the RadioButton's uid, do not convert
            // if received a different arg type
            string s = parameter as string;
            // Returns UnsetValue when the parameter is not a string, so the binding falls back
            // instead of throwing.
            if (s == null) return DependencyProperty.UnsetValue;

            // do not convert if unknown enum
            if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;

            // RadioButton.IsChecked will be true if both values match
            return Enum.Parse(value.GetType(), s).Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // receiving a RadioButton Uid on a true; otherwise fall back
            // to the enum's zero value when the target type allows it
            string s = parameter as string;
            // The cast throws if the value is not a bool.
            bool b = (bool)value;
            if (s != null && b)
            {
                // Enum.Parse throws if the Uid text is neither an enum member name nor a number.
                return Enum.Parse(targetType, s);
            }
            try
            {
                // Parsing "0" yields the enum value with numeric value zero; a type that is not an
                // enum throws, and that ends in UnsetValue.
                return Enum.Parse(targetType, "0");
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }

}
