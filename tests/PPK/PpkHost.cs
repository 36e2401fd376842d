/*
 * Gives the PPK tests one Unity container filled by HostServices.Register, plus the concrete
 * Stubs.Host services behind its interfaces, so a test can set up results and then read what the
 * PPK classes did. ApiPluginService and PpkSettingsService are built once per host and shared by
 * every service the host creates.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;

namespace PrilaDex.Tests.PPK
{
    /// <summary>
    /// The shell's services as the PPK classes get them, with their stand-ins at hand.
    /// </summary>
    public class PpkHost
    {
        /// <summary>
        /// Container is set by its property initializer before this body runs, so Register fills it
        /// before the services below resolve anything from it.
        /// </summary>
        public PpkHost()
        {
            HostServices.Register(Container);
            ApiPlugins = new ApiPluginService(Container);
            SettingsService = new PpkSettingsService(Container.Resolve<IPpkSettingRepository>());
        }

        public IUnityContainer Container { get; } = new UnityContainer();

        public ApiPluginService ApiPlugins { get; }

        public PpkSettingsService SettingsService { get; }

        public T Get<T>() => Container.Resolve<T>();

        /// <summary>
        /// The casts give tests the concrete type; they throw InvalidCastException if another
        /// implementation is registered under the interface.
        /// </summary>
        public StoredProcedureManager Sql => (StoredProcedureManager)Get<IStoredProcedureManager>();

        public SettingsSafe Settings => (SettingsSafe)Get<ISettingsSafe>();

        public HRMgr Hr => (HRMgr)Get<IHRMgr>();

        /// <summary>
        /// Each call creates a new instance, but it uses the host's shared SQL manager, settings
        /// and plugin service.
        /// </summary>
        public ActualDataFromSQL ActualData()
        {
            return new ActualDataFromSQL(Sql, Get<ILoginService>(), ApiPlugins, Settings, SettingsService);
        }

        /// <summary>
        /// showMessage is handed to the import, so a test can collect or ignore the texts it
        /// reports; each call creates a new service.
        /// </summary>
        public ImportPpkService Import(System.Action<string> showMessage)
        {
            return new ImportPpkService(Sql, Get<ICppEmployeeMgr>(), Settings, showMessage, Get<ILoginService>(), Hr, Get<IEventMgr>(),
                Get<IPpkParticipantRepository>(), Get<IPpkRecivedDataRepository>(), ApiPlugins, SettingsService);
        }
    }
}
