/*
 * Drives the form for one absence of a user-defined category. Both public constructors first run
 * the shared private one, which builds the type list and wires the employee picker and buttons
 * panel; each then creates DateRangesVM and sets the starting type. The chosen type and employee
 * are pushed into the CustomModel that the ranges view model is built on, and saving, confirming
 * and clearing ranges go through DateRangesVM.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// The form of a user-defined absence category: the absence types of the category, saved
    /// under their event definitions, with the HR data shown for the chosen type.
    /// </summary>
    public class CustomAbsencesViewModel : BaseAbsenceViewModel
    {
        private readonly string categoryName;
        private readonly CustomModel absenceModel;
        private readonly bool isEditMode;
        private readonly WindowAbsenceListEvent openAbsenceListWindow;
        /// <summary>
        /// Assigned only by the edit constructor, so on a new absence it stays null.
        /// </summary>
        private readonly ISageMessageBoxService msgService;

        /// <summary>
        /// A new absence of the category's first type; the range picked in the calendar is preset.
        /// </summary>
        public CustomAbsencesViewModel(string categoryName, SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow,
            CustomModel absenceModel, IMainFrame mainFrame, DateRange selectedDates, IWorkMgr workMgr, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds, CustomAbsenceHrDataViewModel hrDataVM)
            : this(categoryName, selectEmpVM, openAbsenceListWindow, absenceModel, close, absenceNamesAndIds, hrDataVM, false)
        {
            // The model gets the current employee before the ranges view model is created on it.
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM = ViewModelSource.Create(() => new AddDateRangesOtherViewModel(absenceModel, mainFrame));
            if (selectedDates != null)
            {
                // The calendar's pick fills the last range; Last() needs DateRangeVMs to hold at
                // least one entry.
                DateRangesVM.DateRangeVMs.Last().Begin = selectedDates.Begin;
                DateRangesVM.DateRangeVMs.Last().End = selectedDates.End;
            }

            // Comes after DateRangesVM is set, so if DevExpress POCO runs
            // OnSelectedAbsenceTypeChanged on this assignment, the ranges exist to be updated.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault();
            ButtonsPanel.SetInitialState(ButtonsPanelState.PlainAdd);
        }

        /// <summary>
        /// A saved absence: its type comes from the loaded event's name.
        /// </summary>
        public CustomAbsencesViewModel(string categoryName, SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow,
            CustomModel absenceModel, int instanceId, IMainFrame mainFrame, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds, CustomAbsenceHrDataViewModel hrDataVM)
            : this(categoryName, selectEmpVM, openAbsenceListWindow, absenceModel, close, absenceNamesAndIds, hrDataVM, true)
        {
            absenceModel.AddSavedAbsece(instanceId);
            DateRangesVM = ViewModelSource.Create(() => new EditDateRangesOtherViewModel(absenceModel, mainFrame));
            // Only the edited ranges report an absence removed elsewhere.
            msgService = new SageMessageBoxServiceBase();
            // A stored name that matches no type of the category leaves the selection null, which
            // keeps CanSave and CanConfirm false.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceModel.AbsenceName);
            ButtonsPanel.SetInitialStateForPlainEdit(DateRangesVM.IsConfirmed);
        }

        /// <summary>
        /// The base gets the model's permission to execute events; DateRangesVM and the type are
        /// set by the calling constructor only after this body runs.
        /// </summary>
        private CustomAbsencesViewModel(string categoryName, SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow,
            CustomModel absenceModel, EventHandler close, Tuple<string, int, bool>[] absenceNamesAndIds,
            CustomAbsenceHrDataViewModel hrDataVM, bool isEditMode)
            : base(absenceModel.HasPermissionToExecuteEvent(), close)
        {
            this.categoryName = categoryName;
            this.absenceModel = absenceModel;
            this.isEditMode = isEditMode;
            this.openAbsenceListWindow = openAbsenceListWindow;
            AbsenceTypes = new ObservableCollection<DictionaryElement>(absenceNamesAndIds.Select(x => new DictionaryElement(x.Item1, x.Item2)));
            // Only positive ids count as event ids: ids 12, 0 and 7 give EventIds [12, 7], while
            // all three types stay selectable.
            EventIds = absenceNamesAndIds.Where(x => x.Item2 > 0).Select(x => x.Item2).ToArray();

            SelectEmpVM = selectEmpVM;
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;

            ButtonsPanel.SaveAbsence += Save;
            ButtonsPanel.CanSaveAbsence += CanSave;
            ButtonsPanel.ConfirmAbsence += Confirm;
            ButtonsPanel.CanConfrimAbsence += CanConfirm;
            ButtonsPanel.RemoveAbsence += RemoveAbsence;
            ButtonsPanel.ClearForNewAbsence += ClearData;
        }

        public override int HrCompId => 0;

        public override int[] EventIds { get; }

        public override string Title => categoryName;

        public override bool IsSaved => isEditMode;

        public virtual AddDateRangesOtherViewModel DateRangesVM { get; set; }

        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; set; }

        public override DictionaryElement SelectedAbsenceType { get; set; }

        /// <summary>
        /// The model saves under the chosen type's event definition; the ranges follow the new type.
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()
        {
            // A null selection passes a null name and id 0; the null check on DateRangesVM covers
            // a type set before a constructor has assigned it.
            absenceModel.ChangeAbsence(SelectedAbsenceType?.Value, SelectedAbsenceType?.ValueId ?? 0);
            DateRangesVM?.Update(false);
        }

        public virtual void OpenEmplAbsences()
        {
            var firstDate = DateRangesVM.GetFirstDate();
            var lastDate = DateRangesVM.GetLastDate();
            // Missing ends fall back to each other and then to the current time: with only a last
            // date L the window shows L to L.
            openAbsenceListWindow?.Invoke(SelectEmpVM.EmployeeId, firstDate ?? lastDate ?? DateTime.Now, lastDate ?? firstDate ?? DateTime.Now);
        }

        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM.Update(true);
        }

        /// <summary>
        /// Both checks need an employee and a type; only the range test differs between confirming
        /// and saving.
        /// </summary>
        public bool CanConfirm() => SelectEmpVM.IsEmployeeSelected && SelectedAbsenceType != null && DateRangesVM.AreRangesValidToConfirm();

        public bool Confirm() => DateRangesVM.Confirm();

        public bool CanSave() => SelectEmpVM.IsEmployeeSelected && SelectedAbsenceType != null && DateRangesVM.AreRangesValidToSave();

        public bool Save() => DateRangesVM.Save();

        /// <summary>
        /// Reports success whatever ClearRanges does; the chosen type and employee stay as they
        /// are.
        /// </summary>
        public bool RemoveAbsence()
        {
            DateRangesVM.ClearRanges();
            return true;
        }

        /// <summary>
        /// The model gets the chosen type and employee again after clearing, as on the other forms.
        /// </summary>
        public override void ClearData()
        {
            absenceModel.ClearAbsences();
            absenceModel.ChangeAbsence(SelectedAbsenceType?.Value, SelectedAbsenceType?.ValueId ?? 0);
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM.ClearRanges();
            // The ranges reload only when an employee is selected; with none, the form is left
            // with no ranges.
            if (SelectEmpVM.IsEmployeeSelected)
                DateRangesVM.Update(true);
        }

        public override void SetSelectedAbsence(string absenceName)
        {
            // A name of no type in the category sets the selection to null.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceName);
        }

        public override void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            // Hands over msgService, null for a new absence, and the panel's Close.
            DateRangesVM.UpdateOnCalendarChange(code, evInstance, msgService, ButtonsPanel.Close);
        }
    }
}
