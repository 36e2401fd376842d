// Stands in for the shell's start-up: it registers the shell's services (the stand-ins of this
// folder) in the container, one instance each (a calendar object each resolve, over one store of
// events), before the modules are initialized.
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
using PrilaDex.LockService.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.ApplicationLayer.BusinessLogicMethods;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Common;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.PIT.Interfaces.CPP;
using PrilaDex.Users.Interfaces.Repositories;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using System.Windows.Interop;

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
            var settings = new SettingsSafe();
            container.RegisterInstance<ISettingsSafe>(settings);
            container.RegisterInstance<ISettings>(settings);
            container.RegisterInstance<ISettingsService>(new SettingsService());
            var procedures = new StoredProcedureManager();
            container.RegisterInstance<IStoredProcedureManager>(procedures);
            container.RegisterInstance<IStoredProcedureParallelManager>(new StoredProcedureParallelManager(procedures));
            container.RegisterInstance<IStatusItemsRegistry>(new StatusItemsRegistry());
            container.RegisterInstance<IShowMessage>(new MessageService());
            container.RegisterInstance<IDateProvider>(new DateProvider());
            container.RegisterInstance<ICurrencyRepository>(new CurrencyRepository());
            var currencyRates = new CurrencyRateRepository();
            container.RegisterInstance<ICurrencyRateRepository>(currencyRates);
            container.RegisterInstance<IDynamicCurrencyRateRepository>(currencyRates);
            container.RegisterInstance<ISageConnectStateProvider>(new ConnectStateProvider());
            container.RegisterInstance<ICompanyStateProvider>(new CompanyStateProvider());
            container.RegisterInstance<INativeCommandSender>(new NativeCommandSender());
            container.RegisterInstance<IMainWindowProvider>(new MainWindowProvider());
            container.RegisterInstance<IFkNavigator>(new FkNavigator());
            container.RegisterInstance<ICMNLibsRunParams>(new CMNLibsRunParams());
            container.RegisterInstance<IMainFrame>(new MainFrame());
            container.RegisterInstance<IEmployeeMgr>(new EmployeeMgr());
            container.RegisterInstance<ICppEmployeeMgr>(new CppEmployeeMgr());
            container.RegisterInstance<IPeriodMgr>(new PeriodMgr());
            container.RegisterInstance<IReportMgr>(new ReportMgr());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            currencyRates.EventAggregator = container.Resolve<IEventAggregator>();
            container.RegisterInstance<ILockService>(new LockService());
            container.RegisterInstance<IImportAbsence>(new ImportAbsence());
            container.RegisterInstance<IImportHRValue>(new ImportHRValue());
            container.RegisterInstance<IKDApplicationInfo>(new KDApplicationInfo());
            container.RegisterInstance<IRequestDataRepository>(new RequestDataRepository());
            container.RegisterInstance<IEventDefinitionRepository>(new EventDefinitionRepository());
            container.RegisterInstance<IEmployeesInfoRepository>(new EmployeesInfoRepository());
            container.RegisterInstance<ISynchronizationItemsRepository>(new SynchronizationItemsRepository());
            container.RegisterInstance<ISynchronizationItemSummaryRepository>(new SynchronizationItemSummaryRepository());
            container.RegisterInstance<IEzlaRepository>(new EzlaRepository());
            container.RegisterInstance<IZusReportsRepository>(new ZusReportsRepository());
            container.RegisterInstance<IFunctionActivator>(new FunctionActivator());
            container.RegisterInstance<IPpkParticipantRepository>(new PpkParticipantRepository());
            container.RegisterInstance<IPpkContributionRepository>(new PpkContributionRepository());
            container.RegisterInstance<IPpkFileRepository>(new PpkFileRepository());
            container.RegisterInstance<IPpkSettingRepository>(new PpkSettingRepository());
            container.RegisterInstance<IPpkRecivedDataRepository>(new PpkRecivedDataRepository());
            container.RegisterInstance<IPPKParticipantDateRepository>(new PPKParticipantDateRepository());
            container.RegisterInstance<IPpkContributionTransferRepository>(new PpkContributionTransferRepository());
            var correctionsSent = new PpkContributionCorrectionSentRepository();
            var correctionAccounts = new PpkContributionCorrectionAccountRepository();
            container.RegisterInstance<IPpkContributionCorrectionSentRepository>(correctionsSent);
            container.RegisterInstance<IPpkContributionCorrectionAccountRepository>(correctionAccounts);
            container.RegisterInstance<IPpkContributionCorrectionRepository>(new PpkContributionCorrectionRepository(correctionsSent, correctionAccounts));
            container.RegisterInstance<IConversionDatabase>(new ConversionDatabase());
            container.RegisterInstance<ISessionData>(new SessionData());
            container.RegisterInstance<IExceptionHandler>(new ExceptionHandler());
            container.RegisterInstance<IUsersRepository>(new UsersRepository());
            container.RegisterInstance<IDBAdmin>(new DBAdmin());
            container.RegisterInstance<IImportFromPayerZusManager>(new ImportFromPayerZusManager());
            container.RegisterInstance<ISymmetricCryptographyService>(new SymmetricCryptographyService());
            container.RegisterInstance<IAddCompanyConfiguration>(new AddCompanyConfiguration());
            // One store of events; each resolve gets its own calendar object over it.
            container.RegisterInstance(new EventStore());
            container.RegisterType<IEventMgr, EventMgr>();
            container.RegisterType<IEventMgrUnsafe, EventMgr>();
            var eventDefMgr = new EventDefMgr();
            container.RegisterInstance<IEventDefMgr>(eventDefMgr);
            container.RegisterInstance<IEventDefMgrUnsafe>(eventDefMgr);
            container.RegisterType<ITimePeriod, TimePeriod>();
            container.RegisterInstance<IWorkMgr>(new WorkMgr());
            var hrMgr = new HRMgr();
            container.RegisterInstance<IHRMgr>(hrMgr);
            container.RegisterInstance<IHRMgrUnsafe>(hrMgr);
            container.RegisterType<IInfoPlanPracy, InfoPlanPracy>();
            container.RegisterInstance<IAbsenceStatesRepo>(new AbsenceStatesRepo());
            container.RegisterInstance<ICppHrValue>(new CppHrValue());
            container.RegisterInstance<ITemplateMgr>(new TemplateMgr());
            var elementMgr = new ElementMgr();
            container.RegisterInstance<IElementMgr>(elementMgr);
            container.RegisterInstance<IElementMgrUnsafe>(elementMgr);
            container.RegisterInstance<IZipCodeMgr>(new ZipCodeMgr());
            container.RegisterInstance<ITaxOfficeMgr>(new TaxOfficeMgr());
            container.RegisterInstance<ICustomDisplayElementRepository>(new CustomDisplayElementRepository(container.Resolve<ILoginService>()));
            container.RegisterInstance<IEmployeeWizardStateRepository>(new EmployeeWizardStateRepository());
            container.RegisterInstance<ICppHrMgr>(new CppHrMgr());
            container.RegisterInstance<IReportViewer>(new ReportViewer());
            container.RegisterInstance<IReminderRepository>(new ReminderRepository());
            container.RegisterInstance<ITemplateMgrUnsafe>((TemplateMgr)container.Resolve<ITemplateMgr>());
            container.RegisterInstance<IPermissionMgr>(new PermissionMgr());
            container.RegisterInstance<ILogOperacjiMgr>(new LogOperacjiMgr());
            container.RegisterInstance<IImportExcelRepository>(new ImportExcelRepository());
            container.RegisterInstance<IRaportyRepository>(new RaportyRepository());
            container.RegisterInstance<IMapRapRepository>(new MapRapRepository());
            container.RegisterInstance<IShowEDeclarationCPP>(new ShowEDeclarationCPP());
            container.RegisterInstance<ICppElementMgr>(new CppElementMgr());
            container.RegisterInstance<ICppTempateMgr>(new CppTempateMgr());
            container.RegisterInstance<ICommonLayoutSettingsRepository>(new CommonLayoutSettingsRepository());
            container.RegisterInstance<ISummary>(new Summary());
            container.RegisterInstance<IPeriodItem>(new PeriodItem());
        }

        /// <summary>
        /// Kept apart: its answers are WPF message-box results, so it needs the WPF assemblies (as
        /// does the owner window).
        /// </summary>
        public static void RegisterMessageBoxes(IUnityContainer container)
        {
            container.RegisterInstance<ISageMessageBoxService>(new MessageBoxService());
            container.RegisterInstance<IWin32Window>(new OwnerWindow());
        }
    }
}
