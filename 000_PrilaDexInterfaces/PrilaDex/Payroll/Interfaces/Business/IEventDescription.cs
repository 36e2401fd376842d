using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An event added to an employee's calendar.
    /// </summary>
    public interface IEventDescription
    {
        int IdInst { get; }

        long IdDef { get; }

        DateTime? DataOd { get; set; }

        DateTime? DataDo { get; set; }
    }
}
