namespace PrilaDex.Payroll.Reminders.BusinessLayer
{
    /// <summary>
    /// Where a reminder stands; stored as int in the appointment's State field and in the
    /// reminders table (1 is a completed one).
    /// </summary>
    public enum ReminderState
    {
        New = 0,
        OK = 1,
        Dismissed = 2,
        Active = 3
    }
}
