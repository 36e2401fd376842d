/*
 * Holds one vacation type picked from the list it is given and writes that type onto each
 * employee's model; the pick starts at the list's first element, or null when the list is empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves
{
    /// <summary>
    /// Vacation types for the collective registration; all are whole-day absences.
    /// </summary>
    public class CollectiveLeavesViewModel : ICollectiveSubVM
    {
        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; }

        public virtual DictionaryElement SelectedAbsenceType { get; set; }

        public bool IsHourly => false;

        public CollectiveLeavesViewModel(ObservableCollection<DictionaryElement> absenceTypes)
        {
            AbsenceTypes = absenceTypes;
            SelectedAbsenceType = absenceTypes.FirstOrDefault();
        }

        public void ApplyTo(IAbsenceModel model)
        {
            // Value is the type's name, so a null pick passes a null name.
            model.ChangeAbsence(SelectedAbsenceType?.Value);
        }
    }
}
