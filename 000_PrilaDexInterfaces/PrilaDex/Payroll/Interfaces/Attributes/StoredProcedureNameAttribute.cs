using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Names the result column of a stored procedure that fills the marked property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class StoredProcedureNameAttribute : Attribute
    {
        public StoredProcedureNameAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Column name in the procedure's result.
        /// </summary>
        public string Name { get; }
    }
}
