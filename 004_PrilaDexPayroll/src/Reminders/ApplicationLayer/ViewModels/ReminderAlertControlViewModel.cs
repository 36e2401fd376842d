/*
 * Drives the reminder alert popup on top of the shared reminder view model. It offers a list of
 * snooze durations, snoozes every open reminder at once, and removes entries when they are
 * dismissed, completed or deleted. Storage notifications reach the overrides here through the base
 * class's subscriptions. While a snooze batch edits the storage, canOnStorageApointmentsRefresh
 * mutes those overrides. When a removal can leave the list empty, CloseEmptyWindow schedules one
 * delayed close, raised through the closeWindows event on the dispatcher.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Enums;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Extensions;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    public partial class ReminderAlertControlViewModel : ReminderAlertViewModel
    {
        /// <summary>
        /// Guards the check-and-set of closingWindow, so two concurrent calls to CloseEmptyWindow
        /// cannot both schedule a close.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Set once a delayed close has been scheduled and not cleared in this class, so a later
        /// empty state does not schedule a second close.
        /// </summary>
        private bool closingWindow;
        /// <summary>
        /// While false, the storage notification overrides skip all work; Snooze clears it for the
        /// length of its batch update.
        /// </summary>
        private bool canOnStorageApointmentsRefresh = true;

        public ReminderAlertControlViewModel(IUnityContainer container) : base(container, container.Resolve<IEventAggregator>())
        {
            this.closeWindows = null;
            this.SnoozeTime = new Dictionary<string, TimeSpan>();

            // Adds one entry per SnoozeTime enum member, keyed by its description. Two members
            // with the same description would make Dictionary.Add throw.
            foreach (Enums.SnoozeTime value in Enum.GetValues(typeof(Enums.SnoozeTime)).Cast<Enums.SnoozeTime>())
            {
                this.SnoozeTime.Add(value.GetDescription(), value.GetTimeSpan());
            }

            // Preselects the first entry. If the enum had no members, this would be the default
            // pair with a null key and a zero TimeSpan.
            this.SelectedSnoozeTime = this.SnoozeTime.FirstOrDefault();
        }

        /// <summary>
        /// Looked up from the POCO view model's services on each access; CloseEmptyWindow uses it
        /// to get back onto the dispatcher from its background task.
        /// </summary>
        protected DevExpress.Mvvm.IDispatcherService DispatcherService
        {
            get { return this.GetService<DevExpress.Mvvm.IDispatcherService>(); }
        }

        public bool ShowRemoveButon
        {
            get { return true; }
        }

        public virtual KeyValuePair<string, TimeSpan> SelectedSnoozeTime { get; set; }

        public Dictionary<string, TimeSpan> SnoozeTime { get; set; }

        public event EventHandler closeWindows;

        public void CloseWindowByEvent(object sender, EventArgs args)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            var handler = this.closeWindows;

            if (handler != null)
            {
                handler(sender, args);
            }
        }

        public void Snooze()
        {
            this.aal.ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                // Mutes the storage notification overrides, so the per-reminder changes below do
                // not trigger list rebuilds or the empty-window close in the middle of the batch.
                this.canOnStorageApointmentsRefresh = false;

                try
                {
                    this.aal.StorageBeginUpdate();
                    // One timestamp, truncated with minute tick granularity, is shared by every
                    // reminder snoozed in this pass.
                    var currentDate = DateTime.Now.Truncate(TimeSpan.TicksPerMinute);

                    foreach (RemindersCollectionData type in this.DataSource)
                    {
                        // Completed entries are left alone, and entries without an appointment or
                        // a reminder are skipped by the check below.
                        foreach (AppointmentInfo apt in type.Reminders.Where(x => !x.IsCompleted))
                        {
                            if (apt.Appointment != null && apt.Appointment.Reminder != null)
                            {
                                apt.Appointment.Reminder.Snooze(currentDate, this.SelectedSnoozeTime.Value);
                            }
                        }
                    }

                    this.aal.StorageEndUpdate();

                    CloseWindowByEvent(this, new EventArgs());
                }
                finally
                {
                    // Re-enabled in finally, so the view model keeps reacting to storage even if
                    // snoozing throws. The call with null skips the dismissed-entry scan, lets the
                    // base drop emptied groups, and may schedule the empty-window close.
                    this.canOnStorageApointmentsRefresh = true;
                    this.OnStorageAppointmentsModified(null);
                }
            });
        }

        protected override void OnStorageAppointmentsModified(IList Objects)
        {
            if (this.canOnStorageApointmentsRefresh)
            {
                if (Objects != null)
                {
                    foreach (var obj in Objects)
                    {
                        Appointment apt = obj as Appointment;

                        // Only dismissed appointments are removed here; any other modification
                        // only leads to the base regrouping below.
                        if (apt != null && apt.GetReminderState() == ReminderState.Dismissed)
                        {
                            var type = this.DataSource.Where(x => x.SubTypes.Contains(apt.GetReminderType())).FirstOrDefault();

                            if (type != null)
                            {
                                // A non-recurring appointment is matched by its own Id. For a
                                // recurring one, the entry whose recurrence pattern Id equals the
                                // modified appointment's Id is removed. Only the first match in
                                // the group is removed.
                                if (!apt.IsRecurring)
                                {
                                    var appointmentInfo = type.Reminders.Where(x => x.Appointment.Id != null && x.Appointment.Id.Equals(apt.Id)).FirstOrDefault();

                                    if (appointmentInfo != null)
                                    {
                                        type.Reminders.Remove(appointmentInfo);
                                    }
                                }
                                else
                                {
                                    var appointmentInfo = type.Reminders.Where(x => x.Appointment.RecurrencePattern != null && x.Appointment.RecurrencePattern.Id.Equals(apt.Id)).FirstOrDefault();

                                    if (appointmentInfo != null)
                                    {
                                        type.Reminders.Remove(appointmentInfo);
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after the removals, so groups that just became empty are dropped before the
                // empty check.
                base.OnStorageAppointmentsModified(Objects);
                this.CloseEmptyWindow();
            }
        }

        private void CloseEmptyWindow()
        {
            lock (this.lockObject)
            {
                if (this.DataSource.RemindersCount == 0 && !this.closingWindow)
                {
                    this.closingWindow = true;

                    // The background task waits one second and then raises the close through the
                    // dispatcher service, so closeWindows subscribers are called on the
                    // dispatcher's thread.
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(1000);

                        DispatcherService.BeginInvoke(() =>
                        {
                            this.CloseWindowByEvent(this, new EventArgs());
                        });
                    });
                }
            }
        }

        protected override void OnStorageAppointmentsInserted(IList Objects)
        {
            // The base handler does nothing, so this only matters to a further override.
            if (this.canOnStorageApointmentsRefresh)
            {
                base.OnStorageAppointmentsInserted(Objects);
            }
        }

        protected override void OnStorageAppointmentsDeleted(IList Objects)
        {
            if (this.canOnStorageApointmentsRefresh)
            {
                base.OnStorageAppointmentsDeleted(Objects);
                this.CloseEmptyWindow();
            }
        }

        public void ChangeViewToList()
        {
            var reminderUIService = this.container.Resolve<IReminderUIService>();
            // DialogResult is set before the list view is opened.
            this.DialogResult = true;
            reminderUIService.ShowListOfReminders();
        }

        public void SetAlertDataSource(ICollection<ReminderAlertNotification> notifications)
        {
            // Each notification is reduced to its ActualAppointment before the list is handed to
            // UpdateAlertDataSource.
            var apppintments = new List<Appointment>();

            foreach (ReminderAlertNotification notification in notifications)
            {
                apppintments.Add(notification.ActualAppointment);
            }

            this.UpdateAlertDataSource(apppintments);
        }

        public void IsCompletedChanged(AppointmentInfo appointmentInfo)
        {
            if (appointmentInfo != null)
            {
                // The flag is forced to true rather than toggled. The entry is then removed from
                // the group whose SubTypes contain its controller's ReminderType.
                appointmentInfo.IsCompleted = true;

                if (appointmentInfo.IsCompleted)
                {
                    var type = this.DataSource.Where(x => x.SubTypes.Contains(appointmentInfo.Controller.ReminderType)).FirstOrDefault();

                    if (type != null)
                    {
                        type.Reminders.Remove(appointmentInfo);
                    }
                }

                // Unlike the storage path, this does not run the base regrouping, so an emptied
                // group stays in DataSource when the close check runs.
                this.CloseEmptyWindow();
            }
        }
    }
}
