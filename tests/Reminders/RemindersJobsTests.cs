/*
 * Exercises the reminders module in a Unity container filled by HostServices and then
 * PayrollModule. The tests cover the reminders service and repository, the checks deciding whether
 * reminders start, the loader reacting to the main window, the notification plugin and the path
 * for other terminals' notices, reminder settings, the reminders control view model, appointment
 * info on DevExpress appointments, and ReminderStorage over a SchedulerStorage. Database answers
 * are registered per SQL text on the stored procedure manager, and a counting factory takes the
 * place of the reminder UI service.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Microsoft.Practices.Prism.Events;
using PrilaDex.Administration.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces.Events;
using PrilaDex.Payroll.Reminders.ApplicationLayer;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Services;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;
using PrilaDex.Payroll.Reminders.ViewLayer.Services;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;
using Reminder = PrilaDex.Payroll.Reminders.BusinessLayer.Entities.Reminder;

namespace PrilaDex.Tests.Reminders
{
    public class RemindersJobsTests
    {
        /// <summary>
        /// Counts reminders whose state is not 1; tests register an answer for this exact text to
        /// steer the start checks.
        /// </summary>
        private const string OpenRemindersQuery = "select count(*) from kd.Reminder where state <> 1";

        private readonly IUnityContainer container = new UnityContainer();

        /// <summary>
        /// Counts how often IReminderUIService is resolved through the factory RegisterReminderUI
        /// installs.
        /// </summary>
        private int reminderUIResolved;

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own container, stored rows
        /// and subscriptions.
        /// </summary>
        public RemindersJobsTests()
        {
            HostServices.Register(container);
            new PayrollModule(container).Initialize();
        }

        /// <summary>
        /// Cast to the concrete manager so tests can register query answers.
        /// </summary>
        private StoredProcedureManager Database => (StoredProcedureManager)container.Resolve<IStoredProcedureManager>();

        private IEventAggregator Events => container.Resolve<IEventAggregator>();

        [Fact]
        public void ServiceStoresAddedRemindersAndListsThemByEmployee()
        {
            var service = container.Resolve<IRemindersService>();
            var all = service.GetAllReminders();
            // Reminders are stored by adding to the list GetAllReminders returns and then calling
            // SaveReminders; there is no separate add call.
            all.Add(new Reminder { EmployeeId = 7, Type = ReminderType.Birthday, Subject = "Urodziny", Start = new DateTime(2026, 3, 5) });
            all.Add(new Reminder { EmployeeId = 8, Type = ReminderType.AgreementEndDate, Subject = "Koniec umowy", Start = new DateTime(2026, 4, 30) });

            Assert.True(service.SaveReminders());

            // Only employee 7's reminder comes back, and its Id, which the test never set, finds
            // it again through GetReminderById.
            var birthday = Assert.Single(service.GetRemindersForEmployees(new[] { 7 }));
            Assert.Equal("Urodziny", birthday.Subject);
            Assert.Equal(ReminderType.Birthday, service.GetReminderById(birthday.Id).Type);
            Assert.Equal(2, service.GetAllReminders().Count);
        }

        [Fact]
        public void ListSavedWithASecondListOpenKeepsTheMovedDate()
        {
            var service = container.Resolve<IRemindersService>();
            service.GetAllReminders().Add(new Reminder { EmployeeId = 7, Type = ReminderType.Birthday, Start = new DateTime(2026, 3, 5) });
            service.SaveReminders();
            var list = service.GetAllReminders();
            var second = service.GetRemindersForEmployees(new[] { 7 });

            // The date is moved on the first list only, yet after saving, GetReminderById for the
            // second list's Id must return the moved date.
            list.Single().Start = new DateTime(2026, 3, 12);
            service.SaveReminders();

            Assert.Equal(new DateTime(2026, 3, 12), service.GetReminderById(second.Single().Id).Start);
        }

        [Fact]
        public void TypeWithoutStoredSettingsGetsDefaults()
        {
            var service = container.Resolve<IRemindersService>();
            var stored = new ReminderSettings();
            ((ReminderRepository)container.Resolve<IReminderRepository>()).Settings[ReminderType.Birthday] = new ReminderTypeSettings { Settings = stored };

            // Birthday has stored settings and gets back the same instance; AniversaryDate has
            // none and still gets a non-null object.
            Assert.Same(stored, service.GetReminderSettings(ReminderType.Birthday));
            Assert.NotNull(service.GetReminderSettings(ReminderType.AniversaryDate));
        }

        [Fact]
        public void UnlicensedRemindersStartOnlyWhenOpenRemindersAreStored()
        {
            var checker = container.Resolve<IReminderInitializeChecker>();
            // With no answer registered for the open-reminders count, the loader may not start.
            Assert.False(checker.CanInitializeLoader());

            // A registered count of 2 makes the check pass.
            Database.Register(OpenRemindersQuery, 2);

            Assert.True(checker.CanInitializeLoader());
        }

        [Fact]
        public void UnreadableReminderTableLetsRemindersStart()
        {
            Database.Register(OpenRemindersQuery, "no number");

            // A non-numeric answer to the count still lets the UI service start.
            Assert.True(container.Resolve<IReminderInitializeChecker>().CanInitializeUIService());
        }

        [Fact]
        public void LoaderTurnsToReminderUiWithMainWindowShownAndHidden()
        {
            RegisterReminderUI();
            Database.Register(OpenRemindersQuery, 1);
            var shell = (AdministrationStateManager)container.Resolve<IAdministrationStateManager>();

            // Each show and each hide of the main frame resolves the UI service once, so the
            // counter steps to 1 and then 2.
            shell.RaiseShowMainFrame();
            Assert.Equal(1, reminderUIResolved);

            shell.RaiseHideMainFrame();
            Assert.Equal(2, reminderUIResolved);
        }

        [Fact]
        public void LoaderLeavesReminderUiWhenNothingAllowsReminders()
        {
            RegisterReminderUI();

            ((AdministrationStateManager)container.Resolve<IAdministrationStateManager>()).RaiseShowMainFrame();

            // With no count registered, showing the main frame resolves nothing.
            Assert.Equal(0, reminderUIResolved);
        }

        [Fact]
        public void PluginTurnsReminderNoticesIntoEventsByOperation()
        {
            var added = new List<NotificationData<Reminder>>();
            var modified = new List<NotificationData<Reminder>>();
            var removed = new List<INotificationData>();
            Events.GetEvent<AddReminderEvent>().Subscribe(added.Add);
            Events.GetEvent<ModifyReminderEvent>().Subscribe(modified.Add);
            Events.GetEvent<RemoveReminderEvent>().Subscribe(removed.Add);
            // The plugin is picked by type from all registered notification plugins; Single fails
            // if it is registered twice or not at all.
            var plugin = container.ResolveAll<INotificationPlugin>().OfType<RemindersNotificationPlugin>().Single();
            var delete = Notice(9, OperationType.Delete);

            // Insert maps to AddReminderEvent and Modify to ModifyReminderEvent, each carrying the
            // Id; Delete passes the same notice instance to RemoveReminderEvent. Update, and a
            // notice about EmplData, raise none of the three.
            plugin.PublishNotificationInfo(Notice(3, OperationType.Insert));
            plugin.PublishNotificationInfo(Notice(4, OperationType.Modify));
            plugin.PublishNotificationInfo(delete);
            plugin.PublishNotificationInfo(Notice(5, OperationType.Update));
            plugin.PublishNotificationInfo(new NotificationData { Id = 6, Operation = OperationType.Insert, TypeOfObject = typeof(EmplData) });

            Assert.Equal(3, Assert.Single(added).Id);
            Assert.Equal(4, Assert.Single(modified).Id);
            Assert.Same(delete, Assert.Single(removed));
        }

        [Fact]
        public void OnlyNoticesOfOtherTerminalsReachThePlugins()
        {
            ((CMNLibsRunParams)container.Resolve<ICMNLibsRunParams>()).SessionId = 5;
            // The opened session's id 5 equals the SessionId set in the run parameters above.
            FCommonServer.OpenSession(new Session());
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 1 });
            var added = new List<NotificationData<Reminder>>();
            Events.GetEvent<AddReminderEvent>().Subscribe(added.Add);
            var own = Notice(4, OperationType.Insert);

            // A notice published directly on GlobalNotificationEvent reaches no plugin, yet the
            // later assert shows it marked Remote.
            Events.GetEvent<GlobalNotificationEvent>().Publish(own);
            Assert.Empty(added);

            var other = new NotificationChangedEventArgs(Notice(7, OperationType.Insert), new CIdentifier(Guid.NewGuid()), DataChangeType.INSERT);
            // Setting a NotificationValue in the notification context, under a key that ends with
            // the Reminder type name, delivers the other terminal's notice, which arrives on
            // AddReminderEvent as insert 7.
            FContext.SetValue("NotificationRemoteService{C25C85BD-03F0-4fb1-947F-CFF3D4FE769C}_" + typeof(Reminder), new NotificationValue(other, 6), "NotifCtx_{DE6E730D-27D6-4705-A0BA-6E898780CEB2}");

            Assert.True(own.Remote);
            Assert.Equal(7, Assert.Single(added).Id);
        }

        [Fact]
        public void SettingsReadTheirBitsWithCompanyFallback()
        {
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new User { Id = 3 });
            var store = (SettingsSafe)container.Resolve<ISettingsSafe>();
            var settings = container.Resolve<IRemindersSettings>();
            // With nothing stored, medical examination control reads as active.
            Assert.True(settings.IsMedExaminationControlActive);

            // Values are stored for the logged-on user 3 and for id 0; afterwards periodic initial
            // examinations read active, while control and work agreement read inactive.
            store.SetValue(3, SettingsType.A176, 1);
            store.SetValue(0, SettingsType.A183, 3);

            Assert.True(settings.IsMedExaminationInitPeriodicActive);
            Assert.False(settings.IsMedExaminationControlActive);
            Assert.False(settings.IsUserWorkAgreementActive);
        }

        [Fact]
        public void RemindersControlLoadsStoredRemindersThroughTheService()
        {
            RegisterReminderUI();
            var service = container.Resolve<IRemindersService>();
            service.GetAllReminders().Add(new Reminder { EmployeeId = 7, Type = ReminderType.Birthday });
            service.SaveReminders();
            var viewModel = ViewModelSource.Create(() => new RemindersControlViewModel(container));
            var loaded = new ManualResetEventSlim();
            // Any PropertyChanged on the collection sets the event, and the bounded wait below
            // lets the load finish after the read returns.
            viewModel.Reminders.PropertyChanged += (s, e) => loaded.Set();

            _ = viewModel.Reminders.Data; // the first read starts the load
            Assert.True(loaded.Wait(5000));
            Assert.Equal(7, Assert.Single(viewModel.Reminders.Data).EmployeeId);
        }

        [Fact]
        public void CompletingReminderMarksItOkAndUncheckingLeavesItDismissed()
        {
            var appointment = new Appointment(AppointmentType.Normal) { Subject = "Badania okresowe" };
            appointment.Reminders.Add(appointment.CreateNewReminder());
            var info = new AppointmentInfo(appointment, new Controller { State = ReminderState.New });

            // Marking it completed sets the controller state to OK and clears the appointment's
            // reminder.
            info.IsCompleted = true;
            Assert.Equal(ReminderState.OK, info.Controller.State);
            Assert.Null(appointment.Reminder);

            // Unchecking sets the state to Dismissed, and IsCompleted then reads false.
            info.IsCompleted = false;
            Assert.Equal(ReminderState.Dismissed, info.Controller.State);
            Assert.False(info.IsCompleted);
        }

        [Fact]
        public void RemovingRemindersOfRecurringOneEndsTheSeries()
        {
            var appointment = new Appointment(AppointmentType.Pattern);
            appointment.Reminders.Add(appointment.CreateNewReminder());
            appointment.Reminders.Add(appointment.CreateNewReminder());

            // A Pattern appointment with two reminders is left with none and becomes Normal.
            new AppointmentInfo(appointment, new Controller()).RemoveAllReminders();

            Assert.Empty(appointment.Reminders);
            Assert.Equal(AppointmentType.Normal, appointment.Type);
        }

        /// <summary>
        /// The scheduler's storage as the reminders' UI service starts it (the service itself holds
        /// WPF views, which do not load here).
        /// </summary>
        [Fact]
        public void StorageHoldsSelectedEmployeesRemindersRaisesTheDueOneAndSnoozeHoldsItBack()
        {
            // Rows go straight into the repository with set Ids, so the storage must load them
            // rather than create them.
            var rows = ((ReminderRepository)container.Resolve<IReminderRepository>()).Rows;
            // Five minutes in the past, so the reminders are already due once the check runs.
            var past = DateTime.Now.AddMinutes(-5);
            rows.Add(new Reminder { Id = 1, EmployeeId = 7, Type = ReminderType.Birthday, Start = past });
            // Employee 7's second row is in state OK; it still loads, giving Ids 1 and 2, but only
            // Id 1 is raised.
            rows.Add(new Reminder { Id = 2, EmployeeId = 7, Type = ReminderType.MedicalExamination, State = ReminderState.OK, Start = past });
            // Employee 8's row is left out by Load, which is given only employee 7.
            rows.Add(new Reminder { Id = 3, EmployeeId = 8, Type = ReminderType.Birthday, Start = past });
            var storage = new SchedulerStorage();
            var due = new BlockingCollection<ReminderAlertNotification>();
            // Alerts go into a BlockingCollection so the test can wait for them with a timeout.
            storage.ReminderAlert += (s, e) => e.AlertNotifications.ToList().ForEach(due.Add);
            var modified = new List<IList>();
            Events.GetEvent<StorageAppointmentsModified>().Subscribe(modified.Add);
            var reminders = new ReminderStorage(container, storage);

            reminders.Load(new[] { 7 });
            // A short check interval, set after Load, makes the due alert arrive quickly.
            storage.RemindersCheckInterval = 20;

            Assert.Equal(new object[] { 1, 2 }, storage.AppointmentStorage.Items.Select(x => x.Id));
            Assert.True(due.TryTake(out var alert, 5000));
            Assert.Equal(1, alert.ActualAppointment.Id);
            Assert.Equal(ReminderType.Birthday, alert.ActualAppointment.GetReminderType());

            // Snoozing inside ProtectFromChangingWhenLockSnoozeAction publishes
            // StorageAppointmentsModified once, listing only the snoozed appointment, and the
            // reminder does not fire again within 200 ms.
            reminders.ProtectFromChangingWhenLockSnoozeAction(() =>
            {
                storage.BeginUpdate();
                alert.Reminder.Snooze(DateTime.Now, TimeSpan.FromMinutes(15));
                storage.EndUpdate();
            });

            Assert.Same(alert.ActualAppointment, Assert.Single(Assert.Single(modified)));
            Assert.False(due.TryTake(out _, 200));
        }

        [Fact]
        public void ReminderMadeForOneMoreEmployeeIsStored()
        {
            var storage = new SchedulerStorage();
            var reminders = new ReminderStorage(container, storage);
            // Load is called with null employees, and the repository holds no rows before the
            // create.
            reminders.Load(null);
            var source = new Appointment(AppointmentType.Normal) { Subject = "Szkolenie BHP", Start = new DateTime(2026, 5, 4, 9, 0, 0) };
            var appointment = storage.CreateAppointment(AppointmentType.Normal);

            // CreateAppointment stores one repository row for employee 8 with the source's
            // subject, the given type and state Active, and gives the scheduler appointment that
            // row's Id.
            reminders.CreateAppointment(ReminderType.PersonalEvent, appointment, new EmplData { id = 8, DisplayName = "Nowak Jan" }, source);

            var row = Assert.Single(((ReminderRepository)container.Resolve<IReminderRepository>()).Rows);
            Assert.Equal(row.Id, appointment.Id);
            Assert.Equal((8, ReminderType.PersonalEvent, ReminderState.Active, "Szkolenie BHP"), (row.EmployeeId, row.Type, row.State, row.Subject));
        }

        /// <summary>
        /// The reminders' UI service holds the scheduler view (WPF, which does not load here): it is
        /// stood for by a registration that counts how often it is resolved.
        /// </summary>
        private void RegisterReminderUI()
        {
            // The factory returns null, so resolving it yields no UI service; only the count
            // matters.
            container.RegisterFactory<IReminderUIService>(c =>
            {
                reminderUIResolved++;
                return null;
            });
        }

        /// <summary>
        /// Builds a notice about a Reminder with the given id and operation.
        /// </summary>
        private static NotificationData Notice(int id, OperationType operation)
        {
            return new NotificationData { Id = id, Operation = operation, TypeOfObject = typeof(Reminder) };
        }

        /// <summary>
        /// Session whose id matches the SessionId set in the test for notices from other terminals.
        /// </summary>
        private class Session : ISession
        {
            public int SessionId => 5;
        }

        /// <summary>
        /// Plain property holder for the form controller that AppointmentInfo reads and writes;
        /// State is what the completion test checks.
        /// </summary>
        private class Controller : ICustomAppointmentFormController
        {
            public int EmployeeId { get; set; }

            public ReminderType ReminderType { get; set; }

            public string EmployeeData { get; set; }

            public ReminderState State { get; set; }

            public int UserId { get; set; }
        }
    }
}
