using System;

namespace PrilaDex.Payroll.Reminders.BusinessLayer.Entities
{
    /// <summary>
    /// A stored reminder (a row of kd.Reminder).
    /// </summary>
    public class Reminder
    {
        public int Id { get; set; }

        public int EmployeeId { get; set; }

        public ReminderType Type { get; set; }

        public ReminderState State { get; set; }

        public string Subject { get; set; }

        public DateTime Start { get; set; }
    }
}
