using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An identifier value searched for an employee: an HR element, optionally its attribute, and
    /// the value as text or as a date.
    /// </summary>
    public interface ICustomId
    {
        int IdElement { get; set; }

        int? IdAttribute { get; set; }

        string Value { get; set; }

        DateTime DateValue { get; set; }
    }
}
