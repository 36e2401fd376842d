// Stands in for DevExpress (DevExpress.Xpf.Grid.GridGroupValueData): a group row's value and its row data.
namespace DevExpress.Xpf.Grid
{
    public class GridGroupValueData
    {
        public GridGroupValueData(RowData rowData, object value)
        {
            RowData = rowData;
            Value = value;
        }

        public RowData RowData { get; }

        public object Value { get; }
    }
}
