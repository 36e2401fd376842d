using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// The subtype codes a filterable element covers.
    /// </summary>
    public class ElementFilter
    {
        public ElementFilter(IEnumerable<int> subTypes)
        {
            SubTypes = new List<int>(subTypes ?? new int[0]);
        }

        public List<int> SubTypes { get; }
    }
}
