using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Removes every item that matches; returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            var toRemove = collection.Where(match).ToList();
            toRemove.ForEach(x => collection.Remove(x));
            return toRemove.Count;
        }
    }
}
