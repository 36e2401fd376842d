namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// Whether the reminders may start (the licence offers them or stored ones are open).
    /// </summary>
    public interface IReminderInitializeChecker
    {
        bool CanInitializeLoader();

        bool CanInitializeUIService();
    }
}
