using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// The HR data part of a user-defined absence's form; the registration screen registers it as
    /// the view refreshed when a dictionary changes.
    /// </summary>
    public class CustomAbsenceHrDataViewModel : IDictionaryRefreshable
    {
        public CustomAbsenceHrDataViewModel(CustomHrDataModel model, ICppHrValue cppHrValue)
        {
        }

        /// <summary>
        /// It holds no dictionary's elements, so there is nothing to read again.
        /// </summary>
        public void RefreshDictionary(DictionaryName name)
        {
        }
    }
}
