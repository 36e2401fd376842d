// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListControl): a tree list over its items source.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class TreeListControl : DataControlBase
    {
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        protected override IEnumerable<ColumnBase> GetColumns() => Columns;
    }
}
