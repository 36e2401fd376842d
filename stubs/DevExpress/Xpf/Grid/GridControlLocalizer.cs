// Stands in for DevExpress (DevExpress.Xpf.Grid.GridControlLocalizer): the grid's display strings.
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Grid
{
    public class GridControlLocalizer : XtraLocalizer<GridControlStringId>
    {
    }
}
