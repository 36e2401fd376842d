// Stands in for DevExpress (DevExpress.Xpf.Docking.LayoutPanel): a docking panel holding one content.
namespace DevExpress.Xpf.Docking
{
    public class LayoutPanel : BaseLayoutItem
    {
    }
}
