using System.Collections;
using System.Collections.Generic;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// A read-only sequence of common-library objects handed out by its readers.
    /// </summary>
    public class DREnumerable<T> : IEnumerable<T>, System.IDisposable
    {
        private readonly List<T> items;

        public DREnumerable(IEnumerable<T> items)
        {
            this.items = new List<T>(items ?? new T[0]);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Lets the reader go; the items stay readable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
