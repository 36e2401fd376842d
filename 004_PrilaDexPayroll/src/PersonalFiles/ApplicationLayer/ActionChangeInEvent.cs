/*
 * Bridges the application-wide Prism ConnectionManagerChangedEvent to a local .NET event. The
 * constructor resolves the event aggregator through the service locator and subscribes. Each
 * published change raises personalConnectionManagerChangedEvent and then refreshes Cache.Manager.
 * Dispose removes the subscription again.
 */
using System;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class ActionChangeInEvent : IDisposable
    {
        public event ConnectionManagerChangedEventHandler personalConnectionManagerChangedEvent;
        private IEventAggregator eventAggregator;

        private SubscriptionToken ConnectionManagerChangedEventToken;
        public ActionChangeInEvent()
        {
            eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // If no aggregator is resolved, no subscription is made and the token stays null, so
            // Dispose later skips unsubscribing.
            if (eventAggregator != null)
                ConnectionManagerChangedEventToken = eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Subscribe(connectionManagerChanged);
        }
        
        public void connectionManagerChanged(object ob)
        {
            // The cache refresh sits inside this check, so when no handler is attached, neither
            // the handlers run nor the cache is refreshed.
            if (personalConnectionManagerChangedEvent != null)
            {
                personalConnectionManagerChangedEvent.Invoke();
                Payroll.PersonalFiles.ApplicationLayer.Cache.Manager.Refresh();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {            
            if (eventAggregator!=null && ConnectionManagerChangedEventToken != null)
                eventAggregator.GetEvent<ConnectionManagerChangedEvent>().Unsubscribe(connectionManagerChanged);

        }
    }
}
