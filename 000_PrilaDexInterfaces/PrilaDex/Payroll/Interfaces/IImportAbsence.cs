using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The native program's absence import: checks absences against the calendar and adds them.
    /// </summary>
    public interface IImportAbsence
    {
        /// <summary>
        /// False when the absence cannot be added; its Status then says why.
        /// </summary>
        bool ValidateAbsence(IEventAbsence eventAbsence);

        /// <summary>
        /// Adds the absences; each added one gets its IdInstancji, the others their Status.
        /// </summary>
        void AddNewAbsence(List<IEventAbsence> eventAbsences);

        /// <summary>
        /// Adds one absence of the subtype under the given GUID (times kept when definedHour).
        /// </summary>
        EAbsenceImportResultStatus AddNewAbsence(Guid guid, int employeeId, int absenceType, DateTime? dateFrom, DateTime? dateTo, bool closedPeriod, bool definedHour);

        /// <summary>
        /// Removes the absence of the GUID; above 0 when it could not be removed.
        /// </summary>
        int RemoveAbsence(Guid guid);
    }
}
