// Stands in for DevExpress (DevExpress.Xpf.Grid.FocusedColumnChangedEventArgs).
using System;

namespace DevExpress.Xpf.Grid
{
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(ColumnBase oldColumn, ColumnBase newColumn)
        {
            OldColumn = oldColumn;
            NewColumn = newColumn;
        }

        public ColumnBase OldColumn { get; }

        public ColumnBase NewColumn { get; }
    }
}
