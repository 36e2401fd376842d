namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Outcome of adding an imported absence to the calendar.
    /// </summary>
    public enum EAbsenceImportResultStatus
    {
        Unknown,
        Good,
        GoodInClosedPeriod,
        BadDate,
        NoEmployee,
        NoPermission,
        OtherAbsence,
        ReportedAbroad,
        Failure,
    }
}
