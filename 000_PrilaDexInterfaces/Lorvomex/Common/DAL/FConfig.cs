/*
 * Keeps configuration entries in one process-wide dictionary keyed by scope and name, and each
 * method works on it under a lock on that dictionary. DefineEntity seeds a default only when the
 * entry is absent, SetEntityValue overwrites or removes it, and EntityExists and GetEntityValue
 * read it. Each method returns a new CResult, and only GetEntityValue adds errors: one for a
 * missing entry, another for a value of another type.
 */
using System;
using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The configuration store: named entries per scope, loaded and saved with the database
    /// configuration (DALFInitialization).
    /// </summary>
    public static class FConfig
    {
        private static readonly Dictionary<string, object> entries = new Dictionary<string, object>();

        /// <summary>
        /// Joins scope and name, so Global and "Theme" give "Global/Theme" and one name holds
        /// separate values per scope.
        /// </summary>
        private static string Key(string name, ConfigEntryScope scope)
        {
            return scope + "/" + name;
        }

        public static IResult DefineEntity(string name, object defaultValue, ConfigEntryScope scope)
        {
            lock (entries)
            {
                // An existing entry keeps its value, so repeating a definition never resets a
                // value already set.
                if (!entries.ContainsKey(Key(name, scope)))
                {
                    entries[Key(name, scope)] = defaultValue;
                }
            }
            return new CResult("DefineEntity");
        }

        public static IResult EntityExists(string name, ConfigEntryScope scope, out bool exists)
        {
            lock (entries)
            {
                exists = entries.ContainsKey(Key(name, scope));
            }
            return new CResult("EntityExists");
        }

        /// <summary>
        /// Reads an entry; fails when it is missing or holds another type.
        /// </summary>
        public static IResult GetEntityValue<T>(string name, ConfigEntryScope scope, out T value)
        {
            var result = new CResult("GetEntityValue");
            value = default(T);
            lock (entries)
            {
                if (!entries.TryGetValue(Key(name, scope), out var stored))
                {
                    return result.Add(new KeyNotFoundException(name));
                }
                // Rejects, for example, a stored int read as string, returning an error instead of
                // letting the cast throw.
                if (stored != null && !(stored is T))
                {
                    return result.Add(new InvalidCastException(name));
                }
                value = (T)stored;
            }
            return result;
        }

        /// <summary>
        /// Writes an entry; a null value removes it.
        /// </summary>
        public static IResult SetEntityValue(string name, object value, ConfigEntryScope scope)
        {
            lock (entries)
            {
                // Removing on null means a later GetEntityValue fails with KeyNotFoundException
                // until the entry is defined or set again.
                if (value == null)
                {
                    entries.Remove(Key(name, scope));
                }
                else
                {
                    entries[Key(name, scope)] = value;
                }
            }
            return new CResult("SetEntityValue");
        }
    }
}
