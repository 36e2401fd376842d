// Stands in for DevExpress (DevExpress.Xpf.Grid.GridSortInfo): sorts by a field.
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
    public class GridSortInfo
    {
        public GridSortInfo(string fieldName, ListSortDirection sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }

        public ListSortDirection SortOrder { get; set; }

        public int SortIndex { get; set; }
    }
}
