/*
 * Serves reminders to the application by passing each call to the injected IReminderRepository. It
 * covers listing all reminders or those for given employees, saving, refreshing or fetching one
 * reminder by id, and reading per-type settings. The service owns the repository's lifetime and
 * disposes it when it is itself disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Services
{
    public class RemindersService : IRemindersService, IDisposable
    {
        public IUnityContainer container;
        private IReminderRepository reminderRepository;

        public RemindersService(IUnityContainer container, IReminderRepository reminderRepository)
        {
            this.container = container;
            this.reminderRepository = reminderRepository;
        }

        public ObservableCollection<Reminder> GetAllReminders()
        {
            return reminderRepository.GetAllRemindersList();
        }

        public bool SaveReminders()
        {
            return reminderRepository.SaveReminders();
        }

        /// <summary>
        /// Filtering by employee is left entirely to the repository; the ids are passed through
        /// unchanged, and an empty sequence is not treated specially here.
        /// </summary>
        public ObservableCollection<Reminder> GetRemindersForEmployees(IEnumerable<int> employeeIds)
        {
            return reminderRepository.GetRemindersListForEmployees(employeeIds);
        }

        /// <summary>
        /// A missing settings record yields a new default ReminderSettings rather than null, so
        /// callers can read settings for any ReminderType without a null check.
        /// </summary>
        public ReminderSettings GetReminderSettings(ReminderType type)
        {
            var res = reminderRepository.GetSettings(type);
            if (res != null)
                return res.Settings;

            return new ReminderSettings();
        }

        /// <summary>
        /// This refreshes the repository's copy of the reminder with the given id; nothing is
        /// returned.
        /// </summary>
        public void RefreshAppointmentById(int id)
        {
            reminderRepository.RefreshReminder(id);
        }

        public Reminder GetReminderById(int id)
        {
            return reminderRepository.GetReminder(id);
        }

        #region IDisposable Support

        private bool disposedValue; // To detect redundant calls

        /// <summary>
        /// Disposal runs once: the flag turns repeat calls into no-ops, and the repository is
        /// disposed only when disposing is true, which is the path the public Dispose takes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ((IDisposable)reminderRepository)?.Dispose();
                }

                disposedValue = true;
            }
        }

        // Ten kod dodano w celu prawidłowego wdrożenia modelu atrybutu disposable. 
        public void Dispose()
        {
            // Proszę nie zmieniać tego kodu. Umieść kod czyszczący w metodzie Dispose(bool disposing) powyżej.
            Dispose(true);
        }

        #endregion
    }
}
