using PrilaDex.Payroll.Reminders.BusinessLayer;

namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// The reminder values an appointment carries in its custom fields.
    /// </summary>
    public interface ICustomAppointmentFormController
    {
        int EmployeeId { get; set; }

        ReminderType ReminderType { get; set; }

        string EmployeeData { get; set; }

        ReminderState State { get; set; }

        int UserId { get; set; }
    }
}
