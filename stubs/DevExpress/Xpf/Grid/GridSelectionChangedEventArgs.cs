// Stands in for DevExpress (DevExpress.Xpf.Grid.GridSelectionChangedEventArgs).
using System;

namespace DevExpress.Xpf.Grid
{
    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(DataControlBase source)
        {
            Source = source;
        }

        public DataControlBase Source { get; }
    }
}
