// Stands in for DevExpress (DevExpress.Xpf.Docking.Base.DockingLocalizer): the docking display strings.
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Docking.Base
{
    public class DockingLocalizer : XtraLocalizer<DockingStringId>
    {
    }
}
