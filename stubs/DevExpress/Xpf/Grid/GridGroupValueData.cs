// Stands in for DevExpress (DevExpress.Xpf.Grid.GridGroupValueData): a group row's value and its row data.
namespace DevExpress.Xpf.Grid
{
    public class GridGroupValueData
    {
        public GridGroupValueData(RowData rowData, ColumnBase column, object value)
        {
            Column = column;
            RowData = rowData;
            Value = value;
        }

        public RowData RowData { get; }

        /// <summary>The column the rows are grouped by.</summary>
        public ColumnBase Column { get; }

        public object Value { get; }
    }
}
