// Stands in for DevExpress (DevExpress.Xpf.Grid.RowDoubleClickEventArgs).
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}
