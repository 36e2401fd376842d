/*
 * Lets a bound view take a batch of additions or removals as one change: items go straight into
 * the inner Items list, which raises nothing per item, and then one Reset follows along with the
 * Count and indexer notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Observable collection that adds or removes many items with a single Reset notification.
    /// </summary>
    public class ExtendedObservableCollection<T> : ObservableCollection<T>
    {
        public ExtendedObservableCollection()
        {
        }

        public ExtendedObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            // Throws when the collection is changed while a CollectionChanged event is still being
            // raised to more than one handler.
            CheckReentrancy();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            NotifyReset();
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            // Copying the input first lets a caller pass this collection itself. Items that are
            // not present are skipped, and an empty batch still raises Reset.
            foreach (var item in new List<T>(items))
            {
                Items.Remove(item);
            }
            NotifyReset();
        }

        private void NotifyReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
