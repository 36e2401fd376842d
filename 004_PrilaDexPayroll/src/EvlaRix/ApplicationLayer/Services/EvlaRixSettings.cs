/*
 * Reads the remote HR API connection settings from ISettingsSafe on every property access, so no
 * value is cached in this object and each read goes back to the settings store.
 */
using Microsoft.Practices.Prism.Events;
using PrilaDex.Payroll.Interfaces;
using Lorvomex.Common.Defs;
using PrilaDex.Common.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class EvlaRixSettings : IHRsysSettings
    {
        ISettingsSafe Settings;
        ILoginService LoginService;

        public EvlaRixSettings(ISettingsSafe settings, ILoginService loginService)
        {
            Settings = settings;
            LoginService = loginService;
        }

        public bool IsConnectionConfigured
        {
            // Counts as configured only when the EvlaRixUseMaintanceMode value is non-zero; 0 is
            // passed as the default.
            get => (Settings.GetValue(0, Payroll.Interfaces.SettingsType.EvlaRixUseMaintanceMode, 0) != 0);
        }

        /// <summary>
        /// Example: a stored EvlaRixServer value of "1" picks index 1, EvlaRixServerTest, and
        /// returns that setting's string; a non-numeric value makes int.Parse throw
        /// FormatException, and a number outside 0–2 throws IndexOutOfRangeException.
        /// </summary>
        public string EndPoint
        {
            // EvlaRixServer holds the chosen ServerType's number; the address is that type's setting.
            get => (Settings.GetStringData(0, new[] { Payroll.Interfaces.SettingsType.EvlaRixServerPaid, Payroll.Interfaces.SettingsType.EvlaRixServerTest, Payroll.Interfaces.SettingsType.EvlaRixServerStaging }[int.Parse(Settings.GetStringData(0, Payroll.Interfaces.SettingsType.EvlaRixServer, true))], true));
        }

        public string ProjectCode
        {
            get => (Settings.GetStringData(0, Payroll.Interfaces.SettingsType.EvlaRixApiProjectCode, true));
        }

        public string RequestKey
        {
            get => (Settings.GetStringData(0, Payroll.Interfaces.SettingsType.EvlaRixApiRequestKey, true));
        }

        public string ResponseKey
        {
            get => (Settings.GetStringData(0, Payroll.Interfaces.SettingsType.EvlaRixApiResponseKey, true));
        }

        public string Alias
        {
            get => (Settings.GetStringData(0, Payroll.Interfaces.SettingsType.EvlarixCompanyAlias, true));
        }
    }
}
