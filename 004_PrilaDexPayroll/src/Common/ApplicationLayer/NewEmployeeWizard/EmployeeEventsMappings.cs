/*
 * Static lookup tables for the new-employee wizard. A contract type and a payment-type text become
 * a string key, WorkTypeMapping turns that key into a work-type event, and WorkAgreementMapping
 * turns the work-type event into a work-agreement event. HireEvents reads the integer id lists to
 * decide whether an employee counts as hired and which events block or are removed when a hiring
 * is undone.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    static class EmployeeEventsMappings
    {
        /// <summary>
        /// Joins the enum's integer value and the payment text with no separator, so value 0 with
        /// HourlyRate gives "0stawka godzinowa". The payment text must equal FixedAmount or
        /// HourlyRate exactly, character for character, or a WorkTypeMapping lookup finds no key.
        /// </summary>
        public static string CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType constractType, string paymentTypeValue)
        {
            return $"{(int)constractType}{paymentTypeValue}";
        }

        /// <summary>
        /// Static initializers run in textual order, so these strings and the arrays below must
        /// stay above WorkTypeMapping and ActionsToDeactivateMapping. If they came after, they
        /// would still be null while the tables are built: every key for one contract type would
        /// collapse to the bare number, and the duplicate keys would make the initializer throw.
        /// </summary>
        private static readonly string FixedAmount = "stała kwota";
        private static readonly string HourlyRate = "stawka godzinowa";
        /// <summary>
        /// ActionsToDeactivateMapping uses this one array instance for all six work-type ids, so
        /// changing an element changes it for every one of them.
        /// </summary>
        private static readonly string[] workTypeListToDeactivate = new string[]
        {
            "Przypisanie do wzorca \"Płatność przelewem\"",
            "Przypisanie do wzorca \"Płatność gotówką\"",
            "Wydrukowanie kwestionariusza osobowego dla pracownika",
            "Szkolenie BHP",
            "Skierowanie na badania lekarskie",
            "Wprowadzenie danych dotyczących umowy o pracę"
        };

        private static readonly string[] workAgreementListToDeactivate = new string[]
        {
            "Wydrukowanie umowy o pracę"
        };

        public static readonly int[] SubEvents = new int[]
        {
            98
        };

        /// <summary>
        /// HireEvents.IsHired counts an employee as hired when any loaded event with one of these
        /// ids covers the date. The same ids are keys of ActionsToDeactivateMapping and must be
        /// kept in step with it.
        /// </summary>
        public static readonly int[] WorkTypeEventIdList = new int[]
        {
            13,
            59,
            36,
            60,
            1,
            62,
        };

        public static readonly int[] WorkAgreementEventIdList = new int[]
        {
            14,
            67,
            38,
            68,
        };

        /// <summary>
        /// UnHireEmployee removes only the earliest event for each id listed here and reports any
        /// later ones as blocking. The ids must be distinct, because that method builds a
        /// dictionary keyed by them.
        /// </summary>
        public static readonly int[] EndWorkAgreementEventIdList = new int[]
        {
            40,
        };

        public static readonly Dictionary<string, EmployeeEventsEnums.WorkTypeEventId> WorkTypeMapping = 
            new Dictionary<string, EmployeeEventsEnums.WorkTypeEventId>()
        {
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.None          , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriod},
            {                                                                      0+HourlyRate, EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriodHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.IndefinitePeriod, FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriod},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.IndefinitePeriod, HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriodHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.FixedTerm        , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.FixedTerm},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.FixedTerm        , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.FixedTermHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Replacement      , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.FixedTerm},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Replacement      , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.FixedTermHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.TrialPeriod      , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriod},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.TrialPeriod      , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriodHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.TemporaryJob     , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriod},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.TemporaryJob     , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriodHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Training         , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriod},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Training         , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriodHourlyRate},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Apprenticeship   , FixedAmount ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriod},
            {CreateWorkTypeKey(EmployeeEventsEnums.GUSContractType.Apprenticeship   , HourlyRate  ), EmployeeEventsEnums.WorkTypeEventId.TrialPeriodHourlyRate},
        };

        /// <summary>
        /// TrialPeriod and TrialPeriodHourlyRate map to the same agreement events as the
        /// indefinite-period pair.
        /// </summary>
        public static readonly Dictionary<EmployeeEventsEnums.WorkTypeEventId, EmployeeEventsEnums.WorkAgreementEventId> WorkAgreementMapping =
            new Dictionary<EmployeeEventsEnums.WorkTypeEventId, EmployeeEventsEnums.WorkAgreementEventId>()
        {
            {EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriod, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreement},
            {EmployeeEventsEnums.WorkTypeEventId.IndefinitePeriodHourlyRate, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreementHourlyRate},
            {EmployeeEventsEnums.WorkTypeEventId.FixedTerm, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreementFixedTerm},
            {EmployeeEventsEnums.WorkTypeEventId.FixedTermHourlyRate, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreementFixedTermHourlyRate},
            {EmployeeEventsEnums.WorkTypeEventId.TrialPeriod, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreement},
            {EmployeeEventsEnums.WorkTypeEventId.TrialPeriodHourlyRate, EmployeeEventsEnums.WorkAgreementEventId.WorkAgreementHourlyRate},
        };

        public static readonly Dictionary<int, string[]> ActionsToDeactivateMapping = new Dictionary<int, string[]>
        {
            {13, workTypeListToDeactivate},
            {59, workTypeListToDeactivate},
            {36, workTypeListToDeactivate},
            {60, workTypeListToDeactivate},
            {1, workTypeListToDeactivate},
            {62, workTypeListToDeactivate},
            {14, workAgreementListToDeactivate},
            {67, workAgreementListToDeactivate},
            {38, workAgreementListToDeactivate},
            {68, workAgreementListToDeactivate},
        };
    }
}
