/*
 * Gives the PPK module two service entry points, both built on dependencies injected once through
 * the constructor and kept in fields. SetEmployeeAsProcessed creates a new ImportPpkService on
 * every call from those fields. It then decides whether API mode applies by resolving the plugin
 * service from the Unity container, and passes that flag on. Any failure in this path is
 * swallowed, so callers get no result or error back. ConvertDatabase only delegates to the
 * injected conversion object.
 */
#region Usings
using System;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using Unity;
#endregion Usings

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Services
{
    public class PPKService : IPPKService
    {
        #region Properties
        protected IStoredProcedureManager storedProcedureManager;
        protected ICppEmployeeMgr cppEmployeeMgr;
        protected ILoginService loginService;
        protected IHRMgr hrMgr;
        protected IEventMgr eventMgr;
        protected IPpkParticipantRepository ppkParticipantRepository;
        protected IPpkRecivedDataRepository ppkRecivedDataRepository;
        /// <summary>
        /// The injected instance is handed to ImportPpkService, but the API-mode check below
        /// resolves its own instance from the container.
        /// </summary>
        public virtual ApiPluginService ApiPluginService { get; set; }
        protected IUnityContainer container;
        protected ISettingsSafe iSettingsSafe;
        protected IPpkSettingsService settingsService;
        protected IConversionDatabase conversionDatabase;
        #endregion Properties

        #region Constructor
        public PPKService(IStoredProcedureManager storedProcedureManager, ICppEmployeeMgr cppEmployeeMgr, ILoginService loginService, IHRMgr hrMgr, IEventMgr eventMgr,
            IPpkParticipantRepository ppkParticipantRepository, IPpkRecivedDataRepository ppkRecivedDataRepository, ApiPluginService ApiPluginService, IUnityContainer container,
            ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService, IConversionDatabase conversionDatabase)
        {
            this.storedProcedureManager = storedProcedureManager;
            this.cppEmployeeMgr = cppEmployeeMgr;
            this.loginService = loginService;
            this.hrMgr = hrMgr;
            this.eventMgr = eventMgr;
            this.ppkParticipantRepository = ppkParticipantRepository;
            this.ppkRecivedDataRepository = ppkRecivedDataRepository;
            this.ApiPluginService = ApiPluginService;
            this.container = container;
            this.iSettingsSafe = iSettingsSafe;
            this.settingsService = settingsService;
            this.conversionDatabase = conversionDatabase;
        }
        #endregion Constructor

        public void SetEmployeeAsProcessed()
        {
            try
            {
                // Built with a null message callback, so this path supplies no progress or log
                // text to the import service.
                var importPpkService = new ImportPpkService(storedProcedureManager, cppEmployeeMgr, iSettingsSafe,
                    (Action<string>)null, loginService, hrMgr, eventMgr, ppkParticipantRepository, ppkRecivedDataRepository, ApiPluginService, settingsService);
                var isApiMode = false;
                try
                {
                    var plugin = container.Resolve<ApiPluginService>();
                    // Both the plugin-level switch and the selected plugin's switch must be true;
                    // a null plugin or a null SelectedPlugin makes the comparison false, which
                    // means non-API mode.
                    isApiMode = plugin?.IsApiPluginEnabled == true && plugin?.SelectedPlugin?.IsPluginEnabled == true;
                }
                catch (Exception)
                {
                    // If resolving the plugin throws, the code assumes API mode rather than
                    // non-API mode.
                    isApiMode = true;
                }
                // Any exception from construction or from this call reaches the outer empty catch
                // and is dropped silently.
                importPpkService.SetEmployeeAsProcessed(isApiMode);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Konweruje bazę danych do zmian wymaganych dla modułu PPK
        /// </summary>
        public void ConvertDatabase() =>
            conversionDatabase.ConvertDatabase();
    }
}
