/*
 * Forwards Insert, Update and Delete notifications about IServiceConnectionData to
 * ModifyServiceConnectionDataEvent, which PersonalFilesSettings subscribes to. Notifications about
 * other types or operations are ignored.
 */
using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.Notifications.Interfaces.Events;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using System;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class PersonalFilesSettingsNotificationPlugin : INotificationPlugin
    {
        private IEventAggregator eventAggregator;

        public PersonalFilesSettingsNotificationPlugin(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// data and its TypeOfObject must not be null, because Equals is called on TypeOfObject.
        /// </summary>
        public void PublishNotificationInfo(INotificationData data)
        {
            if (data.TypeOfObject.Equals(typeof(IServiceConnectionData)))
            {
                switch (data.Operation)
                {
                    case OperationType.Insert:
                    case OperationType.Update:
                    case OperationType.Delete:
                        eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Publish(data);
                        break;
                }

            }
        }

        /// <summary>
        /// Reports the same type that PublishNotificationInfo filters on.
        /// </summary>
        public Type TypeOfObject
        {
            get
            {
                return typeof(IServiceConnectionData);
            }
        }
    }
}
