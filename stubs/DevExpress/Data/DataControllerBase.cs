// Stands in for DevExpress (DevExpress.Data.DataControllerBase): reads the rows of a grid's items source.
using System.Collections;
using System.Linq;

namespace DevExpress.Data
{
    public class DataControllerBase
    {
        private readonly IList _list;

        public DataControllerBase(object source)
        {
            _list = source as IList ?? (source as IEnumerable)?.Cast<object>().ToList();
        }

        public int ListSourceRowCount => _list?.Count ?? 0;

        public object GetRow(int listIndex) =>
            listIndex >= 0 && listIndex < ListSourceRowCount ? _list[listIndex] : null;
    }
}
