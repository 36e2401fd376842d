// Stands in for DevExpress (DevExpress.Xpf.Docking.LayoutGroup): a group of layout items.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();
    }
}
