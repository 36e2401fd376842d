// Stands in for DevExpress (DevExpress.Xpf.Grid.GroupRowData): the data of a group row.
namespace DevExpress.Xpf.Grid
{
    public class GroupRowData : RowData
    {
        public GroupRowData(object row, int level, object groupValue) : base(row, level)
        {
            GroupValue = groupValue;
        }

        public object GroupValue { get; }
    }
}
