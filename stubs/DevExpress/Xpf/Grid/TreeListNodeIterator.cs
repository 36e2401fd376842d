// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListNodeIterator): walks nodes depth first.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeIterator
    {
        private readonly Stack<TreeListNode> _pending = new Stack<TreeListNode>();
        private readonly bool _visitChildren;

        public TreeListNodeIterator(IList<TreeListNode> nodes, bool visitChildren)
        {
            _visitChildren = visitChildren;
            for (var i = nodes.Count - 1; i >= 0; i--)
                _pending.Push(nodes[i]);
        }

        public TreeListNode Current { get; private set; }

        public bool MoveNext()
        {
            if (_pending.Count == 0)
                return false;
            Current = _pending.Pop();
            if (_visitChildren)
                for (var i = Current.Nodes.Count - 1; i >= 0; i--)
                    _pending.Push(Current.Nodes[i]);
            return true;
        }
    }
}
