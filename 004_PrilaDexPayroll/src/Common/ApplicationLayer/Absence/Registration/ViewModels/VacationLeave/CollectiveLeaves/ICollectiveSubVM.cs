using System.Collections.ObjectModel;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves
{
    /// <summary>
    /// The category part of the collective registration: the absence type chosen once for every
    /// employee.
    /// </summary>
    public interface ICollectiveSubVM
    {
        ObservableCollection<DictionaryElement> AbsenceTypes { get; }

        DictionaryElement SelectedAbsenceType { get; set; }

        /// <summary>
        /// True when the chosen type is registered in hours rather than whole days.
        /// </summary>
        bool IsHourly { get; }

        /// <summary>
        /// Sets the chosen absence on one employee's model.
        /// </summary>
        void ApplyTo(IAbsenceModel model);
    }
}
