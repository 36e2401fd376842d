using System;

namespace PrilaDex.Payroll.Managment.Windows.Attributes
{
    /// <summary>
    /// Marks the class of a PPK API plugin assembly and names the institution's client it connects to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PPKPluginAttribute : Attribute
    {
        public PPKPluginAttribute(string apiClientGuidId, string apiClientName)
        {
            APIClientGuidId = new Guid(apiClientGuidId);
            APIClientName = apiClientName;
        }

        public Guid APIClientGuidId { get; }

        public string APIClientName { get; }
    }
}
