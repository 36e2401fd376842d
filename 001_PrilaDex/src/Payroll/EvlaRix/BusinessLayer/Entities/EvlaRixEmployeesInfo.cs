/*
 * Record of one employee's synchronisation: first and last sync times, the deactivation sync date,
 * and an active flag.
 */
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities
{
    public class EvlaRixEmployeesInfo
    {
        public int Id { get; set; }

        public int EmployeeId { get; set; }

        public DateTime FirstSynchronization { get; set; }

        public DateTime? LastSynchronization { get; set; }

        public DateTime? DeactiveSynchronizationDate { get; set; }   

        public bool IsActive { get; set; }
    }
}
