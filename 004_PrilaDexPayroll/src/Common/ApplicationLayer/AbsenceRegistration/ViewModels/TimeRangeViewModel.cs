/*
 * Registers an absence by the hour on a single day: the user edits a Date plus From and To clock
 * times, and Begin and End are rebuilt from the day of Date and the hour and minute of From and
 * To, with seconds dropped. Each change handler calls Update(false), which first clears
 * DateErrorText and then runs the base update. Changing Date may also propose start hours from the
 * employee's work schedule. Overlap and same-day checks from the base class are redirected so
 * their messages land in DateErrorText, and Validate also rejects hours outside the schedule for
 * that date.
 */
using System;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// ViewModel for hourly registration (from/to).
    /// </summary>
    public class TimeRangeViewModel : DateRangeViewModel
    {
        #region props

        /// <summary>
        /// From hour. Combined with <see cref="Date"/> to calculate <see cref="DateRangeViewModel.Begin"/> property.
        /// </summary>
        /// <seealso cref="DateRangeViewModel.Begin"/>
        public virtual DateTime? From { get; set; }

        /// <summary>
        /// To hour. Combined with <see cref="Date"/> to calculate <see cref="DateRangeViewModel.End"/> property.
        /// </summary>
        /// <seealso cref="DateRangeViewModel.End"/>
        public virtual DateTime? To { get; set; }

        /// <inheritdoc />
        public override DateTime? Begin 
        {
            get
            {
                // Both parts are needed; a missing day or hour yields null, so the range stays
                // incomplete.
                if (!From.HasValue || !Date.HasValue)
                {
                    return null;
                }

                // Only the hour and minute of From are used. For example, From 08:45:30 on any day
                // D gives Begin at D 08:45:00, whatever date From itself carries.
                return new DateTime(Date.Value.Year, Date.Value.Month, Date.Value.Day, From.Value.Hour, From.Value.Minute, 0);
            }
        }

        /// <inheritdoc />
        public override DateTime? End 
        {
            get
            {
                if (!To.HasValue || !Date.HasValue)
                {
                    return null;
                }
                // Built like Begin but from To; an End at or before Begin is not corrected here,
                // because CheckForInternalError reports it instead.
                return new DateTime(Date.Value.Year, Date.Value.Month, Date.Value.Day, To.Value.Hour, To.Value.Minute, 0);
            }
        }

        /// <seealso cref="Begin"/>
        public virtual DateTime? Date { get; set; }

        /// <summary>
        /// Possible error text for <see cref="Date"/> property.
        /// </summary>
        public virtual string DateErrorText { get; set; }

        /// <summary>
        /// If the <see cref="DateErrorText"/> is not null.
        /// </summary>
        public virtual bool HasDateError => DateErrorText != null;

        /// <inheritdoc />
        public override bool HasInternalError => HasDateError || base.HasInternalError;

        #endregion

        #region handlers

        protected void OnFromChanged()
        {
            Update(false);
        }

        protected void OnToChanged()
        {
            Update(false);
        }

        protected void OnDateChanged()
        {
            Update(false);
            // Runs after Update. If it assigns From, that change fires OnFromChanged, which runs
            // Update again with the proposed hour.
            SetFromAndTo();
        }

        protected void OnDateErrorTextChanged()
        {
            // HasDateError is computed, so its change must be raised by hand whenever the text it
            // reads changes.
            this.RaisePropertyChanged(x => x.HasDateError);
        }

        #endregion

        /// <inheritdoc />
        public TimeRangeViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame, Action actionOnUpdate = null)
            : base(absenceModel,
                  mainFrame,
                  actionOnUpdate)
        {
            isHourly = true;
        }

        /// <inheritdoc />
        public TimeRangeViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame, int absenceId, DateRange initRange, Action actionOnUpdate = null)
            : base(absenceModel,
                  mainFrame,
                  actionOnUpdate)
        {
            this.absenceId = absenceId;
            // The start of initRange supplies both the day and the start hour. The day of End is
            // ignored, since the End getter reads only its hour and minute. With a null initRange,
            // all three inputs stay null.
            Date = initRange?.Begin.Date;
            From = initRange?.Begin;
            To = initRange?.End;

            isHourly = true;

            RefreshDatesConstriants();
        }

        /// <inheritdoc />
        public override bool IsRangeEmpty()
        {
            // Empty only when none of the three inputs is set; a Date alone already counts as
            // filled.
            return Date == null && 
                From == null && 
                To == null;
        }

        /// <inheritdoc />
        public override bool CanBeSaved()
        {
            return base.CanBeSaved() && !HasDateError;
        }

        /// <inheritdoc />
        public override bool CheckIfOverlaps(DateRangeViewModel range)
        {
            var result = base.CheckIfOverlaps(range);

            if (result)
            {
                // Against another hourly range, the base message is moved onto the date field,
                // with the begin text preferred over the end text. Against a day-based range, a
                // fixed message is used instead.
                DateErrorText = range is TimeRangeViewModel
                    ? BeginErrorText ?? EndErrorText
                    : "Data nieobecności godzinowej koliduje z datą zakończenia/rozpoczęcia innego urlopu";

                // Cleared so the collision is reported only once, on the date field.
                BeginErrorText = null;
                EndErrorText = null;
                ExternalErrorText = null;
            }

            return result;
        }

        /// <inheritdoc />
        public override bool CheckIfBeginDatesAreSame(DateRangeViewModel otherRange)
        {
            var areSame = base.CheckIfBeginDatesAreSame(otherRange);

            if (areSame)
            {
                BeginErrorText = null;
                ExternalErrorText = null;
                DateErrorText = "W tym dniu spóźnienie zostało już wprowadzone";
            }

            return areSame;
        }

        /// <inheritdoc />
        public override void Update(bool refreshDatesConstraints)
        {
            // Cleared before the base update so a date error from earlier inputs does not linger;
            // later checks can set it again.
            DateErrorText = null;

            base.Update(refreshDatesConstraints);
        }

        /// <inheritdoc />
        /// <remarks> Overriden for additional business logic. </remarks>
        protected override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            // A null schedule skips the check. Example: a schedule of 08:00-16:00 does not contain
            // 15:30-16:30, so the message shows "08:00 - 16:00".
            var workHours = absenceModel.GetEmployeeWorkHours(Date.Value);

            if (workHours != null && !workHours.Contains(GetRange()))
            {
                ExternalErrorText = $"Godziny wykraczają poza harmonogram czasu pracy w wybranej dacie ({workHours.Begin.ToString(@"HH:mm")} - {workHours.End.ToString(@"HH:mm")}).";

                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override void SetDate(DateTime? date)
        {
            // The time of day is dropped; From and To are left to OnDateChanged.
            Date = date?.Date;
        }

        /// <inheritdoc />
        public override void SetRange(DateRange range)
        {
            // Only the day of the range's begin is taken; its hours are ignored.
            SetDate(range.Begin.Date);
        }

        /// <inheritdoc />
        protected override void CheckForInternalError()
        {
            // Equal times also count as an error because of <=. If either side is null the
            // comparison is false and the text is cleared.
            EndErrorText = End <= Begin
                    ? "Godzina zakończenia nieobecności nie może być wcześniejsza niż godzina rozpoczęcia"
                    : null;

            if (DateConst.CanEditBegin)
            {
                // A Date before MinBegin is still accepted when the absence model enables that
                // day. A null Date makes the comparison false, so && never reads Date.Value.
                DateErrorText = Date < DateConst.MinBegin &&
                    !absenceModel.IsDayEnabled(
                        Date.Value)
                        ? $"Data nie może być mniejsza niż {DateConst.MinBegin:yyyy-MM-dd}"
                        : null;
            }
        }

        /// <summary>
        /// Set <see cref="From"/> and <see cref="To"/> properties based on work hours stored in absence model.
        /// </summary>
        private void SetFromAndTo()
        {
            // Only an empty From is filled, so hours the user already entered survive a date
            // change.
            if (From == null && Date != null)
            {
                // Date.Value is read only when a date is set; an empty date proposes no hours.
                From = absenceModel.GetEmployeeWorkHours(Date.Value)?.Begin;

                // With IncludeWarning set, a 30-minute slot is proposed, e.g. From 07:00 gives To
                // 07:30; otherwise To is left unchanged.
                if (IncludeWarning && From != null)
                {
                    To = From.Value.AddMinutes(30);
                }
            }
        }
    }
}
