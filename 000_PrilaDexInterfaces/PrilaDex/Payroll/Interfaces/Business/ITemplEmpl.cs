using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A template assigned to an employee from BeginDate (to EndDate; null: open).
    /// </summary>
    public interface ITemplEmpl
    {
        int IdEmpl { get; set; }

        int IdTempl { get; set; }

        DateTime? BeginDate { get; set; }

        DateTime? EndDate { get; set; }
    }
}
