// Stands in for DevExpress (DevExpress.Xpf.Grid.CellValueChangedEventArgs).
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, ColumnBase column, object value, object oldValue)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public object Value { get; }

        public object OldValue { get; }
    }
}
