/*
 * Holds fixed Polish messages for the absence registration screens: failures to save, change,
 * remove or carry out an absence, date validation errors, an empty-value error, and the labels
 * Dzień and Tydzień for date ranges.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts of the absence registration screens.
    /// </summary>
    public static class AbsenceRegistrationResources
    {
        public static string AbsenceSaveError => "Nie udało się zapisać nieobecności.";

        public static string AbsenceUpdateError => "Nie udało się zmienić nieobecności.";

        public static string AbsenceRemoveError => "Nie udało się usunąć nieobecności.";

        public static string AbsenceExecuteError => "Nie udało się zrealizować nieobecności.";

        public static string AbsenceDataSaveError => "Nie udało się zapisać danych nieobecności.";

        /// <summary>
        /// These two messages describe the same invalid range from either date, the begin date and
        /// the end date.
        /// </summary>
        public static string BeginDateLaterThanEndDate => "Data początku jest późniejsza niż data końca.";

        public static string EndDateLessThanBeginDate => "Data końca jest wcześniejsza niż data początku.";

        public static string DateInClosedPeriod => "Data przypada w zamkniętym okresie.";

        public static string NotEmptyValue => "Wartość nie może być pusta.";

        public static string DateRangeDay => "Dzień";

        public static string DateRangeWeek => "Tydzień";
    }
}
