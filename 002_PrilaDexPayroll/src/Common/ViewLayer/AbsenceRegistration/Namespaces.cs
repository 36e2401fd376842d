// Namespaces that the absence registration controls import but that hold none of the types they use.
namespace PrilaDex.Payroll.Common.Dictionary { }
namespace PrilaDex.Administration.ApplicationLayer.Dna { }
namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Helpers { }
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.IndividualLeaves { }
