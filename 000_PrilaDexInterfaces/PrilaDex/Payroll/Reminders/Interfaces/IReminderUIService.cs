using System;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Reminders.BusinessLayer;

namespace PrilaDex.Payroll.Reminders.Interfaces
{
    /// <summary>
    /// The reminders' UI: the scheduler holding the reminders as appointments, the windows and
    /// the employee filter shared by the lists.
    /// </summary>
    public interface IReminderUIService : IRemindersSettings, IDisposable
    {
        SchedulerControl Scheduler { get; }

        List<IEmplData> SelectedEmployees { get; set; }

        event Action SelectedEmpolyeesFilterChanged;

        void Initialize();

        void ShowListOfReminders();

        void EditAppointment(Appointment appointment);

        /// <summary>
        /// Fills a new appointment as a reminder of the type for the employee, with the values of
        /// the source appointment.
        /// </summary>
        void CreateAppointment(ReminderType type, Appointment appointment, EmplData employee, Appointment source);

        /// <summary>
        /// The controller of the appointment's reminder values, or null.
        /// </summary>
        ICustomAppointmentFormController GetController(Appointment appointment);

        void ExecuteReminderTask(IAppointmentInfo appointment);

        bool IsAppoitmentForNotification(int id);

        /// <summary>
        /// Runs the action so that no other change reaches the storage while a snooze runs.
        /// </summary>
        void ProtectFromChangingWhenLockSnoozeAction(Action action);

        void StorageBeginUpdate();

        void StorageEndUpdate();
    }
}
