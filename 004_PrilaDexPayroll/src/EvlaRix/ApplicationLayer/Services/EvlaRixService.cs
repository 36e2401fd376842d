/*
 * Coordinates payroll work with the remote HR API. It resolves repositories and the synchronizer
 * from the Unity container, builds a WebApiConnectionService from the stored IHRsysSettings, and
 * uses it for instance creation, status checks, licence upload and two-way data synchronization.
 * Initialize must be called before the other members, because InitilizeConnection and the
 * synchronization methods use the fields it fills. The connection-service field is shared state:
 * some methods rebuild it on every call, others only while it is still null. The synchronous
 * methods wrap their async twins by blocking on Result.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class EvlaRixService : IHRsysService, IDisposable
    {
        /// <summary>
        /// The container is handed in by the caller, and every dependency except eventAggregator is
        /// resolved from it, either in Initialize or per call.
        /// </summary>
        protected IUnityContainer container;
        protected IEventAggregator eventAggregator;
        protected ISynchronizationItemsRepository synchronizationItemsRepository;
        protected IEventDefinitionRepository eventDefinitionRepository;
        protected IRequestDataRepository requestDataRepository;
        protected IEmployeesInfoRepository EmployeesInfoRepository;
        /// <summary>
        /// Set in Initialize and given the connection service in InitilizeConnection;
        /// StartSynchronizeInitializeData and RunSynchronizeAsync skip their work while it is null.
        /// </summary>
        protected ISynchronizeData iSynchronizeData;
        /// <summary>
        /// Built from the settings by InitilizeConnection; it stays null until IHRsysSettings is
        /// registered and resolves to a non-null object.
        /// </summary>
        protected IWebApiConnectionService iWebApiConnectionService;
        protected ISettingsSafe iSettingsSafe;

        protected ICompanyDataService companyDataService;

        public EvlaRixService(IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
        }

        #region InitilizeConnection
        /// <summary>
        /// Rebuilds the connection service from the current settings and hands it to the
        /// synchronizer; when no IHRsysSettings is registered or it resolves to null, the field
        /// keeps whatever it held before. Initialize must have run, since companyDataService and
        /// iSynchronizeData are dereferenced here.
        /// </summary>
        public void InitilizeConnection()
        {
            if (container.IsRegistered<IHRsysSettings>())
            {
                var setting = container.Resolve<IHRsysSettings>();
                if (setting != null)
                {
                    // Both keys are turned into SecureString before being passed on, and EndPoint
                    // selects the server address from the stored server choice.
                    var data = new EvlaRixApiConnectionData(setting.EndPoint, setting.ProjectCode, setting.RequestKey.ConvertToSecureString(), setting.ResponseKey.ConvertToSecureString(), setting.Alias);

                    iWebApiConnectionService = new WebApiConnectionService(data, requestDataRepository, companyDataService.GetCompanyData());

                    // The synchronizer receives the same instance that is stored in the field, so
                    // both work through one connection.
                    iSynchronizeData.Initialize(iWebApiConnectionService);
                }
            }
        }
        #endregion InitilizeConnection

        #region Initialize
        /// <summary>
        /// Each line only stores a resolved instance, so the order of these calls is not
        /// significant.
        /// </summary>
        public void Initialize()
        {
            synchronizationItemsRepository = container.Resolve<ISynchronizationItemsRepository>();
            eventDefinitionRepository = container.Resolve<IEventDefinitionRepository>();

            EmployeesInfoRepository = container.Resolve<IEmployeesInfoRepository>();

            iSynchronizeData = container.Resolve<ISynchronizeData>();

            requestDataRepository = container.Resolve<IRequestDataRepository>();

            iSettingsSafe = container.Resolve<ISettingsSafe>();

            companyDataService = container.Resolve<ICompanyDataService>();
        }


        #endregion Initialize

        #region CreateNewInstance
        /// <summary>
        /// Metoda odpowiedzialna za asynchroniczne stworzenie nowe instancji na serwerze EvlaRix
        /// </summary>
        /// <param name="email">adres e-mail użyty do logowania</param>
        /// <param name="companyNip">Numer nip firmy</param>
        /// <returns>Zwraca klasę z informacjami wynikajacymi z odpowiedzi serwera</returns>
        public async Task<IAPIResponseObject> CreateNewInstanceAsync(string email, string companyNip)
        {
            // Works like InitilizeConnection but builds a local connection service, so the field
            // used by the other methods is left unchanged.
            if (container.IsRegistered<IHRsysSettings>())
            {
                var setting = container.Resolve<IHRsysSettings>();
                if (setting != null)
                {
                    var data = new EvlaRixApiConnectionData(setting.EndPoint, setting.ProjectCode, setting.RequestKey.ConvertToSecureString(), setting.ResponseKey.ConvertToSecureString(), setting.Alias);

                    var webApiConnectionService = new WebApiConnectionService(data, requestDataRepository, companyDataService.GetCompanyData());

                    var response = await webApiConnectionService.InitializeAPIInstanceAsync(email, companyNip);
                    return response;
                }
            }
            // With no stored server configuration, the method answers with status 404 and a Polish
            // message instead of calling the server.
            return new APIResponseObject
            {
                StatusCode = 404,
                Message = "Brak zapisanej konfiguracji serwera.",
            };
        }
        #endregion CreateNewInstance

        #region IsConnectionServerAvailable
        public bool IsConnectionServerAvailable()
        {
            // Blocks the caller until the async check finishes.
            return IsConnectionServerAvailableAsync().Result;
        }
        #endregion IsConnectionServerAvailable

        #region IsConnectionServerAvailableAsync
        public async Task<bool> IsConnectionServerAvailableAsync()
        {
            // Reconnects on every call, so a changed setting takes effect at the next check.
            InitilizeConnection();

            if (iWebApiConnectionService == null)
            {
                return false;
            }

            // Authorization is probed with fixed placeholder arguments; only a response with
            // status 200 counts as available, and a null response yields false.
            var response = await iWebApiConnectionService.TestAuthorization("testInstancji", "emailTest", "companyTest", "1231231212");

            return response?.StatusCode == 200 ? true : false;
        }
        #endregion IsConnectionServerAvailableAsync

        #region GetStatusCreateInstanceAsync
        public async Task<ResponseCodeEnum> GetStatusCreateInstanceAsync()
        {
            var responseCode = ResponseCodeEnum.Unknown;

            // Unlike the availability check, this builds the connection only when none exists yet;
            // if it is still null afterwards, Unknown is returned.
            if (iWebApiConnectionService == null)
            {
                InitilizeConnection();
            }

            if (iWebApiConnectionService == null)
            {
                return responseCode;
            }

            var webApiResult = await iWebApiConnectionService.GetStatusCreateFirm();
            if (webApiResult != null)
            {
                // Only the first entry of Request.Data is read, and its RequestStatus must exactly
                // match a ResponseCodeEnum member name, because Enum.Parse is case-sensitive here
                // and throws ArgumentException for any other text.
                if (webApiResult.Data?.Request?.Data?.Length > 0)
                {
                    if (!string.IsNullOrEmpty(webApiResult?.Data?.Request?.Data[0].RequestStatus))
                    {
                        responseCode = (ResponseCodeEnum)Enum.Parse(typeof(ResponseCodeEnum), webApiResult?.Data?.Request?.Data[0].RequestStatus);
                    }
                }
            }

            return responseCode;
        }
        #endregion GetStatusCreateInstanceAsync

        #region SaveInstanceActiveStatus
        public void SaveInstanceActiveStatus()
        {
            // Stores the active marker under the EvlaRixActive setting.
            iSettingsSafe.SetStringData(0, PrilaDex.Payroll.Interfaces.SettingsType.EvlaRixActive, Payroll.Common.ApplicationLayer.Properties.EvlaRixResources.CompanyActive, true);
        }
        #endregion SaveInstanceActiveStatus

        #region GetStatusCreateInstance
        public ResponseCodeEnum GetStatusCreateInstance()
        {
            return GetStatusCreateInstanceAsync().Result;
        }
        #endregion GetStatusCreateInstance

        #region StartSynchronizeInitializeData
        /// <summary>
        /// Marks all employees and all employee events for synchronization and flags the instance
        /// for its first data load; nothing happens while iSynchronizeData is null.
        /// </summary>
        public void StartSynchronizeInitializeData()
        {
            if (iSynchronizeData != null)
            {
                iSynchronizeData.SetToSynchronizeAllEmployees();
                iSynchronizeData.SetToSynchronizeAllEmployeesEvents();
                // requestDataRepository is also set in Initialize, so this line relies on the same
                // precondition as iSynchronizeData.
                requestDataRepository.SetInstanceFirstDataInitialization();
            }
        }
        #endregion StartSynchronizeInitializeData

        #region RunSynchronize
        public ICollection<IImportFromEvlaRixItemDisplay> RunSynchronize()
        {
            return RunSynchronizeAsync().Result;
        }
        #endregion RunSynchronize

        #region RunSynchronizeAsync
        /// <summary>
        /// Imports first, then exports: the import result supplies the integer set and the imported
        /// items that are both passed to the export. Returns the imported items, or an empty list
        /// when the import gave none or the synchronizer is missing.
        /// </summary>
        public async Task<ICollection<IImportFromEvlaRixItemDisplay>> RunSynchronizeAsync()
        {
            var returnValue = new List<IImportFromEvlaRixItemDisplay>();
            var listBalanceToSendAfterImport = new HashSet<int>();
            InitilizeConnection();

            if (iSynchronizeData != null)
            {
                // Both contexts are reloaded before importing, so the import works from freshly
                // reloaded contexts.
                eventDefinitionRepository.RealodContext();
                EmployeesInfoRepository.RealodContext();


                var importData = await iSynchronizeData.ImportAllData();

                // A null Item2 leaves the empty set in place, so the export always receives a
                // non-null set; Item1 is passed as is, even when null.
                if (importData.Item2 != null)
                {
                    listBalanceToSendAfterImport = importData.Item2;
                }

                await iSynchronizeData.ExportAllDataFromBuffer(listBalanceToSendAfterImport, importData.Item1);

                if (importData.Item1 != null)
                {
                    returnValue = importData.Item1;
                }
            }
            return returnValue;
        }
        #endregion RunSynchronizeAsync

        #region SendHRCLicenceAsync
        /// <summary>
        /// Metoda odpowiedzialna za asynchroniczne wysłanie licencji na serwer EvlaRix
        /// </summary>
        /// <param name="licenceInfo">Informacje o licencji</param>
        /// <returns>Zwraca klasę z informacjami wynikajacymi z odpowiedzi serwera</returns>
        public async Task<ResponseCodeEnum> SendHRCLicenceAsync(PrilaDex.Payroll.Common.Interfaces.EvlaRix.IHRsysLicence licenceInfo)
        {
            // Uses the same status handling as GetStatusCreateInstanceAsync, and additionally
            // saves the licence end date when the server reports Prepared.
            var responseCode = ResponseCodeEnum.Unknown;

            if (iWebApiConnectionService == null)
            {
                InitilizeConnection();
            }

            var webApiResult = await iWebApiConnectionService.SendHRCLicenceAsync(licenceInfo);
            if (webApiResult != null)
            {
                if (webApiResult.Data?.Request?.Data?.Length > 0)
                {
                    if (!string.IsNullOrEmpty(webApiResult?.Data?.Request?.Data[0].RequestStatus))
                    {
                        responseCode = (ResponseCodeEnum)Enum.Parse(typeof(ResponseCodeEnum), webApiResult?.Data?.Request?.Data[0].RequestStatus);

                        if (responseCode == ResponseCodeEnum.Prepared)
                        {
                            // Takes the earliest ValidToDate among the functionalities; Min throws
                            // InvalidOperationException on an empty collection.
                            var maxValidToDate = licenceInfo.Functionalities.Min(x => x.ValidToDate);
                            // Moves the date to 23:59 of its own day and saves it as a short date
                            // string in the current culture, so the time part is lost: a value on
                            // day D at 14:00 becomes D 23:59 and is stored as D.
                            iSettingsSafe.SetStringData(0, PrilaDex.Payroll.Interfaces.SettingsType.EvlaRixValidToDate , maxValidToDate.Date.AddDays(1).AddMinutes(-1).ToShortDateString(), true);
                        }
                    }
                }
            }

            return responseCode;
        }
        #endregion SendHRCLicenceAsync

        #region Dispose
        /// <summary>
        /// Makes Dispose idempotent: after the first call, later calls do nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The null-conditional calls allow disposal before Initialize has resolved the
                // repositories.
                if (disposing)
                {
                    synchronizationItemsRepository?.Dispose();
                    eventDefinitionRepository?.Dispose();
                    EmployeesInfoRepository?.Dispose();
                    iSynchronizeData?.Dispose();
                }

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion Dispose
    }
}
