// Stands in for DevExpress (DevExpress.Xpf.Editors.CheckEdit): a check box editor whose edit value is its state.
namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : BaseEdit
    {
    }
}
