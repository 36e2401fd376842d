/*
 * Builds the absence registration screen's combined list of absence types, sorted by Value, and
 * passes the chosen type's Value on through RaiseAbsenceChanged. The list is built from the
 * sickness, parental, standard and other absence sources with renumbered ids, or replaced by
 * supplied name and id tuples. A stored delegate opens an employee's absence list window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels 
{
    public class AllAbsencesViewModel : BaseAbsenceViewModel
    {
        /// <summary>
        /// May be null, in which case OpenEmplAbsences does nothing.
        /// </summary>
        private readonly WindowAbsenceListEvent openAbsListWindow;

        /// <summary>
        /// These are fixed values: this view never reports itself as saved, and it carries company
        /// id 0 and no event ids.
        /// </summary>
        public override bool IsSaved => false;
        public override int HrCompId => 0;
        public override int[] EventIds { get; } = new int[0];

        public override DictionaryElement SelectedAbsenceType { get; set; }
        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; set; }        

        public AllAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, EventHandler close) : base(false, close)
        {
            openAbsListWindow = openAbsenceListWindow;
            SelectEmpVM = selectEmpVM;
            AbsenceTypes = CreateAbsenceTypes();
        }

        /// <summary>
        /// The list of the registration screen: every absence name given, predefined and
        /// user-defined, under its id, sorted by name.
        /// </summary>
        public AllAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds) : this(selectEmpVM, openAbsenceListWindow, close)
        {
            // This runs after the chained constructor has built the default list, so the supplied
            // name and id pairs replace it.
            AbsenceTypes = absenceNamesAndIds.Select(x => new DictionaryElement(x.Item1, x.Item2)).OrderBy(x => x.Value).ToObservableCollection();
        }

        private ObservableCollection<DictionaryElement> CreateAbsenceTypes()
        {
            ObservableCollection<DictionaryElement> absTypes = new ObservableCollection<DictionaryElement>();
            // Sickness takes id 1, so the parental kinds are numbered from 2 upward in the order
            // they are listed.
            int indx = 2;
            absTypes.Add(new DictionaryElement(DictionaryName.NoweNieobecnosci, "Choroba", 0, 1));

            foreach (string parAbsenceKind in ParentalAbsencesViewModel.CreateAbsenceKinds())
            {
                absTypes.Add(new DictionaryElement(DictionaryName.NoweNieobecnosci, parAbsenceKind, 0, indx));
                indx++;
            }
            // This is the highest parental id, used as an offset: with three parental kinds (ids 2
            // to 4), a standard type with ValueId 1 gets id 5.
            int maxValueId = indx - 1;

            foreach (var absenceType in AbsenceViewModel.CreateAbsenceTypes())
            {
                // The ids stay distinct only if each source numbers its own types consecutively
                // from 1.
                absTypes.Add(new DictionaryElement(absenceType.DictName, absenceType.Value, absenceType.DictId, maxValueId + absenceType.ValueId));
                indx++;
            }
            // indx advanced once per standard type, so with k standard types the other types start
            // at id 5 + k in the example above.
            maxValueId = indx - 1;

            foreach (var absenceType in OtherAbsencesViewModel.CreateAbsenceTypes())
            {
                absTypes.Add(new DictionaryElement(absenceType.DictName, absenceType.Value, absenceType.DictId, maxValueId + absenceType.ValueId));
            }
            // Sorting happens after every id is assigned, so the ids follow source order while the
            // display order follows Value.
            return absTypes.OrderBy(x => x.Value).ToObservableCollection();
        }

        protected void OnSelectedAbsenceTypeChanged()
        {
            // Clearing the selection raises no change.
            if (SelectedAbsenceType != null)
            {
                RaiseAbsenceChanged(SelectedAbsenceType.Value);
            }
        }

        public virtual void OpenEmplAbsences()
        {
            // Passes the employee id, with the current time as both the start and the end of the
            // range.
            openAbsListWindow?.Invoke(SelectEmpVM.EmployeeId, DateTime.Now, DateTime.Now);
        }
    }
}
