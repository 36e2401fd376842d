using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Describes an optional PPK data item on its enum value: the group and name shown in the
    /// settings, and whether it is selected and can be chosen by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class OptionalPpkItemAttribute : Attribute
    {
        public int GroupIndex { get; set; } = 1;

        public string GroupName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Selected { get; set; }

        public bool Enabled { get; set; } = true;
    }
}
