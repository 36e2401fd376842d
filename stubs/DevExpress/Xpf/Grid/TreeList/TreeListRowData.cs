// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeList.TreeListRowData): a tree list row with its node.
namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListRowData : RowData
    {
        public TreeListRowData(TreeListNode node) : base(node.Content, node.Level)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }
}
