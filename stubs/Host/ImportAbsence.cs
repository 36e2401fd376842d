// Stands in for the native program's absence import (IImportAbsence): absences are kept in memory;
// one that overlaps an absence the employee already has is refused with a status, the others get
// the next event instance id. Absences of the HR service link are kept by their GUID.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class ImportAbsence : IImportAbsence
    {
        public List<IEventAbsence> Added { get; } = new List<IEventAbsence>();

        /// <summary>
        /// Absences added by GUID: employee, subtype, from, to.
        /// </summary>
        public Dictionary<Guid, Tuple<int, int, DateTime?, DateTime?>> ByGuid { get; } = new Dictionary<Guid, Tuple<int, int, DateTime?, DateTime?>>();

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

        /// <summary>
        /// Missing or reversed dates give BadDate; otherwise the absence is kept (replacing one of
        /// the same GUID).
        /// </summary>
        public EAbsenceImportResultStatus AddNewAbsence(Guid guid, int employeeId, int absenceType, DateTime? dateFrom, DateTime? dateTo, bool closedPeriod, bool definedHour)
        {
            if (dateFrom == null || dateTo == null || dateFrom > dateTo)
            {
                return EAbsenceImportResultStatus.BadDate;
            }

            ByGuid[guid] = Tuple.Create(employeeId, absenceType, dateFrom, dateTo);
            return EAbsenceImportResultStatus.Good;
        }

        /// <summary>
        /// 0 when the absence was removed, 1 when there is none of the GUID.
        /// </summary>
        public int RemoveAbsence(Guid guid)
        {
            return ByGuid.Remove(guid) ? 0 : 1;
        }
    }
}
