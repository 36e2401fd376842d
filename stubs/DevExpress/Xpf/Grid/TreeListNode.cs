// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListNode): a node of a tree list, holding one row.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public TreeListNode(object content)
        {
            Content = content;
        }

        public object Content { get; }

        public TreeListNode ParentNode { get; private set; }

        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public int ActualLevel => Level;

        public bool IsExpanded { get; set; }

        /// <summary>True when the filter hides the node.</summary>
        public bool IsFiltered { get; set; }

        public void AddChild(TreeListNode node)
        {
            node.ParentNode = this;
            Nodes.Add(node);
        }
    }
}
