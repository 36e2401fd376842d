// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Delivers a message to every action registered for exactly its type. A recipient is held
    /// weakly when the action is one of its own methods, so a dropped view model stops receiving.
    /// </summary>
    public class Messenger
    {
        private static readonly Messenger defaultMessenger = new Messenger();

        private readonly List<Registration> registrations = new List<Registration>();

        public static Messenger Default
        {
            get { return defaultMessenger; }
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            var registration = new Registration { MessageType = typeof(TMessage) };
            // A method of the recipient itself is held weakly, but any other delegate, such as a
            // lambda, is kept alive and never removed; DevExpress's Messenger by default holds the
            // registration weakly in both cases.
            if (action.Target != null && ReferenceEquals(action.Target, recipient))
            {
                registration.Target = new WeakReference(recipient);
                registration.Method = action.Method;
            }
            else
            {
                registration.Action = action;
            }
            lock (registrations)
            {
                registrations.Add(registration);
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            var actions = new List<Action<TMessage>>();
            lock (registrations)
            {
                registrations.RemoveAll(x => x.Target != null && !x.Target.IsAlive);
                foreach (var registration in registrations)
                {
                    if (registration.MessageType != typeof(TMessage))
                    {
                        continue;
                    }
                    object target = registration.Target?.Target;
                    if (registration.Action != null)
                    {
                        actions.Add((Action<TMessage>)registration.Action);
                    }
                    else if (target != null)
                    {
                        actions.Add((Action<TMessage>)Delegate.CreateDelegate(typeof(Action<TMessage>), target, registration.Method));
                    }
                }
            }
            foreach (var action in actions)
            {
                action(message);
            }
        }

        private class Registration
        {
            public Type MessageType;
            public Delegate Action;
            public WeakReference Target;
            public System.Reflection.MethodInfo Method;
        }
    }
}
