/*
 * Gives a DevExpress grid a custom sort that orders document rows by the creation date of their
 * group. Documents without a group are placed after grouped ones. OnAttached subscribes the
 * handler to the grid's CustomColumnSort event and OnDetaching removes it, so sorting is
 * customised only while the behavior is attached.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using System;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer
{
    public class GroupNameSortingBehavior : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.CustomColumnSort += OnCustomColumnSort;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
            base.OnDetaching();
        }

        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            DocumentExtended dataX = this.AssociatedObject.GetRowByListIndex(e.ListSourceRowIndex1) as DocumentExtended;
            DocumentExtended dataY = this.AssociatedObject.GetRowByListIndex(e.ListSourceRowIndex2) as DocumentExtended;

            if (dataX != null && dataY != null)
            {
                // When neither document has a group the event is left unhandled, so the grid falls
                // back to its default comparison.
                if (dataX.Document.Group != null || dataY.Document.Group != null)
                {
                    CustomColumnSortEventArgs args = e;
                    // An ungrouped document keeps the month and day of its own CreateDate but is
                    // moved to year 9998, which sorts it after grouped rows. CreateDate, or the
                    // group's CreateDate, must have a value, because .Value throws on null.
                    DateTime time = ((dataX.Document.Group == null) ? dataX.Document.CreateDate.Value.AddYears(9998 - dataX.Document.CreateDate.Value.Year) : dataX.Document.Group.CreateDate.Value);
                    DateTime time2 = (dataY.Document.Group == null) ? dataY.Document.CreateDate.Value.AddYears(9998 - dataY.Document.CreateDate.Value.Year) : dataY.Document.Group.CreateDate.Value;
                    args.Result = time.CompareTo(time2);
                    e.Handled = true;
                }
            }
        }
    }
}
