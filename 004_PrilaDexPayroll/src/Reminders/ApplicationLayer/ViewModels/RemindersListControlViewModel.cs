/*
 * Drives the reminders list on top of ReminderAlertViewModel. Appointments from the scheduler
 * storage are kept in the inherited appointments list and narrowed by reminder type, a date
 * window, selected employees and typed employee name. Filter changes rebuild a ReminderFilters
 * object in CreateFilters and pass it to FilterDataSource, and UpdateEmployeeNames refreshes the
 * name suggestions from DataSource after several of them. The susspendFilters flag keeps type and
 * date changes inert until the first data load clears it. The selected date window label is stored
 * globally in the configuration and restored by the next instance.
 */
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels.Fields;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;
using Lorvomex.Common.Defs;
using Lorvomex.Common.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    public class RemindersListControlViewModel : ReminderAlertViewModel
    {
        protected IDispatcherService DispatcherService { get { return this.GetService<IDispatcherService>(); } }
        private IReminderUIService reminderUIService;

        public bool ShowRemoveButon { get { return true; } }
        /// <summary>
        /// sorting employees
        /// </summary>
        public virtual bool EmployeeNameSortingEnabled { get; set; }
        /// <summary>
        /// reminder type filter
        /// </summary>
        public virtual KeyValuePair<string, ReminderType> SelectedReminderType { get; set; }
        /// <summary>
        /// The selection lives in the UI service, so it is shared with other consumers, and changes
        /// made there arrive through SelectedEmpolyeesFilterChanged.
        /// </summary>
        public List<IEmplData> SelectedEmployees
        {
            get
            {
                return reminderUIService.SelectedEmployees;
            }
            set
            {
                reminderUIService.SelectedEmployees = value;
            }
        }
        /// <summary>
        /// One employee gives their name, and two or more give the first two names and an ellipsis,
        /// so A, B and C become "A, B...". None gives an empty string. Changes are announced by
        /// explicit RaisePropertyChanged calls.
        /// </summary>
        public virtual string EmployeeFilterText
        {
            get
            {
                if (SelectedEmployees != null)
                {
                    if (SelectedEmployees.Count == 1)
                    {
                        return SelectedEmployees[0].DisplayName;
                    }
                    else if (SelectedEmployees.Count > 1)
                    {
                        return
                    string.Format("{0}, {1}...", SelectedEmployees[0].DisplayName, SelectedEmployees[1].DisplayName);
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Starts true and blocks the type and date handlers until a refresh, insert, modify or
        /// SetListDataSource call clears it. It is never set back.
        /// </summary>
        private bool susspendFilters = true;
        public virtual List<string> Names { get; set; }
        public virtual string SelectedName { get; set; }
        protected void OnSelectedNameChanged()
        {
            // Filtering waits for three characters: "ab" does nothing and "abc" filters. Clearing
            // the text filters and rebuilds the name list. This path ignores susspendFilters.
            if (string.IsNullOrEmpty(SelectedName) || SelectedName.Length >= 3)
            {
                ApplyFilter();
                if (string.IsNullOrEmpty(SelectedName))
                {
                    UpdateEmployeeNames();
                }
            }
        }

        private bool firstEmployeeNameSorting = true;

        protected void OnEmployeeNameSortingEnabledChanged()
        {
            // The first change notification is ignored. The constructor's assignment of true is
            // expected to be that one, so only later toggles re-filter.
            if (firstEmployeeNameSorting)
            {
                firstEmployeeNameSorting = false;
                return;
            }

            ApplyFilter();
        }


        public RemindersListControlViewModel(IUnityContainer container)
            : base(container, container.Resolve<IEventAggregator>())
        {
            reminderUIService = container.Resolve<IReminderUIService>();
            // Unsubscribed in Dispose; without that, the UI service would keep this instance
            // alive.
            reminderUIService.SelectedEmpolyeesFilterChanged += ReminderUIService_SelectedEmpolyeesFilterChanged;
            //filtry
            ReminderTypeDict = new Dictionary<string, ReminderType>();
            Names = new List<string>();

            EmployeeNameSortingEnabled = true;

            // Only types marked Filterable are offered, keyed by description, so two types sharing
            // a description would make Add throw.
            foreach (ReminderType enumValue in Enum.GetValues(typeof(ReminderType)).Cast<ReminderType>())
            {
                if (enumValue.GetFilterConditions().Filterable)
                {
                    ReminderTypeDict.Add(enumValue.GetDescription(), enumValue);
                }
            }

            // Each window ends one tick before its next boundary, which makes the end inclusive.
            // If today is the 10th, the one-week window runs from the 10th at midnight to the last
            // tick of the 16th, and the current month runs from the 1st to the last tick of the
            // month.
            var Now = DateTime.Now.Date;
            var due2 = new DateTime(Now.Year, Now.Month, 1);
            var due3 = due2.AddMonths(1);
            var dueAll = new DateTime(Now.Year, 1, 1);
            SnoozeTime = new Dictionary<string, Tuple<DateTime, DateTime>> {
            {"1 tydzień", new Tuple<DateTime,DateTime>(Now, Now.AddDays(7).AddTicks(-1))},
            {"2 tygodnie", new Tuple<DateTime,DateTime>(Now, Now.AddDays(14).AddTicks(-1))},
            {"3 tygodnie", new Tuple<DateTime,DateTime>(Now, Now.AddDays(21).AddTicks(-1))},
            {"Bieżący miesiąc", new Tuple<DateTime,DateTime>(due2, due2.AddMonths(1).AddTicks(-1))} ,
            {"Następny miesiąc", new Tuple<DateTime,DateTime>(due3, due3.AddMonths(1).AddTicks(-1))},
            {"Bieżący rok", new Tuple<DateTime,DateTime>(dueAll, dueAll.AddYears(1).AddTicks(-1))},
            {"Wszystkie", new Tuple<DateTime,DateTime>(DateTime.MinValue, DateTime.MaxValue)} };

            // Set while susspendFilters is still true, so neither this nor the date selection
            // below filters yet.
            SelectedReminderType = ReminderTypeDict.FirstOrDefault();

            // Assigning the default label goes through the setter, so it is written and the
            // configuration is saved immediately.
            if (string.IsNullOrEmpty(LastFilterValue))
                LastFilterValue = "Bieżący miesiąc";

            // Matched by exact label against the SnoozeTime keys.
            SelectedSnoozeTime = SnoozeTime.Where(x => x.Key.Equals(LastFilterValue)).FirstOrDefault();

            HeaderAlignment = HorizontalAlignment.Left;
        }

        private void ReminderUIService_SelectedEmpolyeesFilterChanged()
        {
            ApplyFilter();
            this.RaisePropertyChanged(x => x.EmployeeFilterText);
        }

        public void OnSelectedReminderTypeChanged()
        {
            if (!susspendFilters)
            {
                ApplyFilter();
                UpdateEmployeeNames();
            }
        }

        private void ApplyFilter()
        {
            ReminderFilters filters = CreateFilters();
            FilterDataSource(this.appointments, filters);
        }
        /// <summary>
        /// With no selected employees, the id list is passed as null rather than as an empty
        /// sequence.
        /// </summary>
        private ReminderFilters CreateFilters()
        {
            IEnumerable<int> ids = null;
            if (SelectedEmployees != null && SelectedEmployees.Count > 0)
            { ids = SelectedEmployees.Select(x => x.id); }
            return new ReminderFilters(GetReminderTypes(), SelectedSnoozeTime.Value.Item1, SelectedSnoozeTime.Value.Item2, ids, SelectedName, EmployeeNameSortingEnabled);
        }
        /// <summary>
        /// When the selected type lists sub types, they replace it entirely: a type with two sub
        /// types yields those two values and not itself.
        /// </summary>
        protected ReminderType[] GetReminderTypes()
        {
            ReminderType[] reminderTypes = new ReminderType[] { SelectedReminderType.Value };
            List<int> subTypes = SelectedReminderType.Value.GetFilterConditions().SubTypes;
            if (subTypes != null && subTypes.Count > 0)
            {
                reminderTypes = subTypes.Cast<ReminderType>().ToArray();
            }
            return reminderTypes;
        }
        public Dictionary<string, ReminderType> ReminderTypeDict { get; set; }
        /// <summary>
        /// snoozeTime filter
        /// </summary>
        public virtual KeyValuePair<string, Tuple<DateTime, DateTime>> SelectedSnoozeTime { get; set; }
        public void OnSelectedSnoozeTimeChanged()
        {
            if (!susspendFilters)
            {
                // Every date window change is persisted globally before filtering.
                LastFilterValue = SelectedSnoozeTime.Key;
                ApplyFilter();
                UpdateEmployeeNames();
            }
        }

        public Dictionary<string, Tuple<DateTime, DateTime>> SnoozeTime { get; set; }

        /// <summary>
        /// Rebuilds the list from scratch. First come the storage appointments whose int Id matches
        /// one in DataSource, then every other non-dismissed storage appointment with an Id.
        /// Matches from DataSource are kept even when dismissed.
        /// </summary>
        protected override void OnSchedulerStorageRefreshDataEvent(Object obj)
        {
            List<Appointment> appointments = new List<Appointment>();
            if (this.DataSource != null)
            {
                foreach (RemindersCollectionData rcd in this.DataSource)
                {
                    foreach (AppointmentInfo apt in rcd.Reminders)
                    {
                        if (apt.Appointment.Id != null)
                        {
                            // Both Ids are cast to int; storage items with a null Id are skipped,
                            // and a non-int Id throws here.
                            Appointment apnt = reminderUIService.Scheduler.Storage.AppointmentStorage.Items.Where(a => a.Id != null && (int)a.Id == (int)apt.Appointment.Id).FirstOrDefault();
                            if (apnt != null)
                            {
                                appointments.Add(apnt);
                            }
                        }
                    }
                }
            }
            foreach (var item in reminderUIService.Scheduler.Storage.AppointmentStorage.Items.Where((Appointment x) => !appointments.Contains(x) && x.GetReminderState() != ReminderState.Dismissed))
            {
                if (item.Id != null)
                {
                    appointments.Add(item);
                }
            }
            var filters = CreateFilters();
            // The collected list goes to SetDataSource first, and only then is filtering unblocked
            // and applied to the inherited appointments list.
            SetDataSource(appointments, filters);
            susspendFilters = false;
            FilterDataSource(this.appointments, filters);
        }

        /// <summary>
        /// Unknown appointments are appended and known ones stay in place, then the base refresh
        /// runs before filtering. No dismissed check applies here.
        /// </summary>
        protected override void OnStorageAppointmentsModified(System.Collections.IList Objects)
        {
            if (Objects != null)
            {
                foreach (Object obj in Objects)
                {
                    var appointment = obj as Appointment;
                    if (appointment != null)
                    {
                        if (!this.appointments.Contains(appointment))
                        {
                            this.appointments.Add(appointment);
                        }
                    }
                }
            }



            base.OnStorageAppointmentsModified(Objects);//Refresh
            susspendFilters = false;
            FilterDataSource(this.appointments, CreateFilters());
        }
        /// <summary>
        /// Inserted items are appended without a duplicate or dismissed check, and nothing is
        /// filtered when Objects is null.
        /// </summary>
        protected override void OnStorageAppointmentsInserted(System.Collections.IList Objects)
        {
            if (Objects != null)
            {
                foreach (Object obj in Objects)
                {
                    if (obj is Appointment)
                    {
                        this.appointments.Add(obj as Appointment);
                    }
                }
                susspendFilters = false;
                FilterDataSource(this.appointments, CreateFilters());
            }
        }


        /// <summary>
        /// Replaces the whole list with the non-dismissed notifications, then filters and rebuilds
        /// the name list.
        /// </summary>
        public void SetListDataSource(ICollection<Appointment> notifications)
        {
            this.appointments.Clear();
            this.appointments.AddRange(notifications.Where(x => x.GetReminderState() != ReminderState.Dismissed));
            susspendFilters = false;
            FilterDataSource(this.appointments, CreateFilters());
            UpdateEmployeeNames();
        }

        protected void UpdateEmployeeNames()
        {
            if (DataSource != null)
            {
                // The old list is emptied and then replaced by a new list of distinct names, and
                // the change is raised so bindings take the new instance. Nothing happens while
                // DataSource is null.
                Names.Clear();
                Names = new List<string>(DataSource.SelectMany(x => x.GetAllNamesFromAppointments()).Distinct());
                this.RaisePropertyChanged(x => x.Names);
            }
        }

        public void RemoveFilterEmployee()
        {
            if (SelectedEmployees != null)
            {
                // Clearing the shared list empties it for every holder before the service's
                // reference is dropped.
                SelectedEmployees.Clear();
                SelectedEmployees = null;
            }
            ApplyFilter();
            this.RaisePropertyChanged(x => x.EmployeeFilterText);
            UpdateEmployeeNames();
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the handler and drops the shared employee selection, so closing the list
            // also clears that filter in the UI service.
            if (reminderUIService != null)
            {
                reminderUIService.SelectedEmpolyeesFilterChanged -= ReminderUIService_SelectedEmpolyeesFilterChanged;
                if (reminderUIService.SelectedEmployees != null)
                {
                    reminderUIService.SelectedEmployees.Clear();
                    reminderUIService.SelectedEmployees = null;
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Static and in global scope, so all instances share one stored value. A missing entry is
        /// first defined with an empty value before it is read or written.
        /// </summary>
        private static string LastFilterValue
        {
            get
            {
                bool exists;
                SCTUtility.Verify(FConfig.EntityExists(LastFilterValueSettingsId.ToString(), ConfigEntryScope.Global, out exists));
                if (!exists)
                    SCTUtility.Verify(FConfig.DefineEntity(LastFilterValueSettingsId.ToString(), string.Empty, ConfigEntryScope.Global));
                string value;
                SCTUtility.Verify(FConfig.GetEntityValue(LastFilterValueSettingsId.ToString(), ConfigEntryScope.Global, out value));
                return value;
            }
            set
            {
                bool exists;
                SCTUtility.Verify(FConfig.EntityExists(LastFilterValueSettingsId.ToString(), ConfigEntryScope.Global, out exists));
                if (!exists)
                    SCTUtility.Verify(FConfig.DefineEntity(LastFilterValueSettingsId.ToString(), string.Empty, ConfigEntryScope.Global));
                SCTUtility.Verify(FConfig.SetEntityValue(LastFilterValueSettingsId.ToString(), value, ConfigEntryScope.Global));
                // Each write also saves the database configuration, so the value persists at once.
                SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
            }
        }

        /// <summary>
        /// Its string form is the configuration key.
        /// </summary>
        private static readonly Guid LastFilterValueSettingsId = new Guid("11041441-96F2-4420-A918-7B05B5448BC4");

        public void IsCompletedChanged(AppointmentInfo appointmentInfo)
        {
            // Null is ignored. Otherwise the item is marked completed whatever its prior state,
            // and RemoveAllReminders is called with true.
            if (appointmentInfo != null)
            {
                appointmentInfo.IsCompleted = true;
                appointmentInfo.RemoveAllReminders(true);
            }
        }
    }
}
