// Stands in for DevExpress (DevExpress.Xpf.Docking.BaseLayoutItem): an item of a docking layout.
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : ContentControl
    {
    }
}
