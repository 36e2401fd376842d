// Stands in for the shell's start-up: it registers the shell's services (the stand-ins of this
// folder) in the container, one instance each, before the modules are initialized.
using Microsoft.Practices.Prism.Events;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Interfaces.Cryptography;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Users.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;

namespace Stubs.Host
{
    public static class HostServices
    {
        public static void Register(IUnityContainer container)
        {
            container.RegisterInstance<IShellNavigator>(new ShellNavigator());
            container.RegisterInstance<IApplicationInfo>(new ApplicationInfo());
            container.RegisterInstance<IHelpOnline>(new HelpOnline());
            container.RegisterInstance<IAdministrationStateManager>(new AdministrationStateManager());
            container.RegisterInstance<ILoginService>(new LoginService());
            container.RegisterInstance<ILicencingManager>(new LicencingManager());
            container.RegisterInstance<ICompanyDataService>(new CompanyDataService());
            container.RegisterInstance<ISettingsSafe>(new SettingsSafe());
            container.RegisterInstance<ISettingsService>(new SettingsService());
            container.RegisterInstance<IStoredProcedureManager>(new StoredProcedureManager());
            container.RegisterInstance<IStatusItemsRegistry>(new StatusItemsRegistry());
            container.RegisterInstance<IShowMessage>(new MessageService());
            container.RegisterInstance<IDateProvider>(new DateProvider());
            container.RegisterInstance<ICurrencyRepository>(new CurrencyRepository());
            var currencyRates = new CurrencyRateRepository();
            container.RegisterInstance<ICurrencyRateRepository>(currencyRates);
            container.RegisterInstance<IDynamicCurrencyRateRepository>(currencyRates);
            container.RegisterInstance<ISageConnectStateProvider>(new ConnectStateProvider());
            container.RegisterInstance<ICompanyStateProvider>(new CompanyStateProvider());
            container.RegisterInstance<IFkNavigator>(new FkNavigator());
            container.RegisterInstance<ICMNLibsRunParams>(new CMNLibsRunParams());
            container.RegisterInstance<IMainFrame>(new MainFrame());
            container.RegisterInstance<IEmployeeMgr>(new EmployeeMgr());
            container.RegisterInstance<ICppEmployeeMgr>(new CppEmployeeMgr());
            container.RegisterInstance<IPeriodMgr>(new PeriodMgr());
            container.RegisterInstance<IReportMgr>(new ReportMgr());
            container.RegisterInstance<IFunctionActivator>(new FunctionActivator());
            container.RegisterInstance<IPpkParticipantRepository>(new PpkParticipantRepository());
            container.RegisterInstance<IPpkContributionRepository>(new PpkContributionRepository());
            container.RegisterInstance<IPpkFileRepository>(new PpkFileRepository());
            container.RegisterInstance<IPpkSettingRepository>(new PpkSettingRepository());
            container.RegisterInstance<IPpkRecivedDataRepository>(new PpkRecivedDataRepository());
            container.RegisterInstance<IPPKParticipantDateRepository>(new PPKParticipantDateRepository());
            container.RegisterInstance<IConversionDatabase>(new ConversionDatabase());
            container.RegisterInstance<IHRMgr>(new HRMgr());
            container.RegisterInstance<IEventMgr>(new EventMgr());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<ISessionData>(new SessionData());
            container.RegisterInstance<IExceptionHandler>(new ExceptionHandler());
            container.RegisterInstance<IUsersRepository>(new UsersRepository());
            container.RegisterInstance<IDBAdmin>(new DBAdmin());
            container.RegisterInstance<IImportFromPayerZusManager>(new ImportFromPayerZusManager());
            container.RegisterInstance<ISymmetricCryptographyService>(new SymmetricCryptographyService());
            container.RegisterInstance<IAddCompanyConfiguration>(new AddCompanyConfiguration());
        }

        /// <summary>
        /// Kept apart: its answers are WPF message-box results, so it needs the WPF assemblies.
        /// </summary>
        public static void RegisterMessageBoxes(IUnityContainer container)
        {
            container.RegisterInstance<ISageMessageBoxService>(new MessageBoxService());
        }
    }
}
