/*
 * Supplies DevExpress docking text: lookups go straight to the base localizer, and the string
 * table adds a custom HideTabs caption after the defaults.
 */
using DevExpress.Xpf.Docking.Base;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK
{
    public class DockingLocalizerEx : DockingLocalizer
    {
        public override string GetLocalizedString(DockingStringId id)
        {
            return base.GetLocalizedString(id);
        }

        protected override void PopulateStringTable()
        {
            base.PopulateStringTable();
            AddString(DockingStringId.HideTabs, "Zakładki ukryte");
        }
    }
}
