// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListNodeFilterEventArgs).
using System;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeFilterEventArgs : EventArgs
    {
        public TreeListNodeFilterEventArgs(TreeListNode node, bool visible)
        {
            Node = node;
            Visible = visible;
        }

        public TreeListNode Node { get; }

        public bool Visible { get; set; }

        public bool Handled { get; set; }
    }
}
