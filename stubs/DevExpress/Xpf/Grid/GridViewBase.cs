// Stands in for DevExpress (DevExpress.Xpf.Grid.GridViewBase): the view of a GridControl.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public abstract class GridViewBase : DataViewBase
    {
        public GridControl Grid => DataControl as GridControl;

        public IList<GridColumn> VisibleColumns =>
            Grid == null ? new List<GridColumn>() : Grid.Columns.Concat(Grid.Bands.SelectMany(b => b.Columns)).Where(c => c.Visible).ToList();

        /// <summary>The focused row's data, null when no row is focused.</summary>
        public RowData FocusedRowData
        {
            get
            {
                var row = DataControl?.GetRow(FocusedRowHandle);
                return row == null ? null : new RowData(row, 0);
            }
        }
    }
}
