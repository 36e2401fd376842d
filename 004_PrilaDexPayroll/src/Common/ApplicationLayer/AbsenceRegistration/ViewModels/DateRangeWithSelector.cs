/*
 * Holds an absence's begin and end dates, plus an expanded mode in which the range is entered as a
 * count of days or weeks from the begin date. It is built through DevExpress ViewModelSource,
 * whose POCO convention raises change notifications for the virtual properties and calls the
 * matching On...Changed methods. Those handlers send every change of date, count or mode into
 * Update or UpdateDateValue. Update recomputes the end date from the count, validates the range
 * against DateConst and the events model, and calls OnDateChangedAction only when no error
 * remains. Owners push messages in through SetErrorMessage or SetWarningMessage and ask
 * CanBeSaved.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class DateRangeWithSelector
    {
        public DateRangeWithSelector(IEventsModel eventsModel, int idEmpl, DateRange selectedRange = null, bool showExpand = true)
        {
            this.eventsModel = eventsModel;
            ShowExpand = showExpand;
            TypesOfDate = CreateTypesOfDate();
            CanExpand = true;
            empId = idEmpl;
            // Only DefaultDate is taken from these constraints. Both minimums start at
            // DateTime.MinValue, so no date counts as closed until SetBeginAndEndPossibleDate or
            // SetDateEditFromInstance supplies real ones.
            var dateConstraints = eventsModel.GetDatesConstraints(new IEventInstance[0], idEmpl);

            DateConst = new DateConstraintsWithNotify(true, true, DateTime.MinValue, DateTime.MinValue, dateConstraints.DefaultDate);
            // Expansion is allowed only while the end date is editable, and every place that
            // replaces DateConst repeats this assignment.
            CanExpand = DateConst.CanEditEnd;

            if (selectedRange != null)
            {
                ApplicationPeriodFrom = selectedRange.Begin;
                ApplicationPeriodTo = selectedRange.End;
            }
        }


        /// <summary>
        /// Called by Update once a change leaves no error, so subscribers see only valid ranges.
        /// </summary>
        public System.Action OnDateChangedAction;
        /// <summary>
        /// When set, a begin-date change calls it and then re-derives the day or week count before
        /// Update runs.
        /// </summary>
        public System.Action OnBeginDateChangedAction;
        private int empId;
        private IEventsModel eventsModel;
        
        public virtual DateTime? ApplicationPeriodFrom { get; set; }

        protected void OnApplicationPeriodFromChanged()
        {
            if (OnBeginDateChangedAction != null)
            {
                OnBeginDateChangedAction?.Invoke();
                UpdateDateValue();
            }

            Update();
        }

        public virtual DateTime? ApplicationPeriodTo { get; set; }

        protected void OnApplicationPeriodToChanged()
        {
            Update();
        }

        public virtual DateConstraintsWithNotify DateConst { get; set; }

        public virtual ObservableCollection<string> TypesOfDate { get; set; }

        public virtual string SelectedTypeOfDate { get; set; }

        protected void OnSelectedTypeOfDateChanged()
        {
            Update();
        }

        /// <summary>
        /// Number of days or weeks, depending on SelectedTypeOfDate. A value of 0 means no count,
        /// and UpdateDateRange then leaves the end date untouched.
        /// </summary>
        public virtual int DateValue { get; set; }

        protected void OnDateValueChanged()
        {
            UpdateDateRange();
        }

        public virtual bool ShowExpand { get; set; }

        public virtual bool IsExpanded { get; set; }

        protected void OnIsExpandedChanged()
        {
            // Expanding locks the end date and converts the current range back into a count.
            UpdateDateValue();
        }

        public virtual bool BeginIsInvalid { get; set; }

        public virtual bool EndIsInvalid { get; set; }

        public virtual string EndErrorToolTip { get; set; }

        protected void OnErrorToolTipChanged()
        {
            this.RaisePropertyChanged(x => x.HasError);
        }

        public virtual string ErrorMessage { get; set; }

        protected void OnErrorMessageChanged()
        {
            this.RaisePropertyChanged(x => x.HasError);
        }

        public virtual bool ShowErrorIcon { get; set; }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a non-empty end tooltip is always an error. A
        /// non-empty ErrorMessage counts only when it was not set as a warning.
        /// </summary>
        public virtual bool HasError => (!string.IsNullOrEmpty(EndErrorToolTip) || !string.IsNullOrEmpty(ErrorMessage) && !ShowWarningInsteadOfErrorIcon);

        public virtual bool ShowWarningInsteadOfErrorIcon { get; set; }

        protected virtual bool isRangePopulated
        {
            get
            {
                // Both dates must be set, and each must be on or after its minimum or be reported
                // as enabled for this employee. GetErrorIfDatesInvalidOrNull uses the same test to
                // raise the closed-period message.
                if (ApplicationPeriodFrom != null && ApplicationPeriodTo != null)
                {
                    if ((ApplicationPeriodFrom >= DateConst.MinBegin || eventsModel.IsDayEnabled(ApplicationPeriodFrom.Value, empId)) &&
                        (ApplicationPeriodTo >= DateConst.MinEnd || eventsModel.IsDayEnabled(ApplicationPeriodTo.Value, empId)))
                        return true;
                }
                return false;
            }
        }

        public virtual bool CanExpand { get; set; }

        public virtual bool CanBeSaved()
        {
            return (isRangePopulated && !HasError);
        }

        private void UpdateDateValue()
        {
            if (SelectedTypeOfDate == null)
            {
                SelectedTypeOfDate = TypesOfDate.FirstOrDefault(x => x == AbsenceRegistrationResources.DateRangeWeek);
            }

            // The end date stays editable only while collapsed, because in expanded mode it is
            // computed from the count.
            DateConst.UpdateCanEditEnd(!IsExpanded);

            if (isRangePopulated && IsExpanded && !HasError)
            {
                // This is an inclusive day count, so a range that starts and ends on the same day
                // gives 1.
                int days = (ApplicationPeriodTo.Value - ApplicationPeriodFrom.Value).Days + 1;

                // A whole number of weeks is shown as weeks: 14 days gives Week with a count of 2,
                // while 10 days gives Day with a count of 10. Setting DateValue then rebuilds the
                // same end date through UpdateDateRange.
                if ((days % 7 == 0) && (days > 0))
                {
                    int dateVal = days / 7;
                    if (dateVal > 0)
                    {
                        SelectedTypeOfDate = TypesOfDate.FirstOrDefault(x => x == AbsenceRegistrationResources.DateRangeWeek);
                        DateValue = dateVal;
                        return;
                    }
                }
                else
                {
                    SelectedTypeOfDate = TypesOfDate.FirstOrDefault(x => x == AbsenceRegistrationResources.DateRangeDay);
                    DateValue = days;
                }
            }
        }

        public void Clear()
        {
            ApplicationPeriodFrom = null;
            ApplicationPeriodTo = null;
            BeginIsInvalid = false;
            EndIsInvalid = false;
            ShowErrorIcon = false;
            EndErrorToolTip = string.Empty;
            ErrorMessage = string.Empty;
            DateValue = 0;
            // Constraints go back to open minimums with both dates editable, but the previous
            // DefaultDate is kept.
            DateConst = new DateConstraintsWithNotify(true, true, DateTime.MinValue, DateTime.MinValue, DateConst.DefaultDate);
            CanExpand = DateConst.CanEditEnd;

        }

        public void SetErrorMessage(string message)
        {
            ShowWarningInsteadOfErrorIcon = false;
            ErrorMessage = message;
            ShowErrorIcon = !string.IsNullOrEmpty(ErrorMessage);
        }

        /// <summary>
        /// A warning uses the same ErrorMessage and icon. ShowWarningInsteadOfErrorIcon keeps it
        /// out of HasError, so it does not block CanBeSaved or OnDateChangedAction.
        /// </summary>
        public void SetWarningMessage(string message)
        {
            ShowWarningInsteadOfErrorIcon = true;
            ErrorMessage = message;
            ShowErrorIcon = !string.IsNullOrEmpty(ErrorMessage);
        }

        public void SetDateEditFromInstance(IEventInstance eventInstance)
        {
            // Replaces both editability flags and both minimums with those the model gives for
            // this instance and its own employee. Nothing changes if the instance or the model is
            // null.
            if (eventInstance != null && eventsModel != null)
            {
				DateConst = new DateConstraintsWithNotify(eventsModel?.GetDatesConstraints(new[] { eventInstance }, eventInstance.IdPracownika));
				CanExpand = DateConst.CanEditEnd;
            }
        }

        public void SetBeginAndEndPossibleDate(int idEmployee)
        {
            if (eventsModel != null)
            {
                var dateConst = eventsModel.GetDatesConstraints(new IEventInstance[0], idEmployee);
                // Keeps the current editability flags and takes the minimums and default date the
                // model gives for this employee with no instance.
                DateConst = new DateConstraintsWithNotify(DateConst.CanEditBegin, DateConst.CanEditEnd, dateConst.MinBegin, dateConst.MinEnd, dateConst.DefaultDate);
                CanExpand = DateConst.CanEditEnd;
            }
        }

        private void UpdateDateRange()
        {
            // The end date is rebuilt only in expanded mode with a begin date and a non-zero
            // count.
            if (ApplicationPeriodFrom == null || !IsExpanded || DateValue == 0)
            {
                return;
            }

            if (SelectedTypeOfDate == AbsenceRegistrationResources.DateRangeWeek)
            {
                // Inclusive range: 2 weeks gives From plus 13 days, and 3 days gives From plus 2.
                // Setting ApplicationPeriodTo re-enters Update through its change handler.
                ApplicationPeriodTo = ApplicationPeriodFrom.Value.AddDays(DateValue * 7 - 1);
            }
            else
            {
                ApplicationPeriodTo = ApplicationPeriodFrom.Value.AddDays(DateValue - 1);
            }

        }

        private ObservableCollection<string> CreateTypesOfDate()
        {
            return new ObservableCollection<string>()
            {
              AbsenceRegistrationResources.DateRangeDay, AbsenceRegistrationResources.DateRangeWeek
            };
        }

        public void Update()
        {
            // The previous run's flags and messages are cleared first, so only this validation
            // decides HasError. The end date is recomputed before it is validated.
            BeginIsInvalid = false;
            EndIsInvalid = false;
            ErrorMessage = null;
            ShowErrorIcon = false;
            UpdateDateRange();
            EndErrorToolTip = ValidateAndGetErrorToolTip();

            if (!HasError)
            {
                OnDateChangedAction?.Invoke();
            }
        }

        private string ValidateAndGetErrorToolTip()
        {
            // With either date missing there is nothing to validate, and the tooltip is cleared.
            if (!ApplicationPeriodFrom.HasValue || !ApplicationPeriodTo.HasValue)
            {
                return null;
            }

            string result = GetErrorIfDatesInvalidOrNull();
            if (result != null)
            {
                // Only a returned tooltip marks the end date invalid; a closed-period message
                // alone does not.
                EndIsInvalid = true;
                return result;
            }

            return null;
        }

        protected virtual string GetErrorIfDatesInvalidOrNull()
        {
            // A tooltip is produced only when the begin date is after the end date.
            string endToolTip = ApplicationPeriodFrom > ApplicationPeriodTo
                ? AbsenceRegistrationResources.EndDateLessThanBeginDate
                : null;

            if (ApplicationPeriodFrom == null || ApplicationPeriodTo == null ||
                !((ApplicationPeriodFrom >= DateConst.MinBegin || eventsModel.IsDayEnabled(ApplicationPeriodFrom.Value, empId)) &&
                  (ApplicationPeriodTo >= DateConst.MinEnd || eventsModel.IsDayEnabled(ApplicationPeriodTo.Value, empId))))
                SetErrorMessage(AbsenceRegistrationResources.DateInClosedPeriod);

            return endToolTip;
        }
    }
}
