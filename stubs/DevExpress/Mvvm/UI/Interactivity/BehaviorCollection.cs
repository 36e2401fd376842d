// Stands in for DevExpress (DevExpress.Mvvm.UI.Interactivity): written from the callers in this repository.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// The behaviours of one element; a behaviour is attached while it is in the collection.
    /// </summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            Owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject Owner { get; private set; }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Behavior behavior in attached.ToArray())
            {
                if (!Contains(behavior))
                {
                    attached.Remove(behavior);
                    behavior.Detach();
                }
            }
            foreach (Behavior behavior in this)
            {
                if (!attached.Contains(behavior))
                {
                    attached.Add(behavior);
                    behavior.Attach(Owner);
                }
            }
        }
    }
}
