using System;
using System.Reflection;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    public static class FilterableElementExtensions
    {
        /// <summary>
        /// The FilterableElement attribute of an enum value, or null when it has none.
        /// </summary>
        public static FilterableElementAttribute GetCustomFilterableElementAttribute(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<FilterableElementAttribute>();
        }
    }
}
