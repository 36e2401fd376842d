using System;
using PrilaDex.Payroll.Interfaces;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// An absence event made from a sick leave certificate; valid while no Status message is set.
    /// </summary>
    public class EventAbsence : IEventAbsence
    {
        public bool Valid => string.IsNullOrEmpty(Status);

        public string Status { get; set; }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public int EventId { get; set; }

        public string EventName { get; set; }

        public int EmployeeId { get; set; }

        public int IdInstancji { get; set; }
    }
}
