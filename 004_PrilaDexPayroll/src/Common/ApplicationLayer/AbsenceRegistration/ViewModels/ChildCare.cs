/*
 * Backs a view model for registering a child-care absence for one employee, either as a daily date
 * range or as an hour span within one day. ChildCare owns three collaborators: a ChildCareModel
 * that reads and writes events and HR data, a DateRangeWithSelector that holds the daily range,
 * and a ChildCareDeclaration that holds the absence type and, when no eligible child is found, the
 * child's name and birth date. The declaration raises events when its type or birth date changes,
 * and ChildCare reacts by switching between daily and hourly mode and revalidating. CanSave is
 * meant to run before SaveEvents, because CanSave stores the warning that SaveEvents passes back.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class ChildCare : IParentalModel
    {
        /// <summary>
        /// Kept after construction so that ChangeEmp can hand the same container to the model.
        /// </summary>
        protected IUnityContainer container;

        private IKipDictionaryStorage dictionaryStorage;

        private IEventsModel eventsModel;
        private Action absenceEdited;
        private ChildCareModel childCareModel;

        private int empId;

        /// <summary>
        /// Set by CanSave only when the model reports isValid. Otherwise it keeps the value from
        /// the last such call. SaveEvents returns it when the save itself produced no message.
        /// </summary>
        string warningOnSave = string.Empty;

        /// <summary>
        /// Written only by Validate. Read by CanSave only in hourly mode.
        /// </summary>
        bool HasErrors;

        public virtual bool IsSaved { get; set; }

        public virtual DateTime? DateAbsence { get; set; }

        public virtual DateTime? HourFrom { get; set; }

        public virtual DateTime? HourTo { get; set; }

        public virtual string EndErrorText { get; set; }


        public virtual bool HourToIsInvalid { get; set; }

        public virtual bool ShowWarningInsteadOfErrorIcon { get; set; }

        public virtual bool ShowErrorIcon { get; set; }

        public virtual string ErrorMessage { get; set; }

        /// <summary>
        /// Set through CanEditDateRange, which runs while the declaration is refreshed in hourly
        /// mode.
        /// </summary>
        public virtual bool IsHourRangeEditable { get; set; }

        public string AbsenceName { get; }

        /// <summary>
        /// Pairs with GetSummaryTable returning null, so this absence type never offers a summary
        /// table.
        /// </summary>
        public bool HasSummaryTable => false;



        public virtual bool IsDailyAbsence { get; set; }

        public virtual ChildCareDeclaration ChildCareDeclaration { get; set; }

        public virtual IParentalAdditionalModel AnotherTypeViewModel { get; set; }

        /// <summary>
        /// Step order matters here. The model is built before the declaration because the
        /// declaration reads from it. SelectDateVM exists before ReadDataFromEvent because that
        /// method writes into it. The date-change action is subscribed after the event data is
        /// read, and then DateRangeChanging runs once.
        /// </summary>
        public ChildCare(bool isSaved, int employeeID, IKipDictionaryStorage dictStorage, Action absenceEdited, IUnityContainer container, IEventsModel eventsModel, DateRange dateRange, IEventInstance eventInstance)
        {
            this.eventsModel = eventsModel;
            empId = employeeID;
            dictionaryStorage = dictStorage;
            this.absenceEdited = absenceEdited;
            this.container = container;
            IsSaved = isSaved;
            AbsenceName = "Opieka nad dzieckiem - art. 188 KP";
            // The absence-states repository is resolved from the container here, so the container
            // must already have it registered.
            childCareModel = new ChildCareModel(empId, container, this.eventsModel, dictStorage, container.Resolve<IAbsenceStatesRepo>());
            // One declaration object fills both properties, so AnotherTypeViewModel.CanBeSaved in
            // CanSave checks this same instance.
            AnotherTypeViewModel = ChildCareDeclaration = ViewModelSource.Create(() => new ChildCareDeclaration(dictionaryStorage, childCareModel));

            ChildCareDeclaration.ChildCareTypeEvent += ChildCareDeclaration_ChildrenCareTypeChanged;
            ChildCareDeclaration.ChildBirthdayValidationEvent += ChildCareDeclaration_BirthdateChanged;
            // The starting mode comes from the declaration's first dictionary entry: Attribute "1"
            // means daily, anything else leaves hourly.
            if (ChildCareDeclaration?.SelectedAbsenceType?.Attribute == "1")
            {
                IsDailyAbsence = true;
            }

            if (dateRange == null)
            {
                // With no range given, the selector starts on today's date at both ends.
                dateRange = new DateRange(DateTime.Now.Date, DateTime.Now.Date);
            }
            SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(this.eventsModel, empId, dateRange, false));
            ReadDataFromEvent(eventInstance);

            SelectDateVM.OnDateChangedAction += DateRangeChanging;
            // dateRange has just been defaulted when it was null, so this branch runs on every
            // construction.
            if (dateRange != null)
            {
                DateRangeChanging();
            }
        }

        /// <summary>
        /// Revalidates the birth date against the new range first. If an existing event is loaded,
        /// passes CanSave and the model reports it as an edit, the owner is notified through
        /// absenceEdited. Otherwise only the declaration is refreshed. CanSave here also updates
        /// the shown messages as a side effect.
        /// </summary>
        private void DateRangeChanging()
        {
            ChildCareDeclaration_BirthdateChanged(this, EventArgs.Empty);
            if (childCareModel.HasEvent() && CanSave(false, out _, false) && childCareModel.IsEditAndChange(false))
            {
                absenceEdited?.Invoke();
            }
            else
            {
                UpdateDeclaration();
            }
        }

        public int[] GetEventIds()
        {
            return childCareModel.GetEventIds();
        }

        /// <summary>
        /// A daily event fills the selector's range. An hourly event fills DateAbsence and both
        /// hours from the same from/to values, so HourFrom and HourTo keep their date parts. With
        /// no event, the selector gets the employee's possible begin and end dates instead.
        /// </summary>
        private void ReadDataFromEvent(IEventInstance eventInstance)
        {
            if (eventInstance != null)
            {
                childCareModel.GetDateFromEvent(eventInstance, out DateTime? dateFrom, out DateTime? dateTo, out bool isDailyEvent);
                if (isDailyEvent)
                {
                    IsDailyAbsence = true;
                    SelectDateVM.ApplicationPeriodFrom = dateFrom;
                    SelectDateVM.ApplicationPeriodTo = dateTo;
                    SelectDateVM.SetDateEditFromInstance(eventInstance);
                }
                else
                {
                    IsDailyAbsence = false;
                    DateAbsence = dateFrom;
                    HourFrom = dateFrom;
                    HourTo = dateTo;
                    SelectDateVM.SetDateEditFromInstance(eventInstance);
                }
            }
            else
            {
                SelectDateVM.SetBeginAndEndPossibleDate(empId);
            }
        }

        /// <summary>
        /// Resets the form to today for the new employee before the model switches.
        /// OnDateAbsenceChanged is called explicitly so that the declaration and hour validation
        /// are refreshed when the new employee has no existing event.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            empId = employeeId;
            ChildCareDeclaration.ClearData();
            SelectDateVM.ApplicationPeriodFrom = DateTime.Now.Date;
            SelectDateVM.ApplicationPeriodTo = DateTime.Now.Date;
            DateAbsence = DateTime.Now.Date;
            childCareModel.ChangeEmp(empId, container);
            if (!childCareModel.HasEvent())
            {
                SelectDateVM.IsExpanded = false;
                SelectDateVM.SetBeginAndEndPossibleDate(empId);
                OnDateAbsenceChanged();
            }
        }

        private void ChildCareDeclaration_BirthdateChanged(object sender, EventArgs e)
        {
            ChildCareDeclaration.ValidateChildBirthdate(GetFirstDate(), GetLastDate());
        }

        /// <summary>
        /// Switching to daily copies the single day into both ends of the range. Switching to
        /// hourly takes the range start as the day. Other dates in the range are dropped.
        /// </summary>
        private void ChildCareDeclaration_ChildrenCareTypeChanged(object sender, EventArgs e)
        {
            if (ChildCareDeclaration?.SelectedAbsenceType?.Attribute == "1")
            {
                IsDailyAbsence = true;
                SelectDateVM.ApplicationPeriodFrom = DateAbsence;
                SelectDateVM.ApplicationPeriodTo = DateAbsence;
            }
            else
            {
                IsDailyAbsence = false;
                DateAbsence = SelectDateVM.ApplicationPeriodFrom;
            }
        }

        /// <summary>
        /// Builds the period from the active mode and asks the model to validate it. It then
        /// combines that result with local checks and routes the messages to the selector (daily)
        /// or to this model's error fields (hourly). Messages are shown only when the model sets
        /// isValid. The returned value also requires the declaration to be saveable and the model
        /// to report an edit for toConfirmed.
        /// </summary>
        public bool CanSave(bool toConfirmed, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr = false)
        {
            string errorMessage = null, warningMessage = null;
            bool isValid = false;
            DateTime? dateFrom = null;
            DateTime? dateTo = null;

            if (IsDailyAbsence)
            {
                dateFrom = SelectDateVM.ApplicationPeriodFrom;
                dateTo = SelectDateVM.ApplicationPeriodTo;
            }
            else
            {
                // Hourly mode needs the day and both hours. If any of the three is null, both ends
                // stay null and go to the model as such.
                if (DateAbsence != null)
                {
                    if (HourFrom != null)
                    {
                        if (HourTo != null)
                        {
                            // Only the day comes from DateAbsence and only the hour and minute
                            // come from the hour fields, with seconds set to zero. For example, a
                            // day plus 08:30 and 12:15 gives 08:30:00 to 12:15:00 on that day.
                            dateFrom = new DateTime(DateAbsence.Value.Year,
                                DateAbsence.Value.Month, DateAbsence.Value.Day,
                                HourFrom.Value.Hour, HourFrom.Value.Minute, 0);
                            dateTo = new DateTime(DateAbsence.Value.Year,
                                DateAbsence.Value.Month, DateAbsence.Value.Day,
                                HourTo.Value.Hour, HourTo.Value.Minute, 0);
                        }
                    }
                }
            }

            // The model fills both messages, isValid and the conflict list. Setting
            // forceCanSaveViaEventMgr makes the model use its event-manager path.
            bool isValidDate = childCareModel.CanSaveEvents(dateFrom, dateTo, ChildCareDeclaration, out errorMessage,
                out warningMessage, out isValid, out conflictedAbsences, forceCanSaveViaEventMgr);

            //Walidacja danych dla opieki już po walidacji podstawowych informacji z events
            bool canSave = SelectDateVM.CanBeSaved() && ChildCareDeclaration?.SelectedAbsenceType != null
                && isValidDate && ChildCareDeclaration.ValidateChildData() && (IsDailyAbsence || !HasErrors);


            //Wyświetlenie komunikatów do walidacji
            if (isValid)
            {
                // Remembered so that SaveEvents can return this warning after a save that reports
                // no message of its own.
                if (!string.IsNullOrEmpty(warningMessage))
                {
                    warningOnSave = warningMessage;
                }
                else
                {
                    warningOnSave = string.Empty;
                }

                if (IsDailyAbsence)
                {
                    // When saving is allowed, the error message is still applied, possibly
                    // clearing it with null or empty. The warning is shown only when there is no
                    // error.
                    if (canSave)
                    {
                        SelectDateVM.SetErrorMessage(errorMessage);
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            SelectDateVM.SetWarningMessage(warningMessage);
                        }
                    }
                    else
                    {
                        // When saving is blocked, the error takes priority, then the warning. With
                        // neither, the warning is cleared to empty.
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            SelectDateVM.SetErrorMessage(errorMessage);

                        }
                        else if (!string.IsNullOrEmpty(warningMessage))
                        {
                            SelectDateVM.SetWarningMessage(warningMessage);

                        }
                        else
                        {
                            SelectDateVM.SetWarningMessage("");
                        }
                    }               
                }
                else
                {
                    // Same priority as the daily branch, shown through SetErrorWarning on this
                    // model's own error fields.
                    if (canSave)
                    {
                        SetErrorWarning(errorMessage, true);
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            SetErrorWarning(warningMessage, false);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            SetErrorWarning(errorMessage, true);
                            
                        }
                        else if (!string.IsNullOrEmpty(warningMessage))
                        {
                            SetErrorWarning(warningMessage, false);
                        }
                        else
                        {
                            SetErrorWarning("", false);
                        }
                    }
                }      
            }

            return canSave && AnotherTypeViewModel.CanBeSaved() && childCareModel.IsEditAndChange(toConfirmed);
        }

        public bool HasEventsConfirmed => false;

        /// <summary>
        /// The HR updates and the offspring record run before the limit check, so they happen
        /// whatever the user answers. The offspring is added only when the declaration is visible,
        /// which FindEligibleOffspiring sets when no valid child exists for the period.
        /// </summary>
        public bool Save()
        {
            childCareModel.UpdateRightToHolidayForChildCareHrData(GetFirstDate(), GetLastDate(), ChildCareDeclaration.SelectedAbsenceType);

            if (ChildCareDeclaration.ChildNotFound())
            {
                childCareModel.AddOffspringHrData(ChildCareDeclaration.Name, ChildCareDeclaration.Surname, ChildCareDeclaration.BirthdayDate);
            }

            // Daily mode passes the range dates. Hourly mode passes HourFrom and HourTo as they
            // are, including their own date parts. A true result leads to the question below, and
            // only a Yes answer returns true.
            var exceededLimit = IsDailyAbsence ? childCareModel.GetAllowedAbsenceDays(GetFirstDate(), GetLastDate(), IsDailyAbsence) :
                childCareModel.GetAllowedAbsenceDays(HourFrom, HourTo, IsDailyAbsence);

            if (exceededLimit)
            {
                var messageBox = new SageMessageBoxServiceBase();
                if (messageBox.ShowQuestionWarning("Zarejestrowana nieobecność 'Urlop z tytułu opieki nad dzieckiem' powoduje przekroczenie limitu. " +
                    "\n\nCzy zarejestrować nieobecnosć?", MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    return true;

                return false;
            }

            return true;
        }

        public void Clear()
        {
            IsSaved = false;
            SelectDateVM.Clear();
            ChildCareDeclaration.ClearData();
            childCareModel.Clear();
        }

        /// <summary>
        /// Rebuilds the period with the same rules as CanSave. On success it marks the model saved
        /// and falls back to the warning stored by CanSave when the model gave no message.
        /// </summary>
        public bool SaveEvents(out string message)
        {
            DateTime? dateFrom = null;
            DateTime? dateTo = null;

            if (IsDailyAbsence)
            {
                dateFrom = SelectDateVM.ApplicationPeriodFrom;
                dateTo = SelectDateVM.ApplicationPeriodTo;
            }
            else
            {
                if (DateAbsence != null)
                {
                    if (HourFrom != null)
                    {
                        if (HourTo != null)
                        {
                            dateFrom = new DateTime(DateAbsence.Value.Year,
                                DateAbsence.Value.Month, DateAbsence.Value.Day,
                                HourFrom.Value.Hour, HourFrom.Value.Minute, 0);
                            dateTo = new DateTime(DateAbsence.Value.Year,
                                DateAbsence.Value.Month, DateAbsence.Value.Day,
                                HourTo.Value.Hour, HourTo.Value.Minute, 0);
                        }
                    }
                }
            }

            var resultSaveEvents = childCareModel.SaveEvents(dateFrom, dateTo,
                ChildCareDeclaration, out message);

            if (resultSaveEvents)
            {
                IsSaved = true;
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(warningOnSave))
                {
                    message = warningOnSave;
                }
            }

            return resultSaveEvents;
        }

        public bool ConfirmEvents(out string message)
        {
            return childCareModel.ConfirmEvents(out message);
        }

        /// <summary>
        /// Removal is allowed only when the selector's date constraints exist and allow editing the
        /// beginning. A missing selector or constraint object gives false.
        /// </summary>
        public bool CanRemoveEvents()
        {
            if (SelectDateVM?.DateConst?.CanEditBegin == true)
            {
                return true;
            }

            return false;
        }

        public bool RemoveEvents(out string message)
        {
            return childCareModel.RemoveEvents(out message);
        }

        /// <summary>
        /// In hourly mode both GetFirstDate and GetLastDate return DateAbsence, so callers see a
        /// one-day period.
        /// </summary>
        public DateTime? GetFirstDate()
        {
            if (IsDailyAbsence)
            {
                return SelectDateVM?.ApplicationPeriodFrom;
            }
            return DateAbsence;
        }

        public DateTime? GetLastDate()
        {
            if (IsDailyAbsence)
            {
                return SelectDateVM?.ApplicationPeriodTo;
            }
            return DateAbsence;
        }

        public SummaryTableViewModel GetSummaryTable()
        {
            return null;
        }

        /// <summary>
        /// Forces the event-manager check and discards the result. It is called for its side effect
        /// of refreshing the displayed messages.
        /// </summary>
        public void Update()
        {
            CanSave(false, out _, true);
        }

        /// <summary>
        /// Remembers the current type, then lets the model choose the duration type and the
        /// eligible child for the period's first day and range. Changing the type raises
        /// ChildCareTypeEvent, which can switch mode and overwrite dates. So when the type changed,
        /// the start date is written back into whichever mode is active afterwards.
        /// </summary>
        protected void UpdateDeclaration()
        {
            DateTime? dateStart = null;
            DateTime? dateEnd = null;
            DictionaryElement previousSelectedAbsenceType = ChildCareDeclaration.SelectedAbsenceType;
            if (IsDailyAbsence)
            {
                dateStart = SelectDateVM.ApplicationPeriodFrom;
                dateEnd = SelectDateVM.ApplicationPeriodTo;
            }
            else
            {
                dateStart = DateAbsence;
                dateEnd = DateAbsence;
                CanEditDateRange();
            }

            // Without a start date neither the type nor the child lookup runs, and the declaration
            // keeps its previous state.
            if (dateStart.HasValue)
            {
                ChildCareDeclaration.GetAbsenceDurationType(dateStart);
                ChildCareDeclaration.FindEligibleOffspiring(dateStart, dateEnd);
            }

            if (previousSelectedAbsenceType != ChildCareDeclaration.SelectedAbsenceType)
            {
                if (IsDailyAbsence)
                {
                    SelectDateVM.ApplicationPeriodFrom = dateStart;
                }
                else
                {
                    DateAbsence = dateStart;
                }
            }
        }

        /// <summary>
        /// Under the DevExpress POCO convention, a generated proxy calls On...Changed methods when
        /// the matching virtual property changes, so edits to either hour revalidate the span.
        /// </summary>
        protected void OnHourFromChanged()
        {
            Validate();
        }

        protected void OnHourToChanged()
        {            
            Validate();
        }

        public void CanEditDateRange()
        {
            IsHourRangeEditable = SelectDateVM?.DateConst?.CanEditBegin == true;
        }
        /// <summary>
        /// Also called directly from ChangeEmp. It refreshes the declaration before validation so
        /// that the birth-date check uses current declaration data.
        /// </summary>
        protected void OnDateAbsenceChanged()
        {
            UpdateDeclaration();
            Validate();
        }

        private void ClearErrors()
        {
            ShowErrorIcon = false;
            HourToIsInvalid = false;
            ShowWarningInsteadOfErrorIcon = false;
            EndErrorText = string.Empty;
        }

        public virtual DateRangeWithSelector SelectDateVM { get; set; }

        /// <summary>
        /// Clears old hour errors, rechecks the hour order and validates the birth date against the
        /// single absence day.
        /// </summary>
        public void Validate()
        {            
            ClearErrors();
            CheckForInternalError();
            ChildCareDeclaration.ValidateChildBirthdate(DateAbsence, DateAbsence);

            // EndErrorText is null when the hours are in order, so any text marks the end hour
            // invalid.
            HourToIsInvalid = EndErrorText != null;
            // HasErrors is fed only from the hour check. CanSave reads it in hourly mode, so stale
            // hour errors block an hourly save until Validate runs again.
            HasErrors = HourToIsInvalid;
        }

        /// <summary>
        /// A warning is the same message with the warning icon shown instead of the error icon. An
        /// empty or null message hides the icon.
        /// </summary>
        public void SetErrorWarning(string message, bool isError)
        {
            ShowWarningInsteadOfErrorIcon = !isError;
            ErrorMessage = message;
            ShowErrorIcon = !string.IsNullOrEmpty(ErrorMessage);
        }

        /// <summary>
        /// Equal hours count as an error because the test is &lt;=, so 10:00 to 10:00 is rejected.
        /// The full DateTime values are compared, date part included. If either hour is null, the
        /// lifted comparison is false and no error is set.
        /// </summary>
        protected void CheckForInternalError()
        {
            EndErrorText = HourTo <= HourFrom
                           ? "Godzina zakończenia urlopu nie może być wcześniejsza niż godzina rozpoczęcia"
                           : null;
        }
    }

    /// <summary>
    /// Holds the absence type chosen from the dictionary and the child data entered when no
    /// eligible child is known. It reports changes to ChildCare through its two events.
    /// </summary>
    public class ChildCareDeclaration : IParentalAdditionalModel
    {
        private ChildCareModel childCareModel;
        /// <summary>
        /// Set by the 14-year check in ValidateChildBirthdate and read by ValidateChildData.
        /// ClearErrors does not reset it.
        /// </summary>
        bool isChildToOld;

        public virtual string Name { get; set; }

        public virtual string Surname { get; set; }

        public virtual DateTime? BirthdayDate { get; set; }

        /// <summary>
        /// ZT_DWU- Rodzaj Wymiaru Urlopu
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; set; }

        public virtual DictionaryElement SelectedAbsenceType { get; set; }

        /// <summary>
        /// True when the model finds no valid child for the period. ChildNotFound and
        /// ValidateChildData both depend on it.
        /// </summary>
        public virtual bool IsDeclarationVisible { get; set; }

        public virtual bool IsAbsenceTypeEditable { get; set; } = true;

        public virtual bool IsBirthdateInvalid { get; set; }

        public virtual string BirthdateTooltip { get; set; }

        public virtual bool ShowWarningIcon { get; set; }

        public virtual string WarningTooltip { get; set; }

        public virtual bool ShowWarningInsteadOfErrorIcon { get; set; } = true;

        public event EventHandler ChildCareTypeEvent;


        public event EventHandler ChildBirthdayValidationEvent;

        public ChildCareDeclaration(IKipDictionaryStorage dictStorage, ChildCareModel childCareModel)
        {
            this.childCareModel = childCareModel;

            // Entries with Attribute "0" are dropped and the first remaining one is preselected.
            // An empty dictionary leaves no selection, so CanBeSaved returns false.
            var dataList = dictStorage.Read(DictionaryName.RodzajWymiaruUrlopu).Elements.ToList();
            if (dataList?.Count > 0)
            {
                AbsenceTypes = dataList.Where(x => (x.Attribute != "0")).ToObservableCollection();

            }
            else
            {
                AbsenceTypes = new ObservableCollection<DictionaryElement>();
            }

            SelectedAbsenceType = AbsenceTypes.FirstOrDefault();

        }

        public bool CanBeSaved()
        {
            return SelectedAbsenceType != null;
        }

        /// <summary>
        /// Raised through the POCO proxy whenever the type changes, including from ClearData and
        /// GetAbsenceDurationType. ChildCare uses it to switch between daily and hourly mode.
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()
        {
            ChildCareTypeEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void OnBirthdayDateChanged()
        {
            ChildBirthdayValidationEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool ChildNotFound()
        {
            return IsDeclarationVisible;
        }

        /// <summary>
        /// The type is reset last. Under the POCO proxy that raises ChildCareTypeEvent, so
        /// ChildCare's mode follows the reset.
        /// </summary>
        public void ClearData()
        {
            IsAbsenceTypeEditable = true;
            ClearChildData();
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault();
        }

        public void ClearChildData()
        {
            Name = null;
            Surname = null;
            BirthdayDate = new DateTime?();
        }

        /// <summary>
        /// Child data is required only while the declaration is shown. It then needs a birth date,
        /// a birth date not after the absence, and a child under the age limit.
        /// </summary>
        public bool ValidateChildData()
        {
            if (IsDeclarationVisible)
            {
                if (!BirthdayDate.HasValue || IsBirthdateInvalid || isChildToOld)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A null end or an end before the start hides the declaration without asking the model.
        /// </summary>
        public void FindEligibleOffspiring(DateTime? dateBegin, DateTime? dateEnd)
        {
            IsDeclarationVisible =  dateBegin != null && dateEnd != null && dateEnd >= dateBegin
                            && !childCareModel.CheckIfValidChildExists(dateBegin, dateEnd);
        }

        /// <summary>
        /// A type name from the model selects the entry with a matching Value. A name with no match
        /// clears the selection to null. Editability always follows the model's result.
        /// </summary>
        public void GetAbsenceDurationType(DateTime? date)
        {
            string absenceTypeName = null;
            var isChangebale = childCareModel.ReadAbsenceDurationType(date, out absenceTypeName);

            if (!string.IsNullOrEmpty(absenceTypeName))
            {
                SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value.Equals(absenceTypeName));
            }

            IsAbsenceTypeEditable = isChangebale;
        }

        public void ClearErrors()
        {
            ShowWarningIcon = false;
            WarningTooltip = null;
            IsBirthdateInvalid = false;
            BirthdateTooltip = null;
        }

        /// <summary>
        /// The age check runs only when an end date is given. A child whose fourteenth birthday
        /// falls on or before the last absence day is flagged, so turning 14 on that day counts.
        /// With no birth date, both comparisons are false and nothing is flagged. The birth-date
        /// check marks a birth date after the absence start as invalid.
        /// </summary>
        public void ValidateChildBirthdate(DateTime? absenceBegin, DateTime? absenceEnd)
        {
            ClearErrors();

            if (absenceEnd != null)
            {
                ShowWarningIcon = BirthdayDate?.AddYears(14) <= absenceEnd;
                isChildToOld = ShowWarningIcon;
                WarningTooltip = ShowWarningIcon ? "Dla dziecka powyżej 14 roku życia nie przysługuje opieka z art. 188" : null;
            }

            if (absenceBegin != null && !IsBirthdateInvalid)
            {
                IsBirthdateInvalid = absenceBegin < BirthdayDate;
                BirthdateTooltip = IsBirthdateInvalid ? "Data urodzenia dziecka nie może być późniejsza niż data nieobecności." : null;
            }
        }
    }
}
