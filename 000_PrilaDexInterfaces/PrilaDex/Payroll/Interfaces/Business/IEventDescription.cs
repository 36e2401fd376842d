using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Identity and dates of one event instance (an absence) of the native event manager.
    /// </summary>
    public interface IEventDescription
    {
        long IdInst { get; }

        long IdDef { get; }

        DateTime? DataOd { get; set; }

        DateTime? DataDo { get; set; }
    }
}
