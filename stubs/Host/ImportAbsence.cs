// Stands in for the native program's absence import (IImportAbsence): absences are kept in memory;
// one that overlaps an absence the employee already has is refused with a status, the others get
// the next event instance id.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class ImportAbsence : IImportAbsence
    {
        public List<IEventAbsence> Added { get; } = new List<IEventAbsence>();

        public bool ValidateAbsence(IEventAbsence eventAbsence)
        {
            var overlaps = Added.Any(a => a.EmployeeId == eventAbsence.EmployeeId
                && a.DateFrom <= eventAbsence.DateTo && eventAbsence.DateFrom <= a.DateTo);
            eventAbsence.Status = overlaps ? "Nieobecność nakłada się na inną nieobecność pracownika.\n" : string.Empty;
            return !overlaps;
        }

        public void AddNewAbsence(List<IEventAbsence> eventAbsences)
        {
            foreach (var eventAbsence in eventAbsences)
            {
                if (ValidateAbsence(eventAbsence))
                {
                    eventAbsence.IdInstancji = Added.Count + 1;
                    Added.Add(eventAbsence);
                }
            }
        }
    }
}
