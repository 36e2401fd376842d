namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// Which kinds of reminders the company and the user have switched on.
    /// </summary>
    public interface IRemindersSettings
    {
        bool IsWindowsReminderActive { get; }

        bool IsMedExaminationInitPeriodicActive { get; }

        bool IsMedExaminationControlActive { get; }

        bool IsWorkAgreementActive { get; }

        bool IsUserWorkAgreementActive { get; }

        bool IsRemindersForImplementationActive { get; }
    }
}
