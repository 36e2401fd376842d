// Stands in for DevExpress (DevExpress.Xpf.Core.DXTabItem).
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabItem : TabItem
    {
    }
}
