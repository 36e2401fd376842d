using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration
{
    /// <summary>
    /// The absence types that have their own registration form, by the GUID of their category in
    /// the absence category dictionary. Types of a category not listed here are user-defined.
    /// </summary>
    public static class AbsenceConfiguration
    {
        public static readonly Dictionary<string, string[]> CategoryGuidToPredefinedTypes = new Dictionary<string, string[]>
        {
            ["51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A"] = AbsenceViewModel.CreateAbsenceTypes().Select(x => x.Value).ToArray(),
            ["832354CD-7572-471B-9A42-702CFCF1B625"] = AbsenceMappings.SickLeaveToEventId.Keys.ToArray(),
            ["DEB5656A-7CD2-4885-A9AD-758459033BF9"] = ParentalAbsencesViewModel.CreateAbsenceKinds().ToArray(),
            ["9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E"] = OtherAbsencesViewModel.CreateAbsenceTypes().Select(x => x.Value).ToArray(),
        };
    }
}
