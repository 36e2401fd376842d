// Stands in for DevExpress (DevExpress.Xpf.Grid.IChildNodesSelector): gives the child rows of a tree list row.
using System.Collections;

namespace DevExpress.Xpf.Grid
{
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }
}
