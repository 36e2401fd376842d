/*
 * Holds one absence's begin/end dates, checks them locally and through the absence model, works
 * out their length and saves, confirms or removes the absence through that model. Because the
 * properties are DevExpress POCO virtuals, setting Begin or End calls OnBeginChanged or
 * OnEndChanged; if the other date is empty it is filled with the same value, otherwise Update
 * runs. Update clears all messages, optionally reloads date limits, validates, recomputes the
 * duration and then calls the owner's callback. Error and warning texts are null when absent, and
 * the Has* flags are derived from them. absenceId is 0 for a new absence until the first
 * successful save stores the returned id.
 */
using System;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
  public class DateRangeViewModel
  {
    protected readonly IAbsenceModel absenceModel;
    protected readonly IMainFrame mainFrame;
    protected Action actionOnUpdate;
    protected bool isHourly;
    protected bool isRangeInvalid;
    protected int absenceId;

    private bool initInProgress;

    /// <summary>
    /// True only when both dates are set; no saving, validation or duration work happens before
    /// that.
    /// </summary>
    protected virtual bool isRangePopulated
    {
      get
      {
        if (Begin.HasValue)
          return End.HasValue;
        else
          return false;
      }
    }

    /// <summary>
    /// Set only for the duration of a model save, confirm or remove call, so listeners can tell the
    /// calendar notifications caused by this instance's own change.
    /// </summary>
    public bool ChangeInProgres { get; private set; }

    public virtual DateConstraintsWithNotify DateConst { get; set; }

    public virtual DateTime? Begin { get; set; }

    public virtual DateTime? End { get; set; }

    public virtual double Days { get; set; }

    public virtual double DaysByNorm { get; set; }

    public virtual double Hours { get; set; }

    public virtual int TouchedWorkDays { get; set; }

    public virtual string ExternalErrorText { get; set; }

    public virtual bool HasExternalError => ExternalErrorText != null;

    public virtual string BeginErrorText { get; set; }

    public virtual bool HasBeginError => BeginErrorText != null;

    public virtual string EndErrorText { get; set; }

    public virtual bool HasEndError => EndErrorText != null;

    public virtual bool HasInternalError => HasEndError || HasBeginError;

    public virtual bool HasError => HasExternalError || HasInternalError;

    public bool IncludeWarning { get; set; }

    public virtual string WarningText { get; set; }

    public virtual bool HasWarning => WarningText != null;

    public virtual bool HasWarningOrError => HasWarning || HasError;

    /// <summary>
    /// Example: Begin set to 5 May with End empty copies it to End, whose change callback then sees
    /// both dates and runs Update once. During construction the copy is suppressed, so Update runs
    /// with the half-filled range and yields zero duration.
    /// </summary>
    protected void OnBeginChanged()
    {
      if (Begin.HasValue && !End.HasValue && !initInProgress) 
        End = Begin;
      else 
        Update(false);
    }

    protected void OnEndChanged()
    {
      if (End.HasValue && !Begin.HasValue && !initInProgress) 
        Begin = End;
      else 
        Update(false);
    }

    protected void OnExternalErrorTextChanged()
    {
      this.RaisePropertyChanged(x => x.HasExternalError);
      this.RaisePropertyChanged(x => x.HasError);
      this.RaisePropertyChanged(x => x.HasWarningOrError);
    }

    protected void OnBeginErrorTextChanged()
    {
      this.RaisePropertyChanged(x => x.HasInternalError);
      this.RaisePropertyChanged(x => x.HasError);
      this.RaisePropertyChanged(x => x.HasBeginError);
      this.RaisePropertyChanged(x => x.HasWarningOrError);
    }

    /// <summary>
    /// Reuses the begin handler to raise HasInternalError and HasError, which depend on both texts.
    /// </summary>
    protected void OnEndErrorTextChanged()
    {
      OnBeginErrorTextChanged();
      this.RaisePropertyChanged(x => x.HasEndError);
      this.RaisePropertyChanged(x => x.HasWarningOrError);
    }

    protected void OnWarningTextChanged()
    {
      this.RaisePropertyChanged(x => x.HasWarning);
      this.RaisePropertyChanged(x => x.HasWarningOrError);
    }

    /// <summary>
    /// Starts and is reset as an empty array rather than null, so readers can enumerate it
    /// directly.
    /// </summary>
    public virtual ConflictData[] ConflictedAbsences { get; set; } = Array.Empty<ConflictData>();

    /// <summary>
    /// Initializes a new instance of the <see cref="T:DateRangeViewModel"/> class.
    /// </summary>
    public DateRangeViewModel(IAbsenceModel absenceModel, IMainFrame mainFrame, Action actionOnUpdate = null)
    {
      this.absenceModel = absenceModel;
      this.actionOnUpdate = actionOnUpdate;
      this.mainFrame = mainFrame;
      RefreshDatesConstriants();
    }

    /// <summary>
    /// Limits are reloaded after absenceId is set because GetDateConstraints takes that id.
    /// initInProgress keeps a one-sided initRange as given instead of mirroring the set date.
    /// </summary>
    public DateRangeViewModel(
      IAbsenceModel absenceModel,
      IMainFrame mainFrame,
      int absenceId,
      DateRange initRange,
      Action actionOnUpdate = null)
      : this(absenceModel, mainFrame, actionOnUpdate)
    {
      this.absenceId = absenceId;
      initInProgress = true;
      RefreshDatesConstriants();
      Begin = initRange.Begin;
      End = initRange.End;
      initInProgress = false;
    }

    public virtual bool CanBeSaved() => isRangePopulated && !HasError;

    /// <summary>
    /// A result of 0 counts as failure and is also used when CanBeSaved is false. The first
    /// positive id is kept, so later calls update the same absence instead of creating another.
    /// </summary>
    public bool SaveOrUpdate()
    {
      ChangeInProgres = true;
      int num = CanBeSaved() ? absenceModel.SaveAbsence(Begin.Value, End.Value, isHourly, absenceId) : 0;
      if (absenceId == 0 && num > 0)
        absenceId = num;
      ChangeInProgres = false;
      return num > 0;
    }

    public bool Confirm()
    {
      ChangeInProgres = true;
      bool flag = absenceModel.ConfirmAbsence(absenceId);
      ChangeInProgres = false;
      return flag;
    }

    public bool Remove()
    {
      ChangeInProgres = true;
      bool flag = absenceModel.RemoveAbsence(absenceId);
      ChangeInProgres = false;
      return flag;
    }

    /// <summary>
    /// Checks run in order: whole range inside the other, begin inside, end inside, then the other
    /// inside this one. Example: other 1–10, this 5–15 sets only the begin error. If no case
    /// matches, the texts are left unchanged, so the result also reflects errors that were already
    /// set.
    /// </summary>
    public virtual bool CheckIfOverlaps(DateRangeViewModel otherRange)
    {
      if (!(CanBeSaved() && otherRange.isRangePopulated && !(otherRange.Begin > otherRange.End)))
        return false;
      DateRange range1 = otherRange.GetRange();
      DateRange range2 = GetRange();
      if (range1.Contains(range2))
      {
        BeginErrorText = "Zakres dat zwiera się w innej nieobecności";
        EndErrorText = "Zakres dat zwiera się w innej nieobecności";
      }
      else if (range1.Contains(range2.Begin))
      {
        BeginErrorText = "Data rozpoczęcia nieobecności koliduje z datą zakończenia innej nieobecności";
        EndErrorText = null;
      }
      else if (range1.Contains(range2.End))
      {
        BeginErrorText = null;
        EndErrorText = "Data zakończenia nieobecności koliduje z datą rozpoczęcia innej nieobecności";
      }
      else if (range2.Contains(range1))
      {
        BeginErrorText = "Zakres dat zwiera w sobie inną nieobecność";
        EndErrorText = "Zakres dat zwiera w sobie inną nieobecność";
      }
      // Zeroes the figures so an overlapping range adds nothing to any totals built from these
      // values.
      if (HasInternalError)
      {
        Days = 0.0;
        Hours = 0.0;
        DaysByNorm = 0.0;
        TouchedWorkDays = 0;
      }
      return HasInternalError;
    }

    public virtual bool CheckIfBeginDatesAreSame(DateRangeViewModel otherRange)
    {
      if (!(CanBeSaved() && otherRange.isRangePopulated && !(otherRange.Begin > otherRange.End)))
        return false;
      // Only the date parts are compared, so two begins on the same day at different times still
      // clash.
      if (Begin?.Date == otherRange.Begin?.Date)
      {
        BeginErrorText = "Data rozpoczęcia jest taka sama jak data rozpoczęcia innej nieobecności";
        Days = 0.0;
        Hours = 0.0;
        DaysByNorm = 0.0;
        TouchedWorkDays = 0;
      }
      return HasInternalError;
    }

    /// <summary>
    /// The callback runs last so the owner reads the final errors and duration.
    /// </summary>
    public virtual void Update(bool refreshDatesConstraints)
    {
      BeginErrorText = null;
      EndErrorText = null;
      ExternalErrorText = null;
      WarningText = null;
      isRangeInvalid = false;
      ConflictedAbsences = Array.Empty<ConflictData>();
      if (refreshDatesConstraints)
        RefreshDatesConstriants();
      Validate();
      CalculateDuration();
      actionOnUpdate?.Invoke();
    }

    /// <summary>
    /// Skips the rerun when the errors came from the range's own checks (isRangeInvalid), since
    /// Update would set them again. The callback is detached for the rerun so clearing an overlap
    /// error does not trigger the owner's update again.
    /// </summary>
    public void RemoveOverlapError()
    {
      if (!HasInternalError || isRangeInvalid)
        return;
      var tempDelegate = actionOnUpdate;
      actionOnUpdate = null;
      Update(false);
      actionOnUpdate = tempDelegate;
    }

    public virtual bool IsRangeEmpty() => !Begin.HasValue && !End.HasValue;

    public DateRange GetRange()
    {
      // Returns a default DateRange when either date is missing.
      return !Begin.HasValue || !End.HasValue ? new DateRange() : new DateRange(Begin.Value, End.Value);
    }

    public virtual void SetDate(DateTime? date)
    {
      // Time is dropped and a null date clears both ends.
      Begin = date?.Date;
      End = date?.Date;
    }

    public virtual void SetRange(DateRange range)
    {
      Begin = range.Begin;
      End = range.End;
    }

    public virtual void SetDateTime(DateTime dateTime) => SetDate(dateTime);

    private void CalculateDuration()
    {
      // A range that cannot be saved gets all-zero figures.
      VacationDuration durationOfVacation = CanBeSaved() ? absenceModel.GetNumberOfWorkDays(Begin.Value, End.Value, isHourly) : 
        new VacationDuration(0.0, 0, 0, 0.0);
      Days = durationOfVacation.Days;
      DaysByNorm = durationOfVacation.DaysByDailyNorm;
      Hours = durationOfVacation.Hours;
      TouchedWorkDays = durationOfVacation.TouchedWorkDays;
      // The warning is set only for a savable range that touches no working day; IncludeWarning
      // selects the alternative wording.
      if (!(CanBeSaved() && TouchedWorkDays == 0))
        return;
      WarningText = IncludeWarning ? "Data spóźnienia przypada na dni wolne od pracy." : "Data nieobecności przypada na dni wolne od pracy.";
    }

    /// <summary>
    /// Returns false without any model call when a date is missing or the local checks fail.
    /// </summary>
    protected virtual bool Validate()
    {
      if (!isRangePopulated)
        return false;
      CheckForInternalError();
      if (HasInternalError)
      {
        isRangeInvalid = true;
        return false;
      }
      mainFrame.StopWaitCursors();
      string errTxt;
      AbsenceRegistrationEnums.EventErrorCode errorCode;
      ConflictData[] conflictDataArray;
      // The ERROR_IEV_RES_LIMIT_W code does not block the range, so its text and conflicts are not
      // shown.
      if (!absenceModel.CheckIfAbsenceCanBeSaved(Begin.Value, End.Value, out errTxt, out errorCode, out conflictDataArray, isHourly, absenceId) && 
        errorCode != AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_RES_LIMIT_W)
      {
        mainFrame.StartWaitCursors();
        ConflictedAbsences = conflictDataArray;
        ExternalErrorText = errTxt;
        mainFrame.StartWaitCursors();
        return false;
      }
      mainFrame.StartWaitCursors();
      return true;
    }

    /// <summary>
    /// Callers reach this only with both dates set. The minimum-end check is skipped when the order
    /// is already wrong, and a date before a minimum is still allowed when the model reports that
    /// day as enabled.
    /// </summary>
    protected virtual void CheckForInternalError()
    {
      EndErrorText = End < Begin ? 
        "Data zakończenia nieobecności nie może być wcześniejsza niż data rozpoczęcia" : 
        null;
      if (EndErrorText == null && DateConst.CanEditEnd)
      {
        EndErrorText = End < DateConst.MinEnd && !absenceModel.IsDayEnabled(End.Value) ?
          "Data nie może być mniejsza niż " + DateConst.MinEnd.ToString("yyyy-MM-dd") :
          null;
      }

      if (!DateConst.CanEditBegin)
        return;
      BeginErrorText = Begin < DateConst.MinBegin && !absenceModel.IsDayEnabled(Begin.Value) ?
        "Data nie może być mniejsza niż " + DateConst.MinBegin.ToString("yyyy-MM-dd") :
        null;
    }

    protected void RefreshDatesConstriants()
    {
      // Limits depend on absenceId, so they must be reloaded once it changes.
      DateConst = new DateConstraintsWithNotify(absenceModel.GetDateConstraints(absenceId));
    }
  }
}
