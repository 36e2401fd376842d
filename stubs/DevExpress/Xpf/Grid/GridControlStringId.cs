// Stands in for DevExpress (DevExpress.Xpf.Grid.GridControlStringId): ids of the grid's display strings.
namespace DevExpress.Xpf.Grid
{
    public enum GridControlStringId
    {
        ClipboardCopyPopupTitle
    }
}
