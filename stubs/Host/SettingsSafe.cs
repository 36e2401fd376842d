// Stands in for the shell's settings store (ISettingsSafe, and ISettings of the native program):
// values kept in memory by user and key; a key never set answers with the caller's default (null
// for text).
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class SettingsSafe : ISettingsSafe, ISettings
    {
        public Dictionary<Tuple<long, SettingsType>, object> Values { get; } = new Dictionary<Tuple<long, SettingsType>, object>();

        public int GetValue(long userId, SettingsType type, int defaultValue)
        {
            return Values.TryGetValue(Tuple.Create(userId, type), out var value) ? Convert.ToInt32(value) : defaultValue;
        }

        /// <summary>
        /// The native program's reading of the same values (ISettings).
        /// </summary>
        public int Get_X(long userId, SettingsType type, int defaultValue)
        {
            return GetValue(userId, type, defaultValue);
        }

        public long GetValueL(long userId, SettingsType type, long defaultValue)
        {
            return Values.TryGetValue(Tuple.Create(userId, type), out var value) ? Convert.ToInt64(value) : defaultValue;
        }

        public void SetValue(long userId, SettingsType type, int value)
        {
            Values[Tuple.Create(userId, type)] = value;
        }

        public void PutValue<T>(long userId, SettingsType type, T value)
        {
            Values[Tuple.Create(userId, type)] = value;
        }

        public string GetStringData(long userId, SettingsType type, bool secure = false)
        {
            return Values.TryGetValue(Tuple.Create(userId, type), out var value) ? value as string : null;
        }

        public void SetStringData(long userId, SettingsType type, string value, bool secure = false)
        {
            Values[Tuple.Create(userId, type)] = value;
        }

        public DateTime Get_Data(long userId, SettingsType type, DateTime defaultValue)
        {
            return Values.TryGetValue(Tuple.Create(userId, type), out var value) ? (DateTime)value : defaultValue;
        }

        public void Put_Data(long userId, SettingsType type, DateTime value)
        {
            Values[Tuple.Create(userId, type)] = value;
        }
    }
}
