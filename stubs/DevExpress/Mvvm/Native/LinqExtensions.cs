// Stands in for DevExpress (DevExpress.Mvvm.Native): written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
{
    /// <summary>
    /// Sequence helpers.
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// The first item with the greatest key; throws on an empty sequence.
        /// </summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            Comparer<TKey> comparer = Comparer<TKey>.Default;
            using (IEnumerator<T> e = source.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                T max = e.Current;
                TKey maxKey = keySelector(max);
                while (e.MoveNext())
                {
                    TKey key = keySelector(e.Current);
                    if (comparer.Compare(key, maxKey) > 0)
                    {
                        max = e.Current;
                        maxKey = key;
                    }
                }
                return max;
            }
        }
    }
}
