// Stands in for DevExpress (DevExpress.Xpf.Grid.BestFitMode).
namespace DevExpress.Xpf.Grid
{
    public enum BestFitMode
    {
        Default,
        AllRows,
        VisibleRows,
        Smart
    }
}
