// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeList.TreeListNodeImageSelector): picks a node's image.
using System.Windows.Media;

namespace DevExpress.Xpf.Grid.TreeList
{
    public abstract class TreeListNodeImageSelector
    {
        public abstract ImageSource Select(TreeListRowData rowData);
    }
}
