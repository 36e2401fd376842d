using System;

namespace PrilaDex.Payroll.Interfaces.Attributes
{
    /// <summary>
    /// Marks a method that an implementation does not support; an override without it does. The
    /// texts are shown to the user instead of calling it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class NotImplementedMethodAttribute : Attribute
    {
        public string Description { get; set; }

        public string ErrorMessage { get; set; }

        public string Tooltip { get; set; }
    }
}
