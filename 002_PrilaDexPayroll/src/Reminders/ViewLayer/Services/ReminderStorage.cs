/*
 * Keeps an in-memory list of reminders and the scheduler's appointment storage in step in both
 * directions. Load, and the handlers for another terminal's add, modify and remove notices, change
 * the storage inside FromStore. The storage's own inserted, changed and deleted handlers then see
 * fromStore set and only republish the change. Edits the user makes in the scheduler arrive with
 * fromStore clear; they are written into the matching Reminder and saved through the reminders
 * service. Load and the three notice handlers run under snoozeLock, the same lock callers take
 * through ProtectFromChangingWhenLockSnoozeAction. An appointment's id equals its reminder's id,
 * which is how Find and the notice handlers pair them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Reminders.ApplicationLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;
using PrilaDex.Users.Interfaces.Services;
using Reminder = PrilaDex.Payroll.Reminders.BusinessLayer.Entities.Reminder;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Services
{
    /// <summary>
    /// The part of the reminders' UI that opens no window: the stored reminders as the appointments
    /// of the scheduler's storage. Changes made in the storage are stored and passed on to the
    /// reminders' views; the notices of other terminals are applied to the storage without being
    /// stored again; a snooze holds the lock that keeps other changes out.
    /// </summary>
    public class ReminderStorage : IDisposable
    {
        /// <summary>
        /// A C# lock is re-entrant on the same thread, so an action that already holds it can call
        /// Load or reach a notice handler without deadlock. A caller on another thread waits.
        /// </summary>
        private readonly object snoozeLock = new object();
        private readonly IRemindersService remindersService;
        private readonly IEmployeeMgr employeeMgr;
        private readonly ILoginService loginService;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Kept in subscription order: Dispose unsubscribes index 0 from the add event, 1 from
        /// modify and 2 from remove, so this order must match theirs.
        /// </summary>
        private readonly SubscriptionToken[] tokens;
        /// <summary>
        /// Null until Load sets it, so Load must run before Find or any storage handler that is not
        /// fromStore uses it.
        /// </summary>
        private ObservableCollection<Reminder> reminders;
        /// <summary>
        /// Null means every employee. Besides choosing what Load reads, it filters reminders that
        /// another terminal adds.
        /// </summary>
        private List<int> employeeIds;

        /// <summary>
        /// Set while the storage takes the stored values, which are then not stored again.
        /// </summary>
        private bool fromStore;

        /// <summary>
        /// Prism's UIThread option brings the three notice handlers onto the UI thread, so they
        /// touch the storage on the same thread as the user's edits.
        /// </summary>
        public ReminderStorage(IUnityContainer container, SchedulerStorage storage)
        {
            Storage = storage;
            remindersService = container.Resolve<IRemindersService>();
            employeeMgr = container.Resolve<IEmployeeMgr>();
            loginService = container.Resolve<ILoginService>();
            eventAggregator = container.Resolve<IEventAggregator>();
            storage.AppointmentsInserted += OnAppointmentsInserted;
            storage.AppointmentsChanged += OnAppointmentsChanged;
            storage.AppointmentsDeleted += OnAppointmentsDeleted;
            tokens = new[]
            {
                eventAggregator.GetEvent<AddReminderEvent>().Subscribe(OnReminderAdded, ThreadOption.UIThread),
                eventAggregator.GetEvent<ModifyReminderEvent>().Subscribe(OnReminderModified, ThreadOption.UIThread),
                eventAggregator.GetEvent<RemoveReminderEvent>().Subscribe(OnReminderRemoved, ThreadOption.UIThread),
            };
        }

        public SchedulerStorage Storage { get; }

        /// <summary>
        /// Fills the storage with the stored reminders of the employees (of all when null) and lets
        /// the views read it again.
        /// </summary>
        public void Load(IEnumerable<int> employeeIds)
        {
            // Holding the lock keeps a snooze from interleaving with replacing the list and
            // clearing the storage.
            ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                // Copied to a list so later add notices can test membership; null stays null.
                this.employeeIds = employeeIds?.ToList();
                // An empty sequence is not null, so it goes to GetRemindersForEmployees with no
                // ids instead of GetAllReminders.
                reminders = employeeIds == null ? remindersService.GetAllReminders() : remindersService.GetRemindersForEmployees(this.employeeIds);
                FromStore(() =>
                {
                    // Clearing inside FromStore means the removed appointments are not written
                    // back as deleted reminders.
                    Storage.AppointmentStorage.Items.Clear();
                    foreach (Reminder reminder in reminders)
                    {
                        Storage.AppointmentStorage.Items.Add(ToAppointment(reminder));
                    }
                });
            });
            // Published outside the lock, after the storage is filled, so the views read the new
            // contents.
            eventAggregator.GetEvent<SchedulerStorageRefreshDataEvent>().Publish(null);
        }

        /// <summary>
        /// Fills the new appointment with the values of the source as a reminder of the type for the
        /// employee, made by the current user, and adds it to the storage (which stores it).
        /// </summary>
        public void CreateAppointment(ReminderType type, Appointment appointment, EmplData employee, Appointment source)
        {
            // Copies the source's values into the appointment passed in, rather than adding the
            // source itself.
            appointment.Subject = source.Subject;
            appointment.Description = source.Description;
            appointment.Location = source.Location;
            appointment.Start = source.Start;
            appointment.Duration = source.Duration;
            appointment.AllDay = source.AllDay;
            // Each alert of the source becomes a new alert on the target with the same lead time.
            foreach (DevExpress.XtraScheduler.Reminder sourceReminder in source.Reminders)
            {
                var reminder = appointment.CreateNewReminder();
                reminder.TimeBeforeStart = sourceReminder.TimeBeforeStart;
                appointment.Reminders.Add(reminder);
            }

            SetValues(appointment, employee.id, employee.DisplayName, type, ReminderState.Active);
            // With no user logged in, the stored user id is 0.
            appointment.CustomFields[CustomAppointmentFormController.ExtFieldUserId] = loginService.CurrentUser?.Id ?? 0;
            // This add is not inside FromStore, so OnAppointmentsInserted stores it as a new
            // reminder, provided its Id is still null, and then writes the new id back.
            Storage.AppointmentStorage.Items.Add(appointment);
        }

        /// <summary>
        /// True while the reminder is stored and not done (another terminal may have completed or
        /// removed it).
        /// </summary>
        public bool IsAppoitmentForNotification(int id)
        {
            // Read from the service, not from the loaded list. A null result gives false and the
            // OK state gives false; New or Active gives true.
            var reminder = remindersService.GetReminderById(id);
            return reminder != null && reminder.State != ReminderState.OK;
        }

        public void ProtectFromChangingWhenLockSnoozeAction(Action action)
        {
            lock (snoozeLock)
            {
                action();
            }
        }

        private Appointment ToAppointment(Reminder reminder)
        {
            // The stored id becomes the appointment's id, which Find and the notice handlers match
            // on.
            var appointment = Storage.CreateAppointment(AppointmentType.Normal);
            appointment.Id = reminder.Id;
            TakeStoredValues(appointment, reminder);
            return appointment;
        }

        /// <summary>
        /// An open reminder comes due at its start; a done or dismissed one has no alert.
        /// </summary>
        private void TakeStoredValues(Appointment appointment, Reminder reminder)
        {
            appointment.Subject = reminder.Subject;
            appointment.Start = reminder.Start;
            // The display name is looked up on every call. An unknown employee gives a null name
            // but still sets the id.
            SetValues(appointment, reminder.EmployeeId, employeeMgr.GetEmployeeById(reminder.EmployeeId)?.DisplayName, reminder.Type, reminder.State);
            // Checking appointment.Reminder before adding keeps a modified appointment from
            // gaining another zero-lead alert each time a notice is applied.
            if (reminder.State != ReminderState.New && reminder.State != ReminderState.Active)
            {
                appointment.Reminders.Clear();
            }
            else if (appointment.Reminder == null)
            {
                var alert = appointment.CreateNewReminder();
                alert.TimeBeforeStart = TimeSpan.Zero;
                appointment.Reminders.Add(alert);
            }
        }

        /// <summary>
        /// Stored as ints in custom fields. Write reads them back through GetEmployeeId,
        /// GetReminderType and GetReminderState.
        /// </summary>
        private static void SetValues(Appointment appointment, int employeeId, string employeeData, ReminderType type, ReminderState state)
        {
            appointment.CustomFields[CustomAppointmentFormController.ExtFieldEmployeeId] = employeeId;
            appointment.CustomFields[CustomAppointmentFormController.ExtFieldEmployeeData] = employeeData;
            appointment.CustomFields[CustomAppointmentFormController.ExtFieldReminderType] = (int)type;
            appointment.CustomFields[CustomAppointmentFormController.ExtFieldState] = (int)state;
        }

        /// <summary>
        /// Only the subject, the start and the three custom fields go back into the reminder.
        /// Description, location, duration and alerts stay in the appointment only.
        /// </summary>
        private static Reminder Write(Appointment appointment, Reminder reminder)
        {
            reminder.Subject = appointment.Subject;
            reminder.Start = appointment.Start;
            reminder.EmployeeId = appointment.GetEmployeeId();
            reminder.Type = appointment.GetReminderType();
            reminder.State = appointment.GetReminderState();
            return reminder;
        }

        private Reminder Find(object id)
        {
            // Returns null when no loaded reminder has that id.
            return reminders.FirstOrDefault(x => x.Id.Equals(id));
        }

        private void FromStore(Action action)
        {
            // The flag is cleared in finally, so an exception inside the action does not leave
            // later user edits unstored.
            fromStore = true;
            try
            {
                // EndUpdate runs before the flag is cleared, so storage events raised when the
                // update ends also see fromStore set.
                Storage.BeginUpdate();
                action();
                Storage.EndUpdate();
            }
            finally
            {
                fromStore = false;
            }
        }

        /// <summary>
        /// A new appointment (no id yet) is stored as a new reminder and takes its id.
        /// </summary>
        private void OnAppointmentsInserted(object sender, PersistentObjectsEventArgs e)
        {
            if (!fromStore)
            {
                // Only appointments without an id count as new. Each pair keeps the appointment
                // with its written reminder so the id can be copied back after saving.
                var added = e.Objects.Cast<Appointment>().Where(x => x.Id == null).Select(x => Tuple.Create(x, Write(x, new Reminder()))).ToList();
                if (added.Count > 0)
                {
                    added.ForEach(x => reminders.Add(x.Item2));
                    // One save covers the whole batch. The ids are copied only after it, since the
                    // reminders receive theirs when they are stored.
                    remindersService.SaveReminders();
                    added.ForEach(x => x.Item1.Id = x.Item2.Id);
                }
            }

            // Published whether or not the change came from the store, so the views follow both
            // kinds.
            eventAggregator.GetEvent<StorageAppointmentsInserted>().Publish(e.Objects);
        }

        private void OnAppointmentsChanged(object sender, PersistentObjectsEventArgs e)
        {
            if (!fromStore)
            {
                foreach (Appointment appointment in e.Objects)
                {
                    // Appointments with no loaded reminder are skipped, but the save below still
                    // runs.
                    var reminder = Find(appointment.Id);
                    if (reminder != null)
                    {
                        Write(appointment, reminder);
                    }
                }

                remindersService.SaveReminders();
            }

            eventAggregator.GetEvent<StorageAppointmentsModified>().Publish(e.Objects);
        }

        private void OnAppointmentsDeleted(object sender, PersistentObjectsEventArgs e)
        {
            if (!fromStore)
            {
                foreach (Appointment appointment in e.Objects)
                {
                    // For an unknown id, Find gives null, and removing null from the collection
                    // just returns false.
                    reminders.Remove(Find(appointment.Id));
                }

                remindersService.SaveReminders();
            }

            eventAggregator.GetEvent<StorageAppointmentsDeleted>().Publish(e.Objects);
        }

        /// <summary>
        /// A reminder another terminal added joins the storage when it is of the employees loaded.
        /// </summary>
        private void OnReminderAdded(NotificationData<Reminder> notice)
        {
            ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                var reminder = remindersService.GetReminderById(notice.Id);
                // Find keeps a reminder that is already loaded from being added twice.
                if (reminder != null && Find(reminder.Id) == null && (employeeIds == null || employeeIds.Contains(reminder.EmployeeId)))
                {
                    reminders.Add(reminder);
                    // Added inside FromStore so the insert handler does not store it again.
                    FromStore(() => Storage.AppointmentStorage.Items.Add(ToAppointment(reminder)));
                }
            });
        }

        private void OnReminderModified(NotificationData<Reminder> notice)
        {
            ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                // The service is refreshed before the loaded reminder is read. Both the reminder
                // and its appointment must be present, or the notice changes nothing.
                remindersService.RefreshAppointmentById(notice.Id);
                var reminder = Find(notice.Id);
                var appointment = Storage.AppointmentStorage.Items.FirstOrDefault(x => notice.Id.Equals(x.Id));
                if (reminder != null && appointment != null)
                {
                    FromStore(() =>
                    {
                        // BeginUpdate and EndUpdate on the appointment group the field changes
                        // into one change.
                        appointment.BeginUpdate();
                        TakeStoredValues(appointment, reminder);
                        appointment.EndUpdate();
                    });
                }
            });
        }

        private void OnReminderRemoved(INotificationData notice)
        {
            ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                // The list entry is removed even when no appointment matches.
                reminders.Remove(Find(notice.Id));
                var appointment = Storage.AppointmentStorage.Items.FirstOrDefault(x => notice.Id.Equals(x.Id));
                if (appointment != null)
                {
                    // Inside FromStore, so the delete handler only republishes and does not save.
                    FromStore(() => Storage.AppointmentStorage.Items.Remove(appointment));
                }
            });
        }

        public void Dispose()
        {
            // Detaches everything the constructor attached; the token indices follow the
            // subscription order.
            Storage.AppointmentsInserted -= OnAppointmentsInserted;
            Storage.AppointmentsChanged -= OnAppointmentsChanged;
            Storage.AppointmentsDeleted -= OnAppointmentsDeleted;
            eventAggregator.GetEvent<AddReminderEvent>().Unsubscribe(tokens[0]);
            eventAggregator.GetEvent<ModifyReminderEvent>().Unsubscribe(tokens[1]);
            eventAggregator.GetEvent<RemoveReminderEvent>().Unsubscribe(tokens[2]);
        }
    }
}
