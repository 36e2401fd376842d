using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Marks a property that field processing skips when Ignore is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreFieldAttribute : Attribute
    {
        public IgnoreFieldAttribute(bool ignore)
        {
            Ignore = ignore;
        }

        public bool Ignore { get; }
    }
}
