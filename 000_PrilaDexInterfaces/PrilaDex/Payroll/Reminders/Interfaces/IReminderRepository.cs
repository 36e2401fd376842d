using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;

namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// The stored reminders and the settings of each reminder type.
    /// </summary>
    public interface IReminderRepository : IDisposable
    {
        ObservableCollection<Reminder> GetAllRemindersList();

        ObservableCollection<Reminder> GetRemindersListForEmployees(IEnumerable<int> employeeIds);

        /// <summary>
        /// Stores the changes made to the lists handed out; false when nothing could be stored.
        /// </summary>
        bool SaveReminders();

        /// <summary>
        /// The settings record of the type, or null when there is none.
        /// </summary>
        ReminderTypeSettings GetSettings(ReminderType type);

        void RefreshReminder(int id);

        Reminder GetReminder(int id);
    }
}
