using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// The program's in-memory cache: values by key, each until its expiry time.
    /// </summary>
    public static class CacheObject
    {
        private static readonly Dictionary<string, Tuple<object, DateTimeOffset>> entries = new Dictionary<string, Tuple<object, DateTimeOffset>>();

        public static void Add(object value, string key, DateTimeOffset absoluteExpiration)
        {
            lock (entries)
            {
                entries[key] = Tuple.Create(value, absoluteExpiration);
            }
        }

        /// <summary>
        /// The value kept under the key, or the type's default when there is none or it expired.
        /// </summary>
        public static T Get<T>(string key)
        {
            lock (entries)
            {
                if (entries.TryGetValue(key, out var entry))
                {
                    if (entry.Item2 > DateTimeOffset.Now)
                    {
                        return entry.Item1 is T value ? value : default(T);
                    }
                    entries.Remove(key);
                }
                return default(T);
            }
        }

        public static void Clear(string key)
        {
            lock (entries)
            {
                entries.Remove(key);
            }
        }
    }
}
