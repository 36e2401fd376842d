// Stands in for DevExpress (DevExpress.Xpf.Editors.TextEdit).
namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextEditBase
    {
    }
}
