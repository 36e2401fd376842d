// Stands in for DevExpress (DevExpress.Xpf.Editors.EditorPlacement).
namespace DevExpress.Xpf.Editors
{
    public enum EditorPlacement
    {
        None,
        EditBox,
        Popup
    }
}
