/*
 * Reminder kinds, each with its display text in a DescriptionAttribute. Only Birthday,
 * DocumentExpiration, AgreementEndDate and AniversaryDate carry ReminderFilterConditions, so only
 * those four are offered in the list's type filter, which GetFilterConditions reads by reflection.
 */
using System.ComponentModel;

namespace PrilaDex.Payroll.Reminders.BusinessLayer
{
    /// <summary>
    /// What a reminder is about; stored as int in the appointment's ReminderType field. The list
    /// groups birthdays, expiring documents (the medical examinations), contract ends and
    /// anniversaries.
    /// </summary>
    public enum ReminderType
    {
        /// <summary>
        /// The int values are what gets stored, so existing numbers must not be changed or reused.
        /// </summary>
        [Description("Przypomnienie")]
        Generic = 1,
        [Description("Przypomnienie własne")]
        Own = 2,
        [Description("Zdarzenie pracownika")]
        PersonalEvent = 3,
        [Description("Urodziny")]
        [ReminderFilterConditions(true)]
        Birthday = 4,
        /// <summary>
        /// Stands for MedicalExamination, MedicalInitialAndPeriodic and MedicalExaminationControl,
        /// so GetFilterConditions returns SubTypes [8, 9, 10]. The casts compile because an enum
        /// member may refer to later members of the same enum.
        /// </summary>
        [Description("Ważność dokumentów")]
        [ReminderFilterConditions(true, (int)MedicalExamination, (int)MedicalInitialAndPeriodic, (int)MedicalExaminationControl)]
        DocumentExpiration = 5,
        [Description("Koniec umowy")]
        [ReminderFilterConditions(true)]
        AgreementEndDate = 6,
        [Description("Jubileusz")]
        [ReminderFilterConditions(true)]
        AniversaryDate = 7,
        /// <summary>
        /// This member and all the ones below it have no filter conditions. For them
        /// GetFilterConditions returns a new attribute with Filterable false and an empty SubTypes
        /// list.
        /// </summary>
        [Description("Badania lekarskie")]
        MedicalExamination = 8,
        [Description("Badania wstępne i okresowe")]
        MedicalInitialAndPeriodic = 9,
        [Description("Badania kontrolne")]
        MedicalExaminationControl = 10,
        [Description("Koniec okresu próbnego")]
        WorkAgreement = 11,
        [Description("Umowa o pracę")]
        WorkContract = 12,
        [Description("Urlop wypoczynkowy")]
        Vacation = 13,
        [Description("Urlopy wypoczynkowe")]
        VacationAll = 14,
        [Description("Opieka nad dzieckiem")]
        ChildCare = 15,
        [Description("Opieka nad dziećmi")]
        ChildCareAll = 16,
        [Description("Dokumenty do rozpoczęcia pracy")]
        DocumentsBeginWork = 17,
        [Description("Raport dokumentów")]
        DocumentsReport = 18,
        [Description("Zamknięcie wdrożenia")]
        ImplementationClosing = 19
    }
}
