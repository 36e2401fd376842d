// Stands in for DevExpress (DevExpress.Xpf.Editors.ComboBoxEdit).
namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : PopupBaseEdit
    {
    }
}
