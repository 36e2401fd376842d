// Stands in for DevExpress (DevExpress.Xpf.Grid.GridControl): a grid over its items source, with columns
// (directly or under bands).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridControlBandCollection Bands { get; } = new GridControlBandCollection();

        /// <summary>Stops grouping by every column.</summary>
        public void ClearGrouping()
        {
            foreach (GridColumn column in GetColumns())
                column.GroupIndex = -1;
        }

        public ObservableCollection<GridSummaryItem> TotalSummary { get; } = new ObservableCollection<GridSummaryItem>();

        public event CustomSummaryEventHandler CustomSummary;

        public event CustomColumnSortEventHandler CustomColumnSort;

        public object GetRowByListIndex(int listIndex) => DataController.GetRow(listIndex);

        /// <summary>Recomputes the total summaries: CustomSummary handlers get Start, Calculate per row, Finalize.</summary>
        public void UpdateTotalSummary()
        {
            foreach (var item in TotalSummary)
            {
                var start = new CustomSummaryEventArgs(item, CustomSummaryProcess.Start, true, null, null);
                CustomSummary?.Invoke(this, start);
                var total = start.TotalValue;
                foreach (var row in Rows)
                {
                    var value = row?.GetType().GetProperty(item.FieldName)?.GetValue(row);
                    var step = new CustomSummaryEventArgs(item, CustomSummaryProcess.Calculate, true, value, total);
                    CustomSummary?.Invoke(this, step);
                    total = step.TotalValue;
                }
                var end = new CustomSummaryEventArgs(item, CustomSummaryProcess.Finalize, true, null, total);
                CustomSummary?.Invoke(this, end);
                item.Value = end.TotalValue;
            }
        }

        /// <summary>Opens every group row; rows are not drawn here, so nothing else changes.</summary>
        public void ExpandAllGroups()
        {
        }

        protected override IEnumerable<ColumnBase> GetColumns() => Columns.Concat(Bands.SelectMany(b => b.Columns));
    }
}
