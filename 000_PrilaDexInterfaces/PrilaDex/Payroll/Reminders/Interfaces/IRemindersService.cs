/*
 * Reminder access for the module: all stored reminders, or only those of given employees, as
 * observable collections. It also saves their changes, gets one reminder by id and gives a type's
 * settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;

namespace PrilaDex.Payroll.Reminders.Interfaces
{
    public interface IRemindersService
    {
        ObservableCollection<Reminder> GetAllReminders();

        bool SaveReminders();

        ObservableCollection<Reminder> GetRemindersForEmployees(IEnumerable<int> employeeIds);

        /// <summary>
        /// Returns the settings directly, while the repository returns a ReminderTypeSettings
        /// record that wraps them.
        /// </summary>
        ReminderSettings GetReminderSettings(ReminderType type);

        void RefreshAppointmentById(int id);

        Reminder GetReminderById(int id);
    }
}
