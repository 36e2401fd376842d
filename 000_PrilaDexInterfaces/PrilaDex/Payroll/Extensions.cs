/*
 * Copies a sequence, in order, into a new ObservableCollection; a null source throws.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll
{
    public static class Extensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source);
    }
}
