// Stands in for DevExpress (DevExpress.Xpf.Grid.GridMenuType).
namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        Column,
        RowCell,
        GroupPanel,
        TotalSummary,
        GroupSummary
    }
}
