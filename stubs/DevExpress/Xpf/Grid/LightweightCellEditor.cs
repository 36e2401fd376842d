// Stands in for DevExpress (DevExpress.Xpf.Grid.LightweightCellEditor): a grid cell's editor host.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class LightweightCellEditor : Decorator
    {
    }
}
