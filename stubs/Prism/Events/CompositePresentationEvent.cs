// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event carrying a payload of type TPayload to its subscribers. Unless the subscriber asks
    /// to be kept alive, only a weak reference to the handler's target is held, so a collected
    /// subscriber is dropped and never called.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : IUIContextAware
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        SynchronizationContext IUIContextAware.UIContext { set { uiContext = value; } }

        private SynchronizationContext uiContext;

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        /// <summary>
        /// A null filter lets every payload through.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter);
            lock (subscriptions)
                subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Token == token);
        }

        /// <summary>
        /// Removes the subscriptions made with this handler (same target and method).
        /// </summary>
        public void Unsubscribe(Action<TPayload> subscriber)
        {
            // This stub removes every subscription that matches the handler. Prism's
            // CompositePresentationEvent removes only the first subscription whose action equals
            // the handler.
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Matches(subscriber));
        }

        public void Publish(TPayload payload)
        {
            var live = new List<Action<TPayload>>();
            var threads = new List<ThreadOption>();
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.IsAlive);
                foreach (var subscription in subscriptions)
                {
                    var action = subscription.GetAction();
                    if (action == null || (subscription.Filter != null && !subscription.Filter(payload)))
                        continue;
                    live.Add(action);
                    threads.Add(subscription.ThreadOption);
                }
            }

            for (int i = 0; i < live.Count; i++)
            {
                var action = live[i];
                if (threads[i] == ThreadOption.UIThread && uiContext != null)
                    uiContext.Post(_ => action(payload), null);
                else
                    action(payload);
            }
        }

        private class Subscription
        {
            private readonly Action<TPayload> strongAction;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive, Predicate<TPayload> filter)
            {
                ThreadOption = threadOption;
                Filter = filter;
                method = action.Method;
                // A static handler has no target to lose, so it is held as it is.
                if (keepAlive || action.Target == null)
                    strongAction = action;
                else
                    weakTarget = new WeakReference(action.Target);
            }

            public SubscriptionToken Token { get; } = new SubscriptionToken();

            public ThreadOption ThreadOption { get; }

            public Predicate<TPayload> Filter { get; }

            public bool IsAlive => strongAction != null || weakTarget.IsAlive;

            public Action<TPayload> GetAction()
            {
                if (strongAction != null)
                    return strongAction;
                object target = weakTarget.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, method);
            }

            public bool Matches(Action<TPayload> action)
            {
                if (strongAction != null)
                    return strongAction == action;
                return method == action.Method && ReferenceEquals(weakTarget.Target, action.Target);
            }
        }
    }
}
