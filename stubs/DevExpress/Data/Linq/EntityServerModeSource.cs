// Stands in for DevExpress (DevExpress.Data.Linq.EntityServerModeSource): the rows of a queryable source,
// read once, keyed by the property named in KeyExpression.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Linq
{
    public class EntityServerModeSource : CollectionBase, IListServer
    {
        private IQueryable _source;

        public IQueryable QueryableSource
        {
            get => _source;
            set
            {
                _source = value;
                InnerList.Clear();
                // This stub copies every row when the source is set, whereas DevExpress server
                // mode queries the source on demand for only the rows a control needs.
                if (value != null)
                    InnerList.AddRange(value.Cast<object>().ToList());
            }
        }

        public string KeyExpression { get; set; }

        public object GetRowKey(int index)
        {
            if (index < 0 || index >= Count || string.IsNullOrEmpty(KeyExpression))
                return null;
            var row = InnerList[index];
            return row.GetType().GetProperty(KeyExpression)?.GetValue(row);
        }

        public int GetRowIndexByKey(object key)
        {
            for (var i = 0; i < Count; i++)
                if (Equals(GetRowKey(i), key))
                    return i;
            return -1;
        }
    }
}
