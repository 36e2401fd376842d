// Stands in for DevExpress (DevExpress.Xpf.Core.DXWindow).
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }
}
