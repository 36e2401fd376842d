using System;

namespace PrilaDex.Payroll.BusinessLayer.Attributes
{
    /// <summary>
    /// The marked property is written under the JsonPropertyName of its value's class (of the
    /// element class for an array).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class JsonPropertyCustomNameAttribute : Attribute
    {
    }
}
