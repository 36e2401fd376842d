/*
 * Shared state and logic for reminder alert screens: turns scheduler appointments into grouped,
 * sorted RemindersCollection data and keeps that grouping in step with storage changes.
 * SetDataSource caches the appointments and calls FilterDataSource. FilterDataSource applies
 * optional filters, classifies each appointment through the controller returned by the reminder UI
 * service, and builds up to four groups in a fixed order. The constructor subscribes to four
 * storage events. The modified and deleted handlers rebuild DataSource in place, and Dispose
 * releases the subscriptions through the stored tokens.
 */
using DevExpress.XtraScheduler;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Extensions;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Cpp;
using Microsoft.Practices.Prism.Events;
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;
using System.Windows;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    public abstract class ReminderAlertViewModel : IDisposable
    {
        protected IUnityContainer container;
        protected IEventAggregator eventAggregator;
        /// <summary>
        /// Reminder UI service resolved once in the constructor; used for editing, running reminder
        /// tasks and looking up controllers.
        /// </summary>
        protected IReminderUIService aal;
        /// <summary>
        /// Cache of the appointments last passed to SetDataSource; OnStorageAppointmentsDeleted
        /// also removes deleted appointments from it.
        /// </summary>
        protected List<Appointment> appointments;

        /// <summary>
        /// Tokens from the constructor's subscriptions, kept so Dispose can unsubscribe from each
        /// event.
        /// </summary>
        private SubscriptionToken storageAppointmentsModifiedToken;
        private SubscriptionToken storageAppointmentsInsertedToken;
        private SubscriptionToken storageAppointmentsDeletedToken;
        private SubscriptionToken schedulerStorageRefreshDataEventToken;

        public ReminderAlertViewModel(IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.aal = this.container.Resolve<IReminderUIService>();
            this.appointments = new List<Appointment>();
            this.HeaderAlignment = HorizontalAlignment.Center;
            // Notifications
            this.storageAppointmentsModifiedToken = eventAggregator.GetEvent<StorageAppointmentsModified>().Subscribe(this.OnStorageAppointmentsModified, ThreadOption.PublisherThread);
            // ThreadOption.PublisherThread, used for all four subscriptions, makes each handler
            // run synchronously on whichever thread publishes the event.
            this.storageAppointmentsInsertedToken = eventAggregator.GetEvent<StorageAppointmentsInserted>().Subscribe(this.OnStorageAppointmentsInserted, ThreadOption.PublisherThread);
            this.storageAppointmentsDeletedToken = eventAggregator.GetEvent<StorageAppointmentsDeleted>().Subscribe(this.OnStorageAppointmentsDeleted, ThreadOption.PublisherThread);
            this.schedulerStorageRefreshDataEventToken = eventAggregator.GetEvent<SchedulerStorageRefreshDataEvent>().Subscribe(this.OnSchedulerStorageRefreshDataEvent, ThreadOption.PublisherThread);
        }

        public virtual bool? DialogResult { get; set; }

        public HorizontalAlignment HeaderAlignment { get; set; }

        /// <summary>
        /// FilterDataSource sets this on first use and afterwards clears and refills the same
        /// instance; Dispose sets it to null.
        /// </summary>
        public virtual RemindersCollection DataSource { get; set; }

        public void EditAppointment(AppointmentInfo apt)
        {
            // A null entry is ignored.
            if (apt != null)
            {
                this.aal.EditAppointment(apt.Appointment);
            }
        }

        /// <summary>
        /// Empty hook; derived classes may override it to react to a scheduler storage refresh.
        /// </summary>
        protected virtual void OnSchedulerStorageRefreshDataEvent(object obj)
        {
        }

        /// <summary>
        /// Objects is not used here. The groups are snapshotted, cleared and re-added, keeping only
        /// those whose Reminders is non-null and non-empty. Example: Birthday with 2 entries and
        /// DocumentExpiration with 0 become just Birthday.
        /// </summary>
        protected virtual void OnStorageAppointmentsModified(IList Objects)
        {
            if (this.DataSource != null)
            {
                // The snapshot is needed because DataSource is cleared and refilled while its old
                // groups are iterated.
                List<RemindersCollectionData> newData = this.DataSource.ToList();
                this.DataSource.Clear();

                foreach (RemindersCollectionData item in newData.Where(x => x.Reminders != null && x.Reminders.Count > 0))
                {
                    this.DataSource.Add(item);
                }
            }
        }

        protected virtual void OnStorageAppointmentsInserted(IList Objects)
        {
        }

        protected virtual void OnStorageAppointmentsDeleted(IList Objects)
        {
            // List.Remove takes out the first cached element equal to each deleted appointment;
            // non-Appointment objects are skipped.
            if (this.appointments != null && Objects != null)
            {
                foreach (object obj in Objects)
                {
                    Appointment app = obj as Appointment;

                    if (app != null)
                    {
                        this.appointments.Remove(app);
                    }
                }
            }

            if (this.DataSource != null && Objects != null)
            {
                List<RemindersCollectionData> newData = this.DataSource.ToList<RemindersCollectionData>();
                // DataSource is cleared before the loop, and groups are added back only as they
                // survive filtering.
                this.DataSource.Clear();

                foreach (object obj in Objects)
                {    
                    Appointment app = obj as Appointment;

                    if (app != null)
                    {
                        foreach (RemindersCollectionData type in newData)
                        {
                            List<AppointmentInfo> newRemindersData = type.Reminders.ToList<AppointmentInfo>();
                            type.Reminders.Clear();
                            // Keeps a reminder when its own Id is set and differs from the deleted
                            // Id, or when it has no Id but its recurrence pattern Id differs. An
                            // entry with neither is dropped. Example: deleting Id 7 from a group
                            // holding Ids 7 and 9 leaves only 9.
                            var result = newRemindersData.Where(r => (r.Appointment.Id != null && !r.Appointment.Id.Equals(app.Id))
                                                                        || (r.Appointment.Id == null && r.Appointment.RecurrencePattern != null && !r.Appointment.RecurrencePattern.Id.Equals(app.Id)));                           

                            // A group returns to DataSource only while it keeps at least one
                            // reminder. Contains stops it being added twice when several
                            // appointments are deleted, since every group is visited for each one.
                            if (result.Count() > 0)
                            {
                                type.Reminders.AddRange(result);

                                if (!this.DataSource.Contains(type))
                                {
                                    this.DataSource.Add(type);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected void ShowUser(int id)
        {
            // Resolves the employee manager on each call and asks it to show the employee with
            // this id.
            this.container.Resolve<ICppEmployeeMgr>().ShowEmployeData(id);
        }

        public void PerformRemindersAction(AppointmentInfo appointment)
        {
            // Birthday, agreement-end and anniversary reminders open the employee's data. Every
            // other type is handed to the reminder UI service as a task. A null appointment is not
            // checked.
            if (appointment.Controller.ReminderType == ReminderType.Birthday || appointment.Controller.ReminderType == ReminderType.AgreementEndDate ||
                appointment.Controller.ReminderType == ReminderType.AniversaryDate)
            {
                ShowUser(appointment.Controller.EmployeeId);
            }
            else
            {
                this.aal.ExecuteReminderTask(appointment);
            }
        }

        public virtual void SetDataSource(ICollection<Appointment> notifications, ReminderFilters filters)
        {
            // Replaces the cached appointments with the new set before filtering, so later
            // deletions work against this set.
            appointments.Clear();
            appointments.AddRange(notifications);
            FilterDataSource(appointments, filters);
        }

        /// <summary>
        /// Builds a fresh RemindersCollection from the given appointments, then copies it into
        /// DataSource. A null filters object means no prefilter, no type filter and
        /// start-time-first sorting.
        /// </summary>
        protected virtual void FilterDataSource(ICollection<Appointment> notifications, ReminderFilters filters)
        {
            var newData = new RemindersCollection();

            var converter = new Dictionary<ReminderType, List<AppointmentInfo>>();

            IEnumerable<Appointment> prefiltered = null;

            if (filters != null)
            {
                // A null or empty EmployeeIds list turns the employee filter off.
                var filterEmployees = filters.EmployeeIds != null && filters.EmployeeIds.Count > 0;

                // An appointment passes when its employee id is allowed, its Start and End lie
                // within StartDate and EndDate inclusive, and, if EmployeeName is set, its
                // employee data contains that name. Null employee data fails the name test.
                prefiltered = notifications.Where(x => (!filterEmployees || (filterEmployees && filters.EmployeeIds.Contains(x.GetEmployeeId()))) &&
                                                        x.Start >= filters.StartDate && x.End <= filters.EndDate &&
                                                        (string.IsNullOrEmpty(filters.EmployeeName) ||
                                                        (!string.IsNullOrEmpty(filters.EmployeeName) && (x.GetEmployeeData()?.Contains(filters.EmployeeName) ?? false))));
            }
            else
            {
                prefiltered = notifications;
            }

            foreach (Appointment notification in prefiltered)
            {
                ICustomAppointmentFormController controller = this.aal.GetController(notification);

                // Appointments with no controller are dropped. SelectedTypes is consulted only
                // when filters is given.
                if (controller != null && (filters == null || filters.SelectedTypes.Contains(controller.ReminderType)))
                {
                    // Creates the bucket for a ReminderType on first use, giving converter one
                    // list per type in the order appointments were met.
                    if (!converter.ContainsKey(controller.ReminderType))
                    {
                        converter.Add(controller.ReminderType, new List<AppointmentInfo>());
                    }

                    converter[controller.ReminderType].Add(new AppointmentInfo(notification, controller));
                }
            }

            // Groups are added in a fixed order: Birthday, document expiration, agreement end,
            // then anniversary. Types collected in converter that fall into none of these buckets
            // are not shown.
            if (converter.ContainsKey(ReminderType.Birthday))
            {
                RemindersCollectionData birthDayLsit = new RemindersCollectionData(this.container, new[] { ReminderType.Birthday })
                {
                    GroupHeader = ReminderType.Birthday.GetDescription(),
                    Type = ReminderType.Birthday
                };

                // SortByEmployeeName sorts by employee data, then start; otherwise by start, then
                // employee data. Example: A starts on day 1 for "Zed" and B on day 5 for "Ann". By
                // start the order is A, B; by name it is B, A.
                if (filters != null && filters.SortByEmployeeName)
                {
                    var birthdayAppointmentList = converter[ReminderType.Birthday].OrderBy(x => x.Appointment.GetEmployeeData()).ThenBy(x => x.Appointment.Start).ToList();
                    birthDayLsit.SetAppointmentsWithoutSorting(birthdayAppointmentList);
                }
                else
                {
                    birthDayLsit.SetAppointmentsWithoutSorting(converter[ReminderType.Birthday].OrderBy(x => x.Appointment.Start).ThenBy(x => x.Appointment.GetEmployeeData()));
                }

                newData.Add(birthDayLsit);
            }

            List<AppointmentInfo> documents = new List<AppointmentInfo>();
            // Every subtype listed for DocumentExpiration is merged into one group. The int
            // subtypes are cast to ReminderType, both for the lookup and as the group's SubTypes.
            var conditions = ReminderType.DocumentExpiration.GetFilterConditions();
            List<int> subTypes = conditions.SubTypes;

            foreach (int subtype in subTypes)
            {
                ReminderType t = (ReminderType)subtype;

                if (converter.ContainsKey(t))
                {
                    documents.AddRange(converter[t]);
                }
            }

            if (documents.Count > 0)
            {
                RemindersCollectionData documentList = new RemindersCollectionData(this.container, subTypes.Cast<ReminderType>())
                {
                    GroupHeader = ReminderType.DocumentExpiration.GetDescription(),
                    Type = ReminderType.DocumentExpiration
                };

                // Same sort rule as for birthdays. The ordered sequence is passed as is rather
                // than materialised first.
                documentList.SetAppointmentsWithoutSorting(filters != null && filters.SortByEmployeeName ? documents.OrderBy(x => x.Appointment.GetEmployeeData()).ThenBy(x => x.Appointment.Start)
                                                : documents.OrderBy(x => x.Appointment.Start).ThenBy(x => x.Appointment.GetEmployeeData()));
                newData.Add(documentList);
            }

            if (converter.ContainsKey(ReminderType.AgreementEndDate))
            {
                RemindersCollectionData annualAgreementList = new RemindersCollectionData(this.container, new[] { ReminderType.AgreementEndDate })
                {
                    GroupHeader = ReminderType.AgreementEndDate.GetDescription(),
                    Type = ReminderType.AgreementEndDate
                };

                // Same sort rule for agreement-end reminders, which form their own single-type
                // group.
                annualAgreementList.SetAppointmentsWithoutSorting(filters != null && filters.SortByEmployeeName ? converter[ReminderType.AgreementEndDate].OrderBy(x => x.Appointment.GetEmployeeData()).ThenBy(x => x.Appointment.Start)
                                                : converter[ReminderType.AgreementEndDate].OrderBy(x => x.Appointment.Start).ThenBy(x => x.Appointment.GetEmployeeData()));

                newData.Add(annualAgreementList);
            }

            if (converter.ContainsKey(ReminderType.AniversaryDate))
            {
                RemindersCollectionData anniversaryDateList = new RemindersCollectionData(this.container, new[] { ReminderType.AniversaryDate })
                {
                    GroupHeader = ReminderType.AniversaryDate.GetDescription(),
                    Type = ReminderType.AniversaryDate
                };

                // Same sort rule for anniversary reminders, the last group added.
                anniversaryDateList.SetAppointmentsWithoutSorting(filters != null && filters.SortByEmployeeName ? converter[ReminderType.AniversaryDate].OrderBy(x => x.Appointment.GetEmployeeData()).ThenBy(x => x.Appointment.Start)
                                                : converter[ReminderType.AniversaryDate].OrderBy(x => x.Appointment.Start).ThenBy(x => x.Appointment.GetEmployeeData()));

                newData.Add(anniversaryDateList);
            }

            // After the first call the existing collection instance is kept and refilled, so
            // anything already holding DataSource sees the new groups.
            if (DataSource == null)
            {
                this.DataSource = newData;
            }
            else
            {
                this.DataSource.Clear();

                foreach (RemindersCollectionData item in newData)
                {
                    this.DataSource.Add(item);
                }
            }
        }

        # region IDisposable Support
        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each event is unsubscribed only if its token was obtained.
                    if (this.eventAggregator != null)
                    {
                        if (this.storageAppointmentsModifiedToken != null)
                        {
                            this.eventAggregator.GetEvent<StorageAppointmentsModified>().Unsubscribe(this.storageAppointmentsModifiedToken);
                        }

                        if (this.storageAppointmentsInsertedToken != null)
                        {
                            this.eventAggregator.GetEvent<StorageAppointmentsInserted>().Unsubscribe(this.storageAppointmentsInsertedToken);
                        }

                        if (this.storageAppointmentsDeletedToken != null)
                        {
                            this.eventAggregator.GetEvent<StorageAppointmentsDeleted>().Unsubscribe(this.storageAppointmentsDeletedToken);
                        }

                        if (this.schedulerStorageRefreshDataEventToken != null)
                        {
                            this.eventAggregator.GetEvent<SchedulerStorageRefreshDataEvent>().Unsubscribe(this.schedulerStorageRefreshDataEventToken);
                        }
                    }

                    // Clearing DataSource drops the groups this view model built.
                    this.DataSource = null;
                }

                disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            // Only the managed path exists here; the class declares no finaliser.
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Nothing is done on closing, so the close is never cancelled here.
        /// </summary>
        public void Closing(CancelEventArgs e)
        {
        }
    }
}
