// Stands in for DevExpress (DevExpress.Data.CustomSummaryEventArgs): one step of a custom summary pass.
using System;

namespace DevExpress.Data
{
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(object item, CustomSummaryProcess summaryProcess, bool isTotalSummary, object fieldValue, object totalValue)
        {
            Item = item;
            SummaryProcess = summaryProcess;
            IsTotalSummary = isTotalSummary;
            FieldValue = fieldValue;
            TotalValue = totalValue;
        }

        /// <summary>The summary item being computed.</summary>
        public object Item { get; }

        public CustomSummaryProcess SummaryProcess { get; }

        public bool IsTotalSummary { get; }

        /// <summary>The field value of the current row (Calculate stage).</summary>
        public object FieldValue { get; }

        public object TotalValue { get; set; }
    }
}
