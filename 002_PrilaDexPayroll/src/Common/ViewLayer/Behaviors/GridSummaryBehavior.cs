/*
 * Computes two custom total summaries for a DevExpress grid. The Selected summary shows how many
 * rows are selected, and the WplataMiesieczna summary adds up that field across rows. The grid
 * calls the summary handler in Start, Calculate and Finalize steps for each summary item, and the
 * running total lives in the sum field between those steps. Selection changes force the totals to
 * recalculate, so the selected count stays current.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class GridSummaryBehavior : Behavior<GridControl>
    {
        private double sum;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.CustomSummary += Grid_CustomSummary;
            AssociatedObject.SelectionChanged += Grid_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CustomSummary -= Grid_CustomSummary;
            AssociatedObject.SelectionChanged -= Grid_SelectionChanged;
        }

        private void Grid_CustomSummary(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            if(e.IsTotalSummary)
            {
                GridSummaryItem item = e.Item as GridSummaryItem;
                switch(e.SummaryProcess)
                {
                    case DevExpress.Data.CustomSummaryProcess.Start:
                        if(item.FieldName == "Selected")
                        {
                            // The count is set at Start and kept; it comes from the grid's
                            // selection, not from row values.
                            e.TotalValue = AssociatedObject?.SelectedItems?.Count ?? 0;
                        }

                        if(item.FieldName == "WplataMiesieczna")
                        {
                            sum = 0;
                        }

                        break;
                    case DevExpress.Data.CustomSummaryProcess.Calculate:
                        if(item.FieldName == "WplataMiesieczna")
                        {
                            // FieldValue must be a boxed double for this unboxing cast; e.g. rows
                            // of 100.5 and 200 leave sum at 300.5 for Finalize.
                            sum += (double)e.FieldValue;
                        }

                        break;
                    case DevExpress.Data.CustomSummaryProcess.Finalize:
                        if(item.FieldName == "WplataMiesieczna")
                        {
                            e.TotalValue = sum;
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        private void Grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            AssociatedObject.UpdateTotalSummary();
        }
    }
}
