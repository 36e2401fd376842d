// Stands in for DevExpress (DevExpress.Xpf.Grid.CustomColumnFilterListEventArgs): asks whether a node's value
// goes into a column's filter list.
using System;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnFilterListEventArgs : EventArgs
    {
        public CustomColumnFilterListEventArgs(ColumnBase column, TreeListNode node)
        {
            Column = column;
            Node = node;
        }

        public ColumnBase Column { get; }

        public TreeListNode Node { get; }

        public bool Visible { get; set; } = true;
    }
}
