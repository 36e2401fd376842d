/*
 * Gives the DevExpress grid's Polish string table an empty clipboard copy popup title and keeps
 * the other strings.
 */
using DevExpress.Xpf.Grid;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class GridControlLocalizerEx : GridControlLocalizer
    {
        public override string Language => "Polish";

        protected override void PopulateStringTable()
        {
            base.PopulateStringTable();
            this.AddString(GridControlStringId.ClipboardCopyPopupTitle, "");
        }
    }
}
