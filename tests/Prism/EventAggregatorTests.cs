/*
 * Checks that a connection-settings notification passed to the personal-files settings plugin is
 * published on the Prism ModifyServiceConnectionDataEvent, and only to live subscribers. One
 * handler stays subscribed, while a second is added and then removed by its token before anything
 * is published.
 */
using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using Xunit;

namespace PrilaDex.Tests.Prism
{
    public class EventAggregatorTests
    {
        /// <summary>
        /// Collects what the kept subscriber receives; the test expects exactly one item, the same
        /// instance it sent.
        /// </summary>
        private readonly List<INotificationData> received = new List<INotificationData>();

        private void ServiceConnectionDataChanged(INotificationData data)
        {
            received.Add(data);
        }

        [Fact]
        public void ConnectionDataNoticeReachesSubscribersButNotUnsubscribedOnes()
        {
            var eventAggregator = new EventAggregator();
            // Subscribed as PersonalFilesSettings subscribes, and removed by token as it removes.
            eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Subscribe(ServiceConnectionDataChanged);
            var removed = new List<INotificationData>();
            var token = eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Subscribe(removed.Add);
            // Unsubscribing with the token that Subscribe returned must drop the removed.Add
            // handler, so that list stays empty.
            eventAggregator.GetEvent<ModifyServiceConnectionDataEvent>().Unsubscribe(token);
            var data = new NotificationData { Id = 0, Operation = OperationType.Update, TypeOfObject = typeof(IServiceConnectionData) };

            new PersonalFilesSettingsNotificationPlugin(eventAggregator).PublishNotificationInfo(data);

            Assert.Same(data, Assert.Single(received));
            Assert.Empty(removed);
        }
    }
}
