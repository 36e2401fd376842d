using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The context shared by the sessions: values posted under a key (in a named context) reach
    /// every handler subscribed to that key.
    /// </summary>
    public static class FContext
    {
        private static readonly List<Tuple<ContextChangedEvHandler, string, string>> subscriptions = new List<Tuple<ContextChangedEvHandler, string, string>>();

        public static IResult SubscribeForValueChanges(ContextChangedEvHandler handler, string key, string contextName)
        {
            lock (subscriptions)
            {
                subscriptions.Add(Tuple.Create(handler, key, contextName));
            }
            return new CResult("SubscribeForValueChanges");
        }

        /// <summary>
        /// Removes one subscription of an equal handler to the key; fails when there is none.
        /// </summary>
        public static IResult UnSubscribeFromValueChanges(ContextChangedEvHandler handler, string contextName, string key)
        {
            var result = new CResult("UnSubscribeFromValueChanges");
            lock (subscriptions)
            {
                if (!subscriptions.Remove(Tuple.Create(handler, key, contextName)))
                {
                    result.Add(new KeyNotFoundException(key));
                }
            }
            return result;
        }

        /// <summary>
        /// Posts the value, wrapped with the current session unless it already comes wrapped
        /// (passed on from another session), to the handlers of the key.
        /// </summary>
        public static IResult SetValue(string key, object value, string contextName)
        {
            var posted = value as NotificationValue ?? new NotificationValue(value, FCommonServer.CurrentSession?.SessionId ?? 0);
            List<ContextChangedEvHandler> handlers;
            lock (subscriptions)
            {
                handlers = subscriptions.Where(x => x.Item2 == key && x.Item3 == contextName).Select(x => x.Item1).ToList();
            }
            foreach (var handler in handlers)
            {
                handler(null, new ContextEventArgs(key, posted));
            }
            return new CResult("SetValue");
        }
    }
}
