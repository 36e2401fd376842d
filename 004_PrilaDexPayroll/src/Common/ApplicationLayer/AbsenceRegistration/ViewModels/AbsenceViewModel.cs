/*
 * Lets a user register a new vacation for one employee or edit a saved one. It offers four fixed
 * vacation types and a reason list read from dictionary storage. Date ranges are handled by a
 * child view model: the add variant for a new vacation, the edit variant for a saved one. Both
 * public constructors first run the private one, which stores the shared absence model and wires
 * the employee-selection and buttons-panel events. Type, reason and employee changes are pushed
 * into the absence model before the ranges are refreshed. Save, confirm, remove and clear requests
 * from the buttons panel are passed on to the ranges view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Payroll.ViewLayer.CustomControls.General;
using IEmployees = PrilaDex.Payroll.Interfaces.Business.IEmployeeMgr;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class AbsenceViewModel : BaseAbsenceViewModel
    {
        private readonly IAbsenceModel absenceModel;
        private readonly IMainFrame mainFrame;
        private readonly bool isEditMode;
        private readonly WindowAbsenceListEvent openAbsenceListWindow;
        private readonly ISageMessageBoxService msgService;

        public override int HrCompId => 0;
        /// <summary>
        /// Assigned once in the private constructor from the values of
        /// AbsenceMappings.HolidayToEventId.
        /// </summary>
        public override int[] EventIds { get; }
        public override string Title => "Urlopy";
        /// <summary>
        /// Still null while the private constructor runs; each public constructor assigns it before
        /// setting SelectedAbsenceType, so the type change can refresh the ranges.
        /// </summary>
        public virtual AddDateRangesVacationViewModel DateRangesVM { get; set; }
        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; set; }
        public override DictionaryElement SelectedAbsenceType { get; set; }
        public virtual ObservableCollection<DictionaryElement> AbsenceReasons { get; set; }
        public virtual DictionaryElement SelectedAbsenceReason { get; set; }
        public virtual string AbsenceRasonWarning { get; set; }
        public virtual bool IsAbsenceReasonWarningVisible => !string.IsNullOrEmpty(AbsenceRasonWarning);

        /// <summary>
        /// Depends on the selected type, so OnSelectedAbsenceTypeChanged re-raises it together with
        /// the other type-derived properties.
        /// </summary>
        public virtual string SummaryName => IsLeaveSpecialOrUnpaid ? "Podsumowanie" : "Podsumowanie według wymiaru";

        public virtual bool IsAbsenceReasonVisible => SelectedAbsenceType?.Value == "Urlop okolicznościowy";
        public virtual bool IsLeaveSpecialOrUnpaid => SelectedAbsenceType?.Value == "Urlop okolicznościowy" || SelectedAbsenceType?.Value == "Urlop bezpłatny";

        /// <summary>
        /// "kalendarzowe" only for "Urlop bezpłatny"; every other type, and no selection at all,
        /// gives "robocze".
        /// </summary>
        public virtual string DaySuffix => SelectedAbsenceType?.Value == "Urlop bezpłatny" ? "kalendarzowe" : "robocze";

        /// <summary>
        /// True only for an instance built by the saved-vacation constructor.
        /// </summary>
        public override bool IsSaved => isEditMode;

        /// <summary>
        /// A new vacation: the given type (or the first one) is chosen and the dates picked in
        /// the calendar, one range each, are preset.
        /// </summary>
        public AbsenceViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            IKipDictionaryStorage dictStorage, IMainFrame mainFrame, List<DateRange> selectedDates, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds, string absenceType = null)
            : this(selectEmpVM, openAbsenceListWindow, absenceModel, dictStorage, mainFrame, close, false)
        {
            // The model is given the employee before the ranges view model exists, so the type
            // change and preset ranges below work with that employee.
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM = ViewModelSource.Create(() => new AddDateRangesVacationViewModel(absenceModel, mainFrame));
            // Falls back to the first type when absenceType is null or not in the list; First
            // cannot throw because CreateAbsenceTypes always returns four items.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceType) ?? AbsenceTypes.First();
            // Runs after the type is set, so the preset ranges are checked against the chosen
            // type.
            DateRangesVM.PresetRanges(selectedDates);

            ButtonsPanel.SetInitialState(ButtonsPanelState.PlainAdd);
        }

        /// <summary>
        /// A saved vacation: the model loads the event, which gives the type and reason shown.
        /// </summary>
        public AbsenceViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            IKipDictionaryStorage dictStorage, int instanceId, IMainFrame mainFrame, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds)
            : this(selectEmpVM, openAbsenceListWindow, absenceModel, dictStorage, mainFrame, close, true)
        {
            // Must run first: it fills AbsenceName, AbsenceReason and AbsenceReasonWarning on the
            // model, which the lines below copy into the view.
            absenceModel.AddSavedAbsece(instanceId, AbsenceReasons);
            DateRangesVM = ViewModelSource.Create(() => new EditDateRangesVacationViewModel(absenceModel, mainFrame));
            // Only the edited ranges report an absence removed elsewhere.
            msgService = new SageMessageBoxServiceBase();
            // Unlike the new-vacation path there is no fallback, so an unknown saved name leaves
            // the type null, and CanSave and CanConfirm then return false.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceModel.AbsenceName);
            SelectedAbsenceReason = AbsenceReasons.FirstOrDefault(x => x.Value == absenceModel.AbsenceReason);
            AbsenceRasonWarning = absenceModel.AbsenceReasonWarning;
            // The panel's starting state depends on whether the loaded ranges are already
            // confirmed.
            ButtonsPanel.SetInitialStateForPlainEdit(DateRangesVM.IsConfirmed);
        }

        /// <summary>
        /// Shared setup. The base receives the model's permission check, and the reason list comes
        /// from the PrzyczynyNieobecnosci dictionary.
        /// </summary>
        private AbsenceViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            IKipDictionaryStorage dictStorage, IMainFrame mainFrame, EventHandler close, bool isEditMode)
            : base(absenceModel.HasPermissionToExecuteEvent(), close)
        {
            this.absenceModel = absenceModel;
            this.mainFrame = mainFrame;
            this.isEditMode = isEditMode;
            this.openAbsenceListWindow = openAbsenceListWindow;
            EventIds = AbsenceMappings.HolidayToEventId.Values.ToArray();
            SelectEmpVM = selectEmpVM;
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;
            AbsenceTypes = CreateAbsenceTypes();
            AbsenceReasons = dictStorage.Read(DictionaryName.PrzyczynyNieobecnosci).Elements.ToObservableCollection();

            // The panel's save, confirm, remove and clear commands call back into this view model,
            // and from there into DateRangesVM.
            ButtonsPanel.SaveAbsence += Save;
            ButtonsPanel.CanSaveAbsence += CanSave;
            ButtonsPanel.ConfirmAbsence += Confirm;
            ButtonsPanel.CanConfrimAbsence += CanConfirm;
            ButtonsPanel.RemoveAbsence += RemoveAbsence;
            ButtonsPanel.ClearForNewAbsence += ClearData;
        }

        /// <summary>
        /// Order matters. When the reason is hidden (every type except "Urlop okolicznościowy"),
        /// the reason is cleared first, so the model gets a null reason with id 0 before it gets
        /// the new type. For example, choosing "Urlop bezpłatny" clears the reason, sets
        /// SummaryName to "Podsumowanie" and DaySuffix to "kalendarzowe".
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()       
        {
            if (!IsAbsenceReasonVisible)
                SelectedAbsenceReason = null;

            absenceModel.ChangeAbsence(SelectedAbsenceType?.Value);

            // Passing false tells the ranges that only the type changed and the employee did not.
            DateRangesVM?.Update(false);
            this.RaisePropertyChanged(x => x.IsAbsenceReasonVisible);
            this.RaisePropertyChanged(x => x.IsLeaveSpecialOrUnpaid);
            this.RaisePropertyChanged(x => x.SummaryName);
            this.RaisePropertyChanged(x => x.DaySuffix);
        }

        protected void OnSelectedAbsenceReasonChanged()
        {
            // A cleared reason is sent as null with id 0.
            absenceModel.ChangeAbsenceReason(SelectedAbsenceReason?.Value, SelectedAbsenceReason?.ValueId ?? 0);
        }

        protected void OnAbsenceRasonWarningChanged()
        {
            this.RaisePropertyChanged(x => x.IsAbsenceReasonWarningVisible);
        }

        /// <summary>
        /// A missing end borrows the other: if only the last date exists, it is used for both ends,
        /// and with no dates the current time is used for both.
        /// </summary>
        public virtual void OpenEmplAbsences()
        {
            DateTime? firstDate = DateRangesVM.GetFirstDate();
            DateTime? lastDate = DateRangesVM.GetLastDate();
            openAbsenceListWindow?.Invoke(SelectEmpVM.EmployeeId, firstDate ?? lastDate ?? DateTime.Now,
                                          lastDate ?? firstDate ?? DateTime.Now);
        }

        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            // Passing true to Update tells the ranges the employee changed, unlike a type change.
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM.Update(true);
        }

        /// <summary>
        /// Confirm needs an employee, a type and ranges the ranges view model accepts for
        /// confirmation.
        /// </summary>
        public bool CanConfirm() =>
            SelectEmpVM.IsEmployeeSelected &&
            SelectedAbsenceType != null &&
            DateRangesVM.AreRangesValidToConfirm();

        public bool Confirm() => DateRangesVM.Confirm();

        /// <summary>
        /// Same conditions as CanConfirm, except the ranges are checked against the save rules.
        /// </summary>
        public bool CanSave() =>
            SelectEmpVM.IsEmployeeSelected &&
            SelectedAbsenceType != null &&
            DateRangesVM.AreRangesValidToSave();

        public bool Save() => DateRangesVM.Save();

        /// <summary>
        /// After the model and the ranges are cleared, the current type and employee are applied to
        /// the model again. Ranges are refreshed only when an employee is selected. The reason is
        /// then matched against the model's reason without regard to case.
        /// </summary>
        public override void ClearData()
        {
            absenceModel.ClearAbsences();
            DateRangesVM.ClearRanges();
            absenceModel.ChangeAbsence(SelectedAbsenceType?.Value);
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);

            if (SelectEmpVM.IsEmployeeSelected)
                DateRangesVM.Update(true);
            
            SelectedAbsenceReason = AbsenceReasons.FirstOrDefault(x => string.Equals(x.Value, absenceModel.AbsenceReason, StringComparison.OrdinalIgnoreCase));
        }

        public override void SetSelectedAbsence(string absenceName)
        {
            // A name not in the list sets the type to null.
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceName);
        }

        /// <summary>
        /// Clears only the ranges in the view and always reports success; no saved event is touched
        /// here.
        /// </summary>
        public bool RemoveAbsence()
        {
            DateRangesVM.ClearRanges();

            return true;
        }

        public override void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            // msgService is set only by the saved-vacation constructor, so in add mode the ranges
            // receive null.
            DateRangesVM.UpdateOnCalendarChange(code, evInstance, msgService, ButtonsPanel.Close);
        }
        /// <summary>
        /// Returns a new collection on each call: four types from the NoweNieobecnosciUrlopy
        /// dictionary with ids 1 to 4.
        /// </summary>
        public static ObservableCollection<DictionaryElement> CreateAbsenceTypes()
        {
            return
                new ObservableCollection<DictionaryElement>
                    {
                        new DictionaryElement(DictionaryName.NoweNieobecnosciUrlopy, "Urlop wypoczynkowy", 0, 1),
                        new DictionaryElement(DictionaryName.NoweNieobecnosciUrlopy, "Urlop wypoczynkowy na żądanie", 0, 2),
                        new DictionaryElement(DictionaryName.NoweNieobecnosciUrlopy, "Urlop okolicznościowy", 0, 3),
                        new DictionaryElement(DictionaryName.NoweNieobecnosciUrlopy, "Urlop bezpłatny", 0, 4)
                    };
        }
    }
}
