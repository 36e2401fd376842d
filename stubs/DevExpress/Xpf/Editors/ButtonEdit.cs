// Stands in for DevExpress (DevExpress.Xpf.Editors.ButtonEdit).
namespace DevExpress.Xpf.Editors
{
    public class ButtonEdit : TextEdit
    {
    }
}
