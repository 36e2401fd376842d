// Stands in for DevExpress (DevExpress.Xpf.Grid.LookUp.LookUpEdit): a lookup editor whose popup is a grid.
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : LookUpEditBase
    {
        private GridControl _grid;

        /// <summary>The grid of the popup, over the editor's items.</summary>
        public GridControl GetGridControl()
        {
            _grid = _grid ?? new GridControl();
            _grid.ItemsSource = ItemsSource;
            return _grid;
        }
    }
}
