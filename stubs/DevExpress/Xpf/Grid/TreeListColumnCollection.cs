// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeListColumnCollection): the columns, also found by field name.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class TreeListColumnCollection : ObservableCollection<TreeListColumn>
    {
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
