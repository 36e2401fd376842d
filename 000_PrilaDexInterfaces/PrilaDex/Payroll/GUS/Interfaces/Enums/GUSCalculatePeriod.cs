namespace PrilaDex.Payroll.GUS.Interfaces.Enums
{
    /// <summary>
    /// The stretch of the year a report figure covers (IReportCommon.ExecuteCompanyProcedure).
    /// The reports name some periods twice; the second names are the same values.
    /// </summary>
    public enum GUSCalculatePeriod
    {
        /// <summary>
        /// Average of the month of the date (DG-1's monthly employment).
        /// </summary>
        Monthly = 0,
        typeMonth = Monthly,

        /// <summary>
        /// Average of the months of the date's quarter up to the date.
        /// </summary>
        Quarterly = 1,

        /// <summary>
        /// Average of the months from January up to the date's month: the year's average.
        /// </summary>
        SemiAnnual = 2,
        Year = SemiAnnual,
        PovereachEmployeeForYear = SemiAnnual,

        /// <summary>
        /// Sum of the month-end values from January up to the date's month: the months' wages.
        /// </summary>
        Annual = 3,
        Month = Annual,

        /// <summary>
        /// Sum of the daily values from 1 January up to the date's month.
        /// </summary>
        YearBeginning = 4,
        FromYearBeginning = YearBeginning,

        /// <summary>
        /// The figures of the year's last day; the reports read them on 31 December only.
        /// </summary>
        HalfYear = 5,

        /// <summary>
        /// The year before the date; the reports read it on 31 December only.
        /// </summary>
        OneYearBefore = 6,
    }
}
