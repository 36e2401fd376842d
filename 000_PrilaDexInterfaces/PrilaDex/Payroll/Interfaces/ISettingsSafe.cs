using System;

namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The shell's settings store: values by user (0 for the company-wide value) and key.
    /// </summary>
    public interface ISettingsSafe
    {
        int GetValue(long userId, SettingsType type, int defaultValue);

        long GetValueL(long userId, SettingsType type, long defaultValue);

        void SetValue(long userId, SettingsType type, int value);

        void PutValue<T>(long userId, SettingsType type, T value);

        /// <summary>
        /// The text stored under the key, or null; secure marks values kept protected.
        /// </summary>
        string GetStringData(long userId, SettingsType type, bool secure = false);

        void SetStringData(long userId, SettingsType type, string value, bool secure = false);

        DateTime Get_Data(long userId, SettingsType type, DateTime defaultValue);

        void Put_Data(long userId, SettingsType type, DateTime value);
    }
}
