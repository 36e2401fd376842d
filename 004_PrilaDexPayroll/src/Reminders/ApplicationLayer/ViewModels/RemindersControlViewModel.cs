/*
 * Backs the reminders control. It exposes all reminders as an asynchronously loaded source and
 * turns scheduler reminder alerts into desktop toast notifications. ShowNotification keeps only
 * the alerts that the UI service's switches allow and builds one subject and description from
 * them. It then shows the toast on the WPF dispatcher through the notification service registered
 * under the RemindersServiceNotifications key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels.Fields;
using PrilaDex.Payroll.Reminders.BusinessLayer;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;
using Reminder = PrilaDex.Payroll.Reminders.BusinessLayer.Entities.Reminder;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels
{
    public class RemindersControlViewModel
    {
        private IUnityContainer container;
        private IRemindersSettings Settings;
        private IReminderUIService reminderUIService;

        /// <summary>
        /// Filled by GetAllRemindersData through a reminders service that is resolved at load time,
        /// not at construction.
        /// </summary>
        public AsyncDataSource<ObservableCollection<Reminder>> Reminders { get; private set; }

        /// <summary>
        /// Returns null here. A service appears only when the view model is generated by DevExpress
        /// POCO support, which overrides this virtual getter with a lookup by key.
        /// </summary>
        [ServiceProperty(Key = "RemindersServiceNotifications")]
        protected virtual INotificationService RemindersNotificationService { get { return null; } }

        public RemindersControlViewModel(IUnityContainer container)
        {
            this.container = container;
            Settings = container.Resolve<IRemindersSettings>();
            reminderUIService = container.Resolve<IReminderUIService>();
            Reminders = new AsyncDataSource<ObservableCollection<Reminder>>(() => GetAllRemindersData());
        }

        private ObservableCollection<Reminder> GetAllRemindersData()
        {
            var remindersService = container.Resolve<IRemindersService>();
            return remindersService.GetAllReminders();
        }

        public void ShowNotification(ReminderEventArgs e)
        {
            // With the Windows reminder switch off, no alert is examined and nothing is shown.
            if (!reminderUIService.IsWindowsReminderActive)
                return;

            var appInfo = container.Resolve<IApplicationInfo>();
            string subject = string.Empty;
            string description = string.Empty;
            List<ReminderAlertNotification> alerts = new List<ReminderAlertNotification>();
            foreach (ReminderAlertNotification alert in e.AlertNotifications)
            {
                // An alert passes when its appointment exists and has no Id, a non-int Id, or an
                // int Id that the UI service accepts for notification.
                if (alert.ActualAppointment != null && (alert.ActualAppointment.Id == null || ((!(alert.ActualAppointment.Id is int) || reminderUIService.IsAppoitmentForNotification((int)alert.ActualAppointment.Id)))))
                {
                    if (alert.ActualAppointment.GetReminderState() != ReminderState.Dismissed)
                    {
                        ReminderType reminderType = alert.ActualAppointment.GetReminderType();
                        // Each reminder type has its own switch. Work agreements need both the
                        // general switch and the user switch, and types not listed here are always
                        // kept.
                        switch (reminderType)
                        {
                            case ReminderType.MedicalInitialAndPeriodic:
                            case ReminderType.MedicalExamination:
                                if (reminderUIService.IsMedExaminationInitPeriodicActive)
                                    alerts.Add(alert);
                                break;
                            case ReminderType.MedicalExaminationControl:
                                if (reminderUIService.IsMedExaminationControlActive)
                                    alerts.Add(alert);
                                break;
                            case ReminderType.WorkAgreement:
                                if (reminderUIService.IsWorkAgreementActive && reminderUIService.IsUserWorkAgreementActive)
                                    alerts.Add(alert);
                                break;
                            case ReminderType.ImplementationClosing:
                                if (!reminderUIService.IsRemindersForImplementationActive)
                                    break;

                                alerts.Add(alert);
                                break;
                            default:
                                alerts.Add(alert);
                                break;
                        }
                    }
                }
            }
            if (alerts.Count == 0)
            {
                return;
            }
            // A single alert uses its type description as the subject, with its own subject text
            // (for the Own type) or its employee data as the description. Two or more alerts give
            // a fixed generic subject and an empty description, so three alerts show no employee
            // detail.
            if (alerts.Count == 1)
            {
                subject = alerts[0].ActualAppointment.GetReminderType().GetDescription();

                if (alerts[0].ActualAppointment.GetReminderType() == ReminderType.Own)
                    description = alerts[0].ActualAppointment.Subject;
                else
                    description = alerts[0].ActualAppointment.GetEmployeeData();
            }
            else
            {
                subject = "Dostępne są nowe powiadomienia.";
            }


            try
            {

                // Returns only when both the application info and the WPF application are missing.
                if (appInfo == null && Application.Current == null)
                    return;

                // Invoke blocks the calling thread until the toast has been created and started on
                // the UI thread, and any exception from it is swallowed.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                      new System.Action(() => 
                      {
                    reminderUIService.ProtectFromChangingWhenLockSnoozeAction(() =>
                    {
                        var not = RemindersNotificationService.CreatePredefinedNotification(appInfo.ProductName, subject, description);
                        if (not != null)
                        {
                            // ShowAsync is not awaited, so the dispatcher call returns without
                            // waiting for the toast to close.
                            not.ShowAsync();
                        }
                    });
                }));
            }
            catch (Exception) 
            {
                //do nothing
            }
        }
    }
}
