using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Names the stored procedure result column that fills the marked property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StoredProcedureNameAttribute : Attribute
    {
        public StoredProcedureNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
