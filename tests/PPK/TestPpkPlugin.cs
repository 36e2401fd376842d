using PrilaDex.Payroll.Common.ApplicationLayer.PPK;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Managment.Windows.Attributes;

namespace PrilaDex.Tests.PPK
{
    /// <summary>
    /// An institution's API plugin as the loader finds it in a plugin assembly: it has no API
    /// service, so it is never authorized.
    /// </summary>
    [PPKPlugin(Id, "Instytucja testowa")]
    internal class TestPpkPlugin : PPKApiPlugin
    {
        public const string Id = "0E4A5C1B-7D3F-4B2A-9C61-2F8D3E5A7B90";

        public TestPpkPlugin(IUnityContainer container, ISettingsSafe settingsSafe, IHRsysSettings notRegistered)
        {
            this.container = container;
            SettingsSafe = settingsSafe;
            NotRegistered = notRegistered;
        }

        public IUnityContainer Container => container;

        public ISettingsSafe SettingsSafe { get; }

        public IHRsysSettings NotRegistered { get; }
    }
}
