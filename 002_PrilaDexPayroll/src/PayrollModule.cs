/*
 * Maps the classes of the payroll areas (HR sync, eZLA, PPK, personal files, reminders,
 * notifications, Excel import, reports, GUS, PIT, payer) into the Unity container, then resolves a
 * fixed set of them so they exist before the shell goes on. Initialize runs both steps inside one
 * ModuleInitializeScope, registration first, because CreateLoaders resolves interfaces that
 * RegisterTypes maps. Most mappings use ContainerControlledLifetimeManager, so every resolve of
 * that interface returns the same object for the container's life. IEventsModel and IAbsenceModel
 * carry no lifetime manager and give a new object on each resolve. The two INotificationPlugin
 * mappings are told apart by name.
 */
using System;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Application;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Services;
using PrilaDex.Payroll.Common.ViewLayer.CustomDisplayElement.Services;
using PrilaDex.Payroll.Common.ViewLayer.Raporty.Services;
using PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.Common.ViewLayer.PPK.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.ViewLayer.Services;
using PrilaDex.Payroll.eZLA.ApplicationLayer;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Notifications.ApplicationLayer;
using PrilaDex.Payroll.eZLA.ViewLayer.Services;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.ViewLayer.Services;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.LocalDatabase.Repository;
using PrilaDex.Payroll.PersonalFiles.ViewLayer.Services;
using PrilaDex.Payroll.Reminders.ApplicationLayer;
using PrilaDex.Payroll.Reminders.ApplicationLayer.Services;
using PrilaDex.Payroll.GUS.ApplicationLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.ViewLayer.Services;
using PrilaDex.Payroll.Reminders.Interfaces;
using PrilaDex.Payroll.Reminders.ViewLayer.Services;
using PrilaDex.PIT.ApplicationLayer;
using PrilaDex.PIT.Interfaces;
using PrilaDex.PIT.ViewLayer.Services;

