// Stands in for DevExpress (DevExpress.Xpf.Grid.RowData): a grid row as the row templates see it.
namespace DevExpress.Xpf.Grid
{
    public class RowData
    {
        public RowData(object row, int level)
        {
            Row = row;
            Level = level;
        }

        public object Row { get; }

        public int Level { get; }
    }
}
