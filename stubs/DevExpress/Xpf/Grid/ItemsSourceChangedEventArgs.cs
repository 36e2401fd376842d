// Stands in for DevExpress (DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs).
using System;

namespace DevExpress.Xpf.Grid
{
    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }
}
