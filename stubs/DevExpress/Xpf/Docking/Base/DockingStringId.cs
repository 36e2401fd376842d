// Stands in for DevExpress (DevExpress.Xpf.Docking.Base.DockingStringId): ids of the docking display strings.
namespace DevExpress.Xpf.Docking.Base
{
    public enum DockingStringId
    {
        HideTabs
    }
}
