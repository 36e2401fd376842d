using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Marks an enum value with the element subtypes (codes) it stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class FilterableElementAttribute : Attribute
    {
        public FilterableElementAttribute(params int[] subTypes)
        {
            Filter = new ElementFilter(subTypes);
        }

        public ElementFilter Filter { get; }

        public bool IsSubTypesContainsKey(int subType)
        {
            return Filter.SubTypes.Contains(subType);
        }
    }
}
