// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListColumn).
namespace DevExpress.Xpf.Grid
{
    public class TreeListColumn : ColumnBase
    {
    }
}
