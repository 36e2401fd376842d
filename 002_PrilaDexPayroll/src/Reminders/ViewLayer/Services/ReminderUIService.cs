using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Reminders.ApplicationLayer;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.ViewLayer.Controls;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Services
{
    /// <summary>
    /// The reminders' UI, started when the main window shows and disposed when it hides: the
    /// scheduler holding the user's reminders (of the selected employees, else all), the alert
    /// window for those that come due, the list and the reminder window.
    /// </summary>
    public class ReminderUIService : IReminderUIService
    {
        private readonly IUnityContainer container;
        private readonly IRemindersSettings settings;
        private readonly IReminderInitializeChecker reminderInitializeChecker;
        private readonly IShellNavigator shellNavigator;
        private RemindersControl remindersControl;
        private ReminderStorage storage;
        private ReminderAlertWindow alertWindow;
        private ReminderAlertControlViewModel alertViewModel;
        private List<IEmplData> selectedEmployees;

        public ReminderUIService(IUnityContainer container, IRemindersSettings settings, IReminderInitializeChecker reminderInitializeChecker, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.settings = settings;
            this.reminderInitializeChecker = reminderInitializeChecker;
            this.shellNavigator = shellNavigator;
        }

        public SchedulerControl Scheduler
        {
            get { return remindersControl?.SchedulerControl; }
        }

        /// <summary>
        /// Setting it loads the storage again with the reminders of the employees chosen (of all
        /// when none) before the lists filter by it.
        /// </summary>
        public List<IEmplData> SelectedEmployees
        {
            get { return selectedEmployees; }
            set
            {
                selectedEmployees = value;
                storage?.Load(SelectedEmployeeIds());
                SelectedEmpolyeesFilterChanged?.Invoke();
            }
        }

        public event Action SelectedEmpolyeesFilterChanged;

        public bool IsWindowsReminderActive => settings.IsWindowsReminderActive;

        public bool IsMedExaminationInitPeriodicActive => settings.IsMedExaminationInitPeriodicActive;

        public bool IsMedExaminationControlActive => settings.IsMedExaminationControlActive;

        public bool IsWorkAgreementActive => settings.IsWorkAgreementActive;

        public bool IsUserWorkAgreementActive => settings.IsUserWorkAgreementActive;

        public bool IsRemindersForImplementationActive => settings.IsRemindersForImplementationActive;

        /// <summary>
        /// Builds the scheduler (its control also raises the desktop notifications) and loads the
        /// reminders into its storage; once until Dispose.
        /// </summary>
        public void Initialize()
        {
            if (remindersControl != null || !reminderInitializeChecker.CanInitializeUIService())
            {
                return;
            }

            remindersControl = new RemindersControl(container);
            storage = new ReminderStorage(container, Scheduler.Storage);
            Scheduler.Storage.ReminderAlert += OnReminderAlert;
            storage.Load(SelectedEmployeeIds());
        }

        public void ShowListOfReminders()
        {
            shellNavigator.ShowWindow(new RemindersListControl(container), "Przypomnienia");
        }

        public void EditAppointment(Appointment appointment)
        {
            var employees = container.Resolve<ICppEmployeeMgr>().GetAllEmployess().OfType<EmplData>().ToList();
            var selected = SelectedEmployees?.OfType<EmplData>().ToList() ?? new List<EmplData>();
            var viewModel = ViewModelSource.Create(() => new NewReminderViewModel(container, Scheduler, appointment, false, selected, employees));
            var window = new NewReminderWindow(viewModel) { Content = new NewReminderControl(container, viewModel) };
            window.ShowDialog();
        }

        public void CreateAppointment(ReminderType type, Appointment appointment, EmplData employee, Appointment source)
        {
            storage.CreateAppointment(type, appointment, employee, source);
        }

        /// <summary>
        /// Null for an appointment that carries no reminder type.
        /// </summary>
        public ICustomAppointmentFormController GetController(Appointment appointment)
        {
            return appointment.GetReminderType() == 0 ? null : new CustomAppointmentFormController(Scheduler, appointment);
        }

        /// <summary>
        /// Own reminders and those of no employee open for editing; the others open the employee's
        /// data.
        /// </summary>
        public void ExecuteReminderTask(IAppointmentInfo appointment)
        {
            var controller = appointment.Controller;
            if (controller.ReminderType == ReminderType.Own || controller.ReminderType == ReminderType.PersonalEvent || controller.EmployeeId == 0)
            {
                EditAppointment(appointment.Appointment);
            }
            else
            {
                container.Resolve<ICppEmployeeMgr>().ShowEmployeData(controller.EmployeeId);
            }
        }

        public bool IsAppoitmentForNotification(int id)
        {
            return storage.IsAppoitmentForNotification(id);
        }

        public void ProtectFromChangingWhenLockSnoozeAction(Action action)
        {
            storage.ProtectFromChangingWhenLockSnoozeAction(action);
        }

        public void StorageBeginUpdate()
        {
            Scheduler.Storage.BeginUpdate();
        }

        public void StorageEndUpdate()
        {
            Scheduler.Storage.EndUpdate();
        }

        /// <summary>
        /// Closes the alert window and lets the scheduler go; Initialize builds it again.
        /// </summary>
        public void Dispose()
        {
            alertWindow?.Close();
            if (remindersControl != null)
            {
                Scheduler.Storage.ReminderAlert -= OnReminderAlert;
                storage.Dispose();
                remindersControl.Dispose();
                storage = null;
                remindersControl = null;
            }
        }

        private List<int> SelectedEmployeeIds()
        {
            return SelectedEmployees != null && SelectedEmployees.Count > 0 ? SelectedEmployees.Select(x => x.id).ToList() : null;
        }

        /// <summary>
        /// The reminders that came due join the alert window, opened for the first of them; it
        /// closes when its view model asks or gives its result (the list shown instead).
        /// </summary>
        private void OnReminderAlert(object sender, ReminderEventArgs e)
        {
            if (alertWindow == null)
            {
                alertViewModel = ViewModelSource.Create(() => new ReminderAlertControlViewModel(container));
                var control = new ReminderAlertControl(container, alertViewModel);
                var window = new ReminderAlertWindow { Content = control };
                alertViewModel.closeWindows += (s, a) => window.Close();
                ((INotifyPropertyChanged)alertViewModel).PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(ReminderAlertControlViewModel.DialogResult))
                    {
                        window.Close();
                    }
                };
                window.Closed += (s, a) =>
                {
                    control.OnCloseWindow();
                    alertWindow = null;
                };
                alertWindow = window;
                window.Show();
            }

            alertViewModel.SetAlertDataSource(e.AlertNotifications);
        }
    }
}
