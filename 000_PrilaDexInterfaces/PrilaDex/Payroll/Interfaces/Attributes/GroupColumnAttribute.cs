using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Marks a property whose column a grid groups its rows by; Level orders nested groupings (0 first).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GroupColumnAttribute : Attribute
    {
        public GroupColumnAttribute(int level)
        {
            Level = level;
        }

        public int Level { get; }
    }
}
