// Stands in for DevExpress (DevExpress.Xpf.Grid.FilterPopupMode).
namespace DevExpress.Xpf.Grid
{
    public enum FilterPopupMode
    {
        Default,
        List,
        CheckedList,
        Custom
    }
}
