// Stands in for DevExpress (DevExpress.Xpf.Core.DXTabControl).
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl
    {
    }
}
