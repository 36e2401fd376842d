// Stands in for DevExpress (DevExpress.Xpf.Grid.GridSortInfoCollection).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridSortInfoCollection : ObservableCollection<GridSortInfo>
    {
        public void AddRange(IEnumerable<GridSortInfo> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}
