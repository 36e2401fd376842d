/*
 * Turns a row object into a code string for XAML bindings. Because ProvideValue returns the
 * converter itself, it can be used inline as a markup extension.
 */
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Models;
using PrilaDex.Payroll.Files.PersonalFiles.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class EzlaDataToImportConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checks run in order, so an object implementing several of these interfaces gets the
            // first match. Import data gives 1 when its employee data id is above 0, and 0 when
            // the id is zero, negative or the employee data is null. Settled data gives 2, an
            // absence gives 3, and anything else gives an empty string.
            if (value is IEzlaDataToImport)
            {
                var data = value as IEzlaDataToImport;
                if(value is IEzlaDataToImport && data.EzlaEmployeeData?.id > 0)
                {
                    return "1";
                }
                return "0";
            }

            if (value is IEzlaData) //już mamy rozliczone dane
                return "2";

            if (value is IEventAbsence)
                return "3";

            return string.Empty;
        }

        /// <summary>
        /// One-way only: a binding that writes back through this converter gets
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
