// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListView): the tree list's view. Its nodes are the rows
// of the items source, with children from ChildNodesSelector.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public class TreeListView : DataViewBase
    {
        public static readonly DependencyProperty ChildNodesSelectorProperty = DependencyProperty.Register(
            nameof(ChildNodesSelector), typeof(IChildNodesSelector), typeof(TreeListView));

        public static readonly DependencyProperty NodeImageSelectorProperty = DependencyProperty.Register(
            nameof(NodeImageSelector), typeof(TreeListNodeImageSelector), typeof(TreeListView));

        private List<TreeListNode> _nodes;
        private object _nodesSource;
        private readonly Dictionary<TreeListNode, System.Windows.Media.ImageSource> _images = new Dictionary<TreeListNode, System.Windows.Media.ImageSource>();

        public IChildNodesSelector ChildNodesSelector
        {
            get => (IChildNodesSelector)GetValue(ChildNodesSelectorProperty);
            set => SetValue(ChildNodesSelectorProperty, value);
        }

        public TreeListNodeImageSelector NodeImageSelector
        {
            get => (TreeListNodeImageSelector)GetValue(NodeImageSelectorProperty);
            set => SetValue(NodeImageSelectorProperty, value);
        }

        /// <summary>Items added to the row cell context menu.</summary>
        public ObservableCollection<BarItem> RowCellMenuCustomizations { get; } = new ObservableCollection<BarItem>();

        /// <summary>The top-level nodes, built from the tree list's rows.</summary>
        public List<TreeListNode> Nodes
        {
            get
            {
                // Nodes are rebuilt only when ItemsSource is a different object, so items added to
                // the same collection give no new nodes, while DevExpress follows collection
                // changes.
                if (_nodes == null || !ReferenceEquals(_nodesSource, DataControl?.ItemsSource))
                {
                    _nodesSource = DataControl?.ItemsSource;
                    _nodes = DataControl?.Rows.Select(BuildNode).ToList() ?? new List<TreeListNode>();
                }
                return _nodes;
            }
        }

        public TreeListNode FocusedNode => AllNodes().Skip(FocusedRowHandle).FirstOrDefault();

        /// <summary>
        /// Never raised in this stub, while DevExpress raises these while filtering and sorting.
        /// </summary>
        public event CustomColumnFilterListEventHandler CustomFilterPopupList;

        public event TreeListNodeFilterEventHandler CustomNodeFilter;

        public event RoutedEventHandler EndSorting;

        public void ExpandAllNodes() => SetExpanded(true);

        public void CollapseAllNodes() => SetExpanded(false);

        /// <summary>Moves the focus to a row, by handle.</summary>
        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;

        /// <summary>Asks the image selector again for a node's image.</summary>
        public void RefreshNodeImage(TreeListNode node)
        {
            // The image only goes into a map that nothing here reads, so no node's display
            // changes, while DevExpress redraws the node's image.
            if (NodeImageSelector != null)
                _images[node] = NodeImageSelector.Select(new TreeListRowData(node));
        }

        /// <summary>Printing needs a printer and a drawn view, which this stand-in has not.</summary>
        public void Print() => throw new System.NotSupportedException("Printing is not available here.");

        private void SetExpanded(bool expanded)
        {
            foreach (var node in AllNodes())
                node.IsExpanded = expanded;
        }

        private IEnumerable<TreeListNode> AllNodes()
        {
            var iterator = new TreeListNodeIterator(Nodes, true);
            while (iterator.MoveNext())
                yield return iterator.Current;
        }

        private TreeListNode BuildNode(object row)
        {
            var node = new TreeListNode(row);
            var children = ChildNodesSelector?.SelectChildren(row);
            if (children != null)
                foreach (var child in children)
                    node.AddChild(BuildNode(child));
            return node;
        }
    }
}
