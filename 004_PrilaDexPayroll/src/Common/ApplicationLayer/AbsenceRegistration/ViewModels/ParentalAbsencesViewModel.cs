/*
 * Drives the parental-absence registration screen by choosing a per-kind absence model and
 * relaying the buttons panel's actions to it. Setting SelectedAbsenceKind rebuilds AbsenceModel
 * from the kind name, and the buttons panel's save, confirm, remove and summary events call into
 * that model. Opening an existing event instance sets the employee and then the kind, so the new
 * model starts in edit mode. The isNowUpdateing flag is raised during this screen's own saves so
 * that change notifications from other sources are not mistaken for outside edits. A confirmed
 * absence with a summary table shows that table and tracks edits made in it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.Interfaces.AbsenceRegistration;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class ParentalAbsencesViewModel : BaseAbsenceViewModel
    {
        private IKipDictionaryStorage dictionaryStorage;
        protected IUnityContainer container;
        private IEventsModel eventsModel;
        private readonly Func<int, IHrDataStorage> storageFactory;

        private readonly IEmployeeMgr empMgr;
        private readonly ITemplateMgr tempMgr;
        private readonly IAbsenceStatesRepo absenceStatesRepo;

        private readonly IEventMgr eventMgr;
        private readonly IHRMgr hrMgr;
        private readonly IReportMgr reportMgr;
        /// <summary>
        /// True once the absence exists in storage, either loaded from an instance id or after a
        /// successful SaveEvents; IsSaved exposes it and it is passed to each newly built model.
        /// </summary>
        private bool isEditMode;
        /// <summary>
        /// Raised around Update and SaveSummary so the external-change handlers ignore
        /// notifications caused by this screen's own writes.
        /// </summary>
        private bool isNowUpdateing;
        /// <summary>
        /// The loaded instance being edited, or null for a new absence; its IdInst tells this
        /// screen's own absence apart from other changed events.
        /// </summary>
        private IEventInstance eventInstanceForEdit;
        private readonly WindowAbsenceListEvent openAbsenceListWindow;
        private readonly PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService msgService = new SageMessageBoxServiceBase();
        private DateRange selectedRange;

        public virtual IParentalModel AbsenceModel { get; set; }

        public virtual IBaseAbsenceViewModel AbsenceViewModel { get; set; }
        public SummaryTableViewModel SummaryTable { get; set; }
        public virtual bool ShowSummaryTable { get; set; }
        
        public override string Title => "Nieobecności rodzicielskie";

        /// <summary>
        /// With the summary hidden this reports 0.
        /// </summary>
        public override int HrCompId => ShowSummaryTable ? SummaryTable.HrCompId : 0;

        /// <summary>
        /// With no kind chosen there is no model, so an empty array is returned.
        /// </summary>
        public override int[] EventIds => AbsenceModel == null ? new int[0] : AbsenceModel.GetEventIds();

        public virtual ObservableCollection<string> AbsenceKinds { get; set; }

        public virtual string SelectedAbsenceKind { get; set; }

        public override bool IsSaved => isEditMode;

        public virtual bool IsAbsenceExternalEdited { get; set; }

        public virtual bool IsHrDataExternalEdited { get; set; }

        #region UI logic

        /// <summary>
        /// DevExpress POCO change callback for SelectedAbsenceKind: each change, including to null,
        /// replaces AbsenceModel.
        /// </summary>
        protected void OnSelectedAbsenceKindChanged()
        {
            GetNewViewModdelForAbsenceKind();
        }

        protected void OnShowSummaryTableChanged()
        {
            // The HR-data-edited flag concerns only the summary, so hiding the summary drops it.
            if (!ShowSummaryTable) IsHrDataExternalEdited = false;
        }

        public virtual ObservableCollection<ConflictData> ConflictedAbsences { get; set; }

        /// <summary>
        /// A null collection counts as no conflicts.
        /// </summary>
        public virtual bool IsConflictTableVisible => (ConflictedAbsences == null) ? false : ConflictedAbsences.Any();

        #endregion

        /// <summary>
        /// Set by UpdateOnExternalHrDataChange, with a suffix depending on whether the HR change
        /// was external.
        /// </summary>
        public virtual string HrDataEditedText { get; set; }

        /// <summary>
        /// The form of the registration screen: the managers come from the container.
        /// </summary>
        public ParentalAbsencesViewModel(IUnityContainer container, SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow,
            IKipDictionaryStorage dictStorage, IEventsModel eventsModel, int instanceId, DateRange selectedRange, EventHandler closed,
            Tuple<string, int, bool>[] absenceNamesAndIds)
            : this(selectEmpVM, openAbsenceListWindow, dictStorage, container.Resolve<IEmployeeMgr>(), container.Resolve<ITemplateMgr>(),
                  container.Resolve<IAbsenceStatesRepo>(), container.Resolve<IReportMgr>(), eventsModel, container,
                  empId => new PrilaDex.Payroll.BusinessLayer.HrDataStorage(empId, () => container.Resolve<IHRMgr>(), x => container.Resolve<ISageMessageBoxService>().ShowError(x)),
                  instanceId, selectedRange, closed)
        {
        }

        /// <summary>
        /// The fields must be set before AddSavedAbsece runs, because choosing a kind there builds
        /// a model from dictionaryStorage, eventsModel, container and the managers. The buttons
        /// panel is set up after loading so its initial state reflects the loaded model, and
        /// SummaryShow runs last to open the summary for a confirmed absence.
        /// </summary>
        public ParentalAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM,WindowAbsenceListEvent openAbsenceListWindow, IKipDictionaryStorage dictStorage, IEmployeeMgr empMgr, ITemplateMgr tempMgr, IAbsenceStatesRepo absenceStatesRepo, IReportMgr reportMgr, IEventsModel eventsModel, IUnityContainer container, Func<int, IHrDataStorage> storageFactory, int instanceId, DateRange selectedRange, EventHandler closed) :
            base(eventsModel.HasPermissionToExecuteEvents(), closed)
        {
            this.container = container;
            this.storageFactory = storageFactory;
            this.eventInstanceForEdit = null;
            AbsenceKinds = CreateAbsenceKinds();
            dictionaryStorage = dictStorage;
            this.empMgr = empMgr;
            this.tempMgr = tempMgr;
            this.reportMgr = reportMgr;
            this.absenceStatesRepo = absenceStatesRepo;
            this.openAbsenceListWindow = openAbsenceListWindow;
            this.selectedRange = selectedRange;

            SelectEmpVM = selectEmpVM;

            eventMgr = container.Resolve<IEventMgr>();
            hrMgr = container.Resolve<IHRMgr>();
            container.Resolve<IEventDefMgr>();

            this.eventsModel = eventsModel;
            // Subscribed before loading a saved instance; when AddSavedAbsece sets the employee,
            // AbsenceModel is still null, so the handler does nothing and the model is built
            // afterwards with that employee id.
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;
            this.AbsenceViewModel = this;

            if (instanceId > 0)
            {
                AddSavedAbsece(instanceId);
            }

            InitializeButtonsPanel(closed);
            SummaryShow();
        }

        private void InitializeButtonsPanel(EventHandler closed)
        {
            SetButtonInitialState();
            ButtonsPanel.SaveAbsence += Save;
            ButtonsPanel.CanConfrimAbsence += CanConfirm;
            ButtonsPanel.CanSaveAbsence += CanSave;
            ButtonsPanel.ClearForNewAbsence += ClearData;
            ButtonsPanel.ConfirmAbsence += Confirm;
            ButtonsPanel.RemoveAbsence += Remove;
            ButtonsPanel.SaveSummary += SaveSummary;
            ButtonsPanel.CanSaveSummary += CanSaveSummary;
            ButtonsPanel.ShowSummary += SummaryShow;
            ButtonsPanel.CanRemoveAbsence += CanRemoveAbsence;
        }

        /// <summary>
        /// Picks the panel state from two facts, with a null IsConfirmed read as false. Without a
        /// summary table, a saved absence gets plain edit and an unsaved one PlainAdd. With a
        /// summary table, a confirmed absence gets ExtendedConfirmedEdit, and an unconfirmed one
        /// gets ExtendedRejectedEdit if saved or ExtendedRejectedToConfirm if not. With no model at
        /// all, hasSummaryTable is false.
        /// </summary>
        private void SetButtonInitialState()
        {
            bool hasSummaryTable = AbsenceModel?.HasSummaryTable ?? false;
            if (!hasSummaryTable && IsSaved)
            {
                ButtonsPanel.SetInitialStateForPlainEdit(IsConfirmed ?? false);
                return;
            }
            if (!hasSummaryTable)
            {
                ButtonsPanel.SetInitialState(ButtonsPanelState.PlainAdd);
                return;
            }
            ButtonsPanelState state = ((IsConfirmed ?? false) == false ? (IsSaved ? ButtonsPanelState.ExtendedRejectedEdit : ButtonsPanelState.ExtendedRejectedToConfirm) : ButtonsPanelState.ExtendedConfirmedEdit);
            ButtonsPanel.SetInitialState(state);
        }

        #region Show Employee Absence

        public virtual void OpenEmplAbsences()
        {
            var start = AbsenceModel?.GetFirstDate();
            var end = AbsenceModel?.GetLastDate();
            // A missing end falls back to the start and the reverse, so a model with only a first
            // date opens a one-day range; with neither date, the current time is used for both.
            openAbsenceListWindow?.Invoke(SelectEmpVM.EmployeeId, start ?? end ?? DateTime.Now, end ?? start ?? DateTime.Now);
        }

        #endregion

        #region Commit Logic
        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            // Before a kind is chosen there is no model to tell.
            AbsenceModel?.ChangeEmp(SelectEmpVM.EmployeeId);
        }

        /// <summary>
        /// CanUpdate also refreshes ConflictedAbsences, so each enablement check updates the
        /// conflict table. An outside edit of the opened absence disables both confirm and save.
        /// </summary>
        public bool CanConfirm()
        {
            return CanUpdate(true) && !IsAbsenceExternalEdited;
        }

        public bool CanSave()
        {
            return CanUpdate(false) && !IsAbsenceExternalEdited;
        }

        public bool Save()
        {
            return Update(false);
        }

        public bool Confirm()
        {

            return Update(true);
        }

        private bool CanRemoveAbsence()
        {
            return AbsenceModel != null && !IsAbsenceExternalEdited && AbsenceModel.CanRemoveEvents();
        }

        public bool RemoveAbsence()
        {
            return Remove();
        }

        #endregion

        public virtual bool? IsConfirmed => AbsenceModel?.HasEventsConfirmed;

        #region Public Methods
        /// <summary>
        /// Setting SelectedAbsenceKind to null drops AbsenceModel through the kind-change callback
        /// and resets the buttons, so the model is cleared before that reference goes away.
        /// </summary>
        public override void ClearData()
        {
            ShowSummaryTable = false;
            SummaryTable = null;
            AbsenceModel?.Clear();
            SelectedAbsenceKind = null;
            isEditMode = false;
            this.RaisePropertyChanged(x => x.IsSaved);
            this.eventInstanceForEdit = null;
            IsAbsenceExternalEdited = false;
            IsHrDataExternalEdited = false;
            this.RaisePropertyChanged(x => x.IsConfirmed);
        }

        /// <summary>
        /// Ignores notifications raised during this screen's own save and those for other
        /// employees; a null instance also returns here because a null id never equals the selected
        /// one. Outside edit mode the model just reloads. In edit mode, a change to another
        /// instance reloads, OPTCOD_DEF_2 on the opened instance shows an error and closes the
        /// window, and any other change to it sets IsAbsenceExternalEdited, which blocks save,
        /// confirm, remove and summary save.
        /// </summary>
        public override void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            if (isNowUpdateing || evInstance?.IdPracownika != SelectEmpVM.EmployeeId) return;
            if (!isEditMode)
            {
                // An external change that arrives before an absence kind is chosen reaches this
                // call with AbsenceModel null, and then there is nothing to refresh.
                AbsenceModel?.Update();
                return;
            }

            if (eventInstanceForEdit?.IdInst != evInstance.IdInst)
                AbsenceModel.Update();
            else if (code == SigOptCodes.OPTCOD_DEF_2)
            {
                msgService.ShowError("Nieobecność została usunięta przez innego użytkownika. Nastąpi zamknięcie okna.");
                ButtonsPanel.Close?.Invoke();
            }
            else
                IsAbsenceExternalEdited = true;
        }

        /// <summary>
        /// Only a change whose begin or end date lies in the summary range counts. With a range
        /// covering a month, an HR value ending on that month's fifth day is flagged. A value
        /// starting before the range and ending after it has neither end inside, so it is not
        /// flagged.
        /// </summary>
        public override void UpdateOnExternalHrDataChange(SigOptCodes code, IHRValue hrValue, bool isExternal)
        {
            if (isNowUpdateing || !ShowSummaryTable) return;
            DateRange range = SummaryTable.Range;
            if ((hrValue.BeginDate.HasValue && range.Contains(hrValue.BeginDate.Value)) || (hrValue.EndDate.HasValue && range.Contains(hrValue.EndDate.Value)))
            {
                HrDataEditedText = "Dane w podsumowaniu zostały zmodyfikowane" + (isExternal ? " przez innego użytkownika." : ".");
                IsHrDataExternalEdited = true;
            }
        }

        public override void SetSelectedAbsence(string absenceName)
        {
            // An unknown name yields null, which clears the model.
            SelectedAbsenceKind = AbsenceKinds.FirstOrDefault(x => x == absenceName);
        }


        private bool Remove()
        {
            string ms;
            // With no model there is nothing to remove and the call reports success.
            if (AbsenceModel != null && !AbsenceModel.RemoveEvents(out ms))
            {
                MessageBoxService?.Invoke(ms, String.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// These names must match the cases in GetNewViewModdelForAbsenceKind and the names
        /// returned by GetAbsenceName, or a kind builds no model.
        /// </summary>
        public static ObservableCollection<string> CreateAbsenceKinds()
        {
            return new ObservableCollection<string>
            {
                "Urlop macierzyński/rodzicielski",
                "Urlop ojcowski",
                "Opieka nad dzieckiem - art. 188 KP",
                "Urlop wychowawczy",
                "Urlop rodzicielski łączony z pracą"
            };
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Passed as a callback to each model. It acts only in the two confirmed-extended states:
        /// it hides the summary and switches the panel to the edited state. In every other state it
        /// does nothing.
        /// </summary>
        private void AbsenceEdited()
        {
            if (ButtonsPanel?.State != ButtonsPanelState.ExtendedConfirmedEditNoChanges && ButtonsPanel?.State != ButtonsPanelState.ExtendedConfirmedSummaryEdited)
                return;
            ShowSummaryTable = false;
            this.RaisePropertyChanged(x=>x.IsConfirmed);
            ButtonsPanel?.MoveToAbsenceEditedState();
        }

        private void SummaryShow()
        {
            // An unconfirmed absence still passes this check because IsConfirmed is false rather
            // than null; it then clears the summary and hides it.
            if (AbsenceModel == null || !IsConfirmed.HasValue) return;
            SummaryTable = (IsConfirmed!=null && (bool) IsConfirmed) ? AbsenceModel.GetSummaryTable() : null;
            this.RaisePropertyChanged(x => x.SummaryTable);
            if (SummaryTable != null)
                SummaryTable.DataChanged += SummaryTable_DataChanged;
            ShowSummaryTable = (bool) IsConfirmed;
        }

        private void SummaryTable_DataChanged(object sender, EventArgs e)
        {
            // Only the first summary edit from the unchanged confirmed state changes the panel;
            // later edits leave it in the summary-edited state.
            if (ButtonsPanel?.State == ButtonsPanelState.ExtendedConfirmedEditNoChanges)
                ButtonsPanel?.MoveToSummaryEditedState();
        }

        private bool SaveSummary()
        {
            isNowUpdateing = true;
            // With no summary table there is nothing to commit, and the result is true.
            bool result = SummaryTable?.CommitAllChanges() ?? true;
            isNowUpdateing = false;
            return result;
        }

        private bool CanSaveSummary()
        {
            return !IsAbsenceExternalEdited && !IsHrDataExternalEdited;
        }

        /// <summary>
        /// Every model gets the selected employee id (0 when none), IsSaved, the instance being
        /// edited, the selected range and AbsenceEdited. The models are created through
        /// ViewModelSource so DevExpress POCO behaviour applies to them. The panel is reset
        /// afterwards because the new model decides whether a summary table exists.
        /// </summary>
        private void GetNewViewModdelForAbsenceKind()
        {
            switch (SelectedAbsenceKind)
            {
                case "Urlop macierzyński/rodzicielski":
                    AbsenceModel = ViewModelSource.Create<MaternityParentalAbsence>(
                        () => new MaternityParentalAbsence(SelectEmpVM.IsEmployeeSelected ? SelectEmpVM.SelectedEmployee.id : 0, IsSaved, dictionaryStorage, eventsModel, container, reportMgr, eventInstanceForEdit, this.selectedRange, AbsenceEdited)
                    );
                    break;
                case "Urlop ojcowski":
                    AbsenceModel = ViewModelSource.Create<FathersAbsenceViewModel>(
                        () => new FathersAbsenceViewModel(container, SelectEmpVM.IsEmployeeSelected ? SelectEmpVM.SelectedEmployee.id : 0, IsSaved, hrMgr, reportMgr, eventInstanceForEdit,this.selectedRange, AbsenceEdited)
                    );
                    break;
                case "Urlop wychowawczy":
                    AbsenceModel = ViewModelSource.Create<EducationalAbsence>(
                        () => new EducationalAbsence(SelectEmpVM.IsEmployeeSelected ? SelectEmpVM.SelectedEmployee.id : 0, IsSaved, hrMgr, absenceStatesRepo, eventsModel, eventMgr, reportMgr, eventInstanceForEdit, this.selectedRange, AbsenceEdited)
                    );
                    break;
                case "Opieka nad dzieckiem - art. 188 KP":
                    AbsenceModel = ViewModelSource.Create<ChildCare>(
                        () => new ChildCare(IsSaved, SelectEmpVM.IsEmployeeSelected ? SelectEmpVM.SelectedEmployee.id : 0, dictionaryStorage, AbsenceEdited, container, eventsModel,
                        this.selectedRange, eventInstanceForEdit)
                    );
                    break;
                case "Urlop rodzicielski łączony z pracą":
                    AbsenceModel = ViewModelSource.Create<ParentalWithWork>(
                        () => new ParentalWithWork(SelectEmpVM.IsEmployeeSelected ? SelectEmpVM.SelectedEmployee.id : 0, IsSaved, dictionaryStorage, tempMgr, eventsModel, eventMgr, container, reportMgr, eventInstanceForEdit, this.selectedRange, AbsenceEdited)
                    );
                    break;
                default:
                    AbsenceModel = null;
                    break;
            }
            SetButtonInitialState();
        }

        /// <summary>
        /// Callers must ensure AbsenceModel is set; CanSave and CanConfirm check this before the
        /// panel allows the action. The steps are model save, event save, mark saved, then optional
        /// confirm, and the flag is lowered on each return path. If confirmation fails after the
        /// events were saved, isEditMode stays true: the absence is saved but not confirmed.
        /// </summary>
        private bool Update(bool withExecute)
        {
            isNowUpdateing = true;
            if (!AbsenceModel.Save())
            {
                isNowUpdateing = false;
                return false;
            }

            String ms = String.Empty;
            if (!AbsenceModel.SaveEvents(out ms))
            {
                MessageBoxService?.Invoke(ms, String.Empty, MessageButton.OK, MessageIcon.Error);
                isNowUpdateing = false;
                return false;
            }
            // A successful event save can still return text, which is shown as a warning.
            if (!String.IsNullOrEmpty(ms)) MessageBoxService?.Invoke(ms, String.Empty, MessageButton.OK, MessageIcon.Warning);

            this.isEditMode = true;

            this.RaisePropertyChanged(x => x.IsSaved);

            if (withExecute && !ExecuteEvent())
            {
                isNowUpdateing = false;
                return false;
            }
            isNowUpdateing = false;

            return true;
        }

        private bool CanUpdate(bool withExecute)
        {
            // Cleared first so the table does not keep stale conflicts while the check runs.
            ConflictedAbsences = null;

            ConflictData[] conflicts = Array.Empty<ConflictData>();

            // Because of short-circuiting, conflicts stays the empty array unless the model's
            // CanSave is actually called.
            bool result = SelectEmpVM.IsEmployeeSelected 
                && SelectedAbsenceKind != null 
                && AbsenceModel != null 
                && AbsenceModel.CanSave(withExecute, out conflicts, false);

            ConflictedAbsences = conflicts.ToObservableCollection();
            this.RaisePropertyChanged(x => x.IsConflictTableVisible);

            return result;
        }

        private bool ExecuteEvent()
        {
            string error;
            if (!AbsenceModel.ConfirmEvents(out error))
            {
                MessageBoxService?.Invoke(error, String.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The instance and edit mode are stored before the kind is set, so the model built by that
        /// assignment receives IsSaved true and the instance. The employee is set first so the
        /// model gets that employee's id. If GetAbsenceName finds no kind, no model is built.
        /// </summary>
        public void AddSavedAbsece(int instanceId)
        {
            var instance = AddAbsence(instanceId);

            if (instance != null)
            {
                this.eventInstanceForEdit = instance;
                this.isEditMode = true;
                this.SelectEmpVM.SetEmployee(this.empMgr.GetEmployeeById((int)instance.IdPracownika));
                this.SelectedAbsenceKind = this.GetAbsenceName(instance.IdDef);
            }
            else
            {
                this.isEditMode = false;
            }
            this.RaisePropertyChanged(x => x.IsConfirmed);
            this.RaisePropertyChanged(x => x.IsSaved);
        }

        private IEventInstance AddAbsence(int instanceId)
        {
            // Only instances whose definition id is among the AbsenceMappings.EventsIds values are
            // accepted.
            if (eventsModel.GetEventById(instanceId, out var instance) && AbsenceMappings.EventsIds.ContainsValue((int)instance.IdDef))
            {
                IEventInstance instanceClone = instance;
                // Keeps only the calendar day of DataOd and adds GodzinaOd and MinutaOd, so a day
                // with hour 8 and minute 30 becomes that day at 08:30; DataDo is rebuilt in the
                // same way.
                instanceClone.DataOd = new DateTime(instance.DataOd.Value.Year, instance.DataOd.Value.Month, instance.DataOd.Value.Day).AddHours(instance.GodzinaOd).AddMinutes(instance.MinutaOd);
                instanceClone.DataDo = new DateTime(instance.DataDo.Value.Year, instance.DataDo.Value.Month, instance.DataDo.Value.Day).AddHours(instance.GodzinaDo).AddMinutes(instance.MinutaDo);
                return instance;
            }

            return null;
        }

        private string GetAbsenceName(long defId)
        {
            // Reverse lookup by event definition id; with no match, FirstOrDefault returns a
            // default pair whose Key is null, so the method returns null.
            var paralLeaveName = AbsenceMappings.ParentaLeaveToEventId.FirstOrDefault(x => x.Value == defId).Key;

            // Several leave names map to one screen kind, so the switch folds, for example, three
            // names into the combined maternity/parental entry.
            if (!String.IsNullOrEmpty(paralLeaveName))
                switch (paralLeaveName)
                {
                    case "Urlop macierzyński":
                    case "Urlop na warunkach urlopu macierzyńskiego":
                    case "Urlop rodzicielski":
                        return "Urlop macierzyński/rodzicielski";
                    case "Urlop ojcowski":
                        return "Urlop ojcowski";
                    case "Urlop z tytułu opieki nad dzieckiem":
                    case "Urlop z tytułu opieki nad dzieckiem godzinowy":
                        return "Opieka nad dzieckiem - art. 188 KP";
                    case "Urlop wychowawczy":
                        return "Urlop wychowawczy";
                    case "Urlop rodzicielski łączony z pracą":
                        return "Urlop rodzicielski łączony z pracą";
                }

            return null;
        }
        #endregion
    }
}