namespace PrilaDex.Payroll.Common.ViewLayer
{
    /// <summary>
    /// The payroll part's start: registers each payroll class under the interface the shell and
    /// the other classes resolve, then creates the loaders, which hook themselves to the shell's
    /// main-frame events.
    /// </summary>
    [Module(ModuleName = "PayrollModule", OnDemand = false)]
    public class PayrollModule : IModule
    {
        /// <summary>
        /// All registrations and resolves go to this container. The HrDataStorage factory built in
        /// RegisterTypes keeps using it after Initialize returns.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Only stores the container; no type is registered until Initialize runs.
        /// </summary>
        public PayrollModule(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Order matters: resolving a loader before its interface and dependencies are registered
        /// would make Unity throw a resolution failure, so RegisterTypes must come first.
        /// </summary>
        public void Initialize()
        {
            // The using block disposes the scope after both steps, also when one of them throws.
            using (var scope = new ModuleInitializeScope(this))
            {
                RegisterTypes();
                CreateLoaders();
            }
        }

        /// <summary>
        /// One line per payroll class, as each area comes into the build, e.g.
        /// container.RegisterType&lt;IEzlaLoader, EzlaLoader&gt;(new ContainerControlledLifetimeManager());
        /// UI services, services and loaders are single instances; notification plugins are named.
        /// </summary>
        private void RegisterTypes()
        {
            // The EvlaRix classes are mapped to the generic HRsys interfaces, so any code
            // resolving IHRsysService or IHRsysUIService gets the EvlaRix implementation.
            container.RegisterType<IHRsysSettings, EvlaRixSettings>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHRSysConnectionServiceToSql, EvlaRixConnectionServiceToSql>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISynchronizeData, SynchronizeData>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISynchronizationLockService, SynchronizationLockService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHRsysService, EvlaRixService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHRsysUIService, EvlaRixUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHRsysLoader, EvlaRixLoader>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaSettings, EzlaSettings>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaService, EzlaService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaSourceReaderFactory, EzlaSourceReaderFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaDataProcessingService, EzlaDataProcessingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IImportLockService, ImportLockService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaUIService, EzlaUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEzlaLoader, EzlaLoader>(new ContainerControlledLifetimeManager());
            // Registered by its concrete type with no interface. Without this line Unity would
            // still build the class, but as a new instance on every resolve; the lifetime manager
            // makes it one shared object.
            container.RegisterType<ApiPluginService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPpkSettingsService, PpkSettingsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPrepareDateToSend, PrepareDateToSend>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRefundToDisplay, RefundToDisplay>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPPKService, PPKService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPPKUIService, PPKUIService>(new ContainerControlledLifetimeManager());
            // IPpkLoader is one of the types CreateLoaders resolves, so its single instance is
            // built at startup, not when first needed.
            container.RegisterType<IPpkLoader, PpkLoader>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPersonalFilesRepository, PersonalFilesRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserSettingSynchronization, UserSettingSynchronization>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPersonalFilesSettings, PersonalFilesSettings>(new ContainerControlledLifetimeManager());
            // IConnectionManager is also resolved in CreateLoaders, so this personal-files class
            // is created at startup like the loaders.
            container.RegisterType<IConnectionManager, ConnectionManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentManager, DocumentManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentTypeManager, DocumentTypeManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentStatusManager, DocumentStatusManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILocalizationManager, LocalizationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentGroups, DocumentGroups>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserManager, UserManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserPermissionPersonalFiles, UserPermissionPersonalFiles>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserPerEmployeePermission, UserPerEmployeePermission>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEmployeeManager, EmployeeManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICompanyManager, CompanyManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportManager, ReportManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEmployeeMetaData, EmployeeMetaData>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPersonalFilesUIService, PersonalFilesUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentsUIService, DocumentsUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentsTypeUIService, DocumentsTypeUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserPersonalFilesUIService, UserPersonalFilesUIService>(new ContainerControlledLifetimeManager());
            // Both notification plugins use the same interface. Each carries its own name, so the
            // second does not replace the first. They can be resolved by name, or together through
            // ResolveAll, which returns named registrations.
            container.RegisterType<INotificationPlugin, PersonalFilesSettingsNotificationPlugin>("PersonalFilesSettings", new ContainerControlledLifetimeManager());
            container.RegisterType<IRemindersSettings, RemindersSettings>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReminderInitializeChecker, ReminderInitializeChecker>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRemindersService, RemindersService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRemindersLoader, RemindersLoader>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReminderUIService, ReminderUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<INotificationPlugin, RemindersNotificationPlugin>("Reminders", new ContainerControlledLifetimeManager());
            // NotificationsRemoteService is another of the types CreateLoaders creates at startup.
            container.RegisterType<INotificationsService, NotificationsRemoteService>(new ContainerControlledLifetimeManager());
            // No lifetime manager: each resolve of IEventsModel builds a new EventsModel,
            // including the one made for every new AbsenceModel.
            container.RegisterType<IEventsModel, EventsModel>();
            container.RegisterType<IImportExcelService, ImportExcelService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICustomDisplayElementService, CustomDisplayElementService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportsUIService, ReportsUIService>(new ContainerControlledLifetimeManager());
            // A factory, not a storage: each call builds a HrDataStorage for one employee id, e.g.
            // hrDataStorage(42) gives one for employee 42. IHRMgr and the message-box service are
            // resolved only when HrDataStorage invokes the lambdas, not at this point. Errors it
            // passes in are shown through ShowError.
            Func<int, IHrDataStorage> hrDataStorage = empId => new HrDataStorage(empId, () => container.Resolve<IHRMgr>(), x => container.Resolve<ISageMessageBoxService>().ShowError(x));
            // Fixes AbsenceModel's constructor to these seven arguments in this order. The factory
            // is handed in as a ready value, while the other six are resolved from the container
            // each time. With no lifetime manager, every resolve builds a new AbsenceModel. If
            // AbsenceModel's constructor changes, this list must change with it, or Unity finds no
            // matching constructor.
            container.RegisterType<IAbsenceModel, AbsenceModel>(new InjectionConstructor(
                new ResolvedParameter<IEventsModel>(),
                new ResolvedParameter<IAbsenceStatesRepo>(),
                new InjectionParameter<Func<int, IHrDataStorage>>(hrDataStorage),
                new ResolvedParameter<IEmployeeMgr>(),
                new ResolvedParameter<IPeriodMgr>(),
                new ResolvedParameter<IWorkMgr>(),
                new ResolvedParameter<IInfoPlanPracy>()));
            container.RegisterType<INewEmployeeWizardUIService, NewEmployeeWizardUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportsGUSUIService, ReportsGUSUIService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportCommon, ReportCommon>(new ContainerControlledLifetimeManager());
            // The GUS report classes are single shared instances like the services around them.
            container.RegisterType<IDG1Report, DG1Report>(new ContainerControlledLifetimeManager());
            container.RegisterType<IZ03Report, Z03Report>(new ContainerControlledLifetimeManager());
            container.RegisterType<IZ06Report, Z06Report>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportParametersService, ReportParametersService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportPIT, ReportPIT>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPITService, PITService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPayerUIService, PayerUIService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Each loader subscribes to ShowMainFrame in its constructor, so the shell creates one
        /// instance of each before it raises the event.
        /// </summary>
        private void CreateLoaders()
        {
            // Only these six types are created here. Their registrations keep each instance, so
            // the objects stay alive in the container together with any subscriptions their
            // constructors make. IConnectionManager and INotificationsService are not named as
            // loaders but are started the same way.
            foreach (var loaderType in new[] { typeof(IEzlaLoader), typeof(IRemindersLoader), typeof(IHRsysLoader), typeof(IPpkLoader), typeof(IConnectionManager), typeof(INotificationsService) })
            {
                // The returned object is dropped; the lifetime manager holds the reference.
                container.Resolve(loaderType);
            }
        }
    }
}
