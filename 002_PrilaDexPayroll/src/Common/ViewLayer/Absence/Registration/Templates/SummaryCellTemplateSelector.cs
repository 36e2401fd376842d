/*
 * Picks the display template for a summary table cell from its HR value type. Strings, numbers,
 * dates and dictionary values each have their own settable template property, and numbers split
 * further into money and plain forms. An unset template or an unlisted type falls back to the base
 * selector, which returns null.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.Common.ViewLayer.Absence.Registration.Templates
{
    public class SummaryCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StringTemplate { get; set; }

        public DataTemplate DoubleTemplate { get; set; }

        public DataTemplate DoubleMoneyTemplate { get; set; }

        public DataTemplate DateTemplate { get; set; }

        public DataTemplate DictionaryTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            SummaryCell cell = item as SummaryCell;

            switch(cell.HRType) 
            {
                case HrValueType.String:
                    return StringTemplate ?? base.SelectTemplate(item, container);
                case HrValueType.Number:
                    // A cell with IsMoney true takes DoubleMoneyTemplate and any other number
                    // takes DoubleTemplate; whichever is chosen still falls back to the base
                    // selector when it is null.
                    DataTemplate res = cell.IsMoney ? DoubleMoneyTemplate : DoubleTemplate;
                    return res ?? base.SelectTemplate(item, container);
                case HrValueType.DateTime:
                    return DateTemplate ?? base.SelectTemplate(item, container);
                case HrValueType.Dictionary:
                    return DictionaryTemplate ?? base.SelectTemplate(item, container);
                default:
                    return base.SelectTemplate(item, container);
            }
        }
    }
}
