// Stands in for DevExpress (DevExpress.Data.IListServer): a list whose rows are found by key.
using System.Collections;

namespace DevExpress.Data
{
    public interface IListServer : IList
    {
        object GetRowKey(int index);

        int GetRowIndexByKey(object key);
    }
}
