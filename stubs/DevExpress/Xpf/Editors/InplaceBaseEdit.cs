// Stands in for DevExpress (DevExpress.Xpf.Editors.InplaceBaseEdit): an editor drawn inside a grid cell.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class InplaceBaseEdit : Control
    {
    }
}
