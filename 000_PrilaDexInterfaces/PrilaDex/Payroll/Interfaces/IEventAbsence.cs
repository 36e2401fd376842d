using System;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// An absence event made from a sick leave certificate.
    /// </summary>
    public interface IEventAbsence
    {
        bool Valid { get; }

        /// <summary>
        /// Why the absence cannot be added; empty when it can.
        /// </summary>
        string Status { get; set; }

        DateTime? DateFrom { get; set; }

        DateTime? DateTo { get; set; }

        int EventId { get; set; }

        string EventName { get; set; }

        int EmployeeId { get; set; }

        /// <summary>
        /// The calendar event instance the absence was added as; 0 until it is added.
        /// </summary>
        int IdInstancji { get; set; }
    }
}
