using System;

namespace PrilaDex.Payroll.BusinessLayer.Attributes
{
    /// <summary>
    /// Names the JSON property under which a list of the marked class is sent (e.g. "users").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class JsonPropertyNameAttribute : Attribute
    {
        public JsonPropertyNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
