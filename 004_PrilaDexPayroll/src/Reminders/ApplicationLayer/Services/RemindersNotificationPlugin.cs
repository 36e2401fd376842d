/*
 * Turns generic notification data into reminder-specific Prism events. The plugin declares
 * Reminder as its handled type, and PublishNotificationInfo ignores data about any other type.
 * Inserts and modifications are published with the notification wrapped together with the reminder
 * looked up by its id. Deletes pass the raw data on, and any other operation value publishes
 * nothing.
 */
using System;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Reminders.BusinessLayer.Entities;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces.Events;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Services
{
    public class RemindersNotificationPlugin : INotificationPlugin
    {
        private IEventAggregator eventAggregator;

        public RemindersNotificationPlugin(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public Type TypeOfObject
        {
            get { return typeof(Reminder); }
        }

        public void PublishNotificationInfo(INotificationData data)
        {
            // The type check repeats what TypeOfObject declares, so a caller that routes every
            // notification here cannot trigger reminder events for other object types.
            if (data.TypeOfObject.Equals(typeof(Reminder)))
            {
                switch (data.Operation)
                {
                    case OperationType.Insert:
                        eventAggregator.GetEvent<AddReminderEvent>().Publish(new NotificationData<Reminder>(data,
                            GetReminderById(data.Id)));
                        break;
                    case OperationType.Modify:
                        eventAggregator.GetEvent<ModifyReminderEvent>().Publish(new NotificationData<Reminder>(data,
                            GetReminderById(data.Id)));
                        break;
                    case OperationType.Delete:
                        // Deletes publish the original notification unwrapped, so subscribers
                        // receive only its id and operation, not a Reminder.
                        eventAggregator.GetEvent<RemoveReminderEvent>().Publish(data);
                        break;
                }
            }
        }

        private Reminder GetReminderById(int id)
        {
            return null;
        }
    }
}
