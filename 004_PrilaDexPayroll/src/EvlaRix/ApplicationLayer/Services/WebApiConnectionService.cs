/*
 * Client for a remote HR web API, built on a base class that performs the HTTP posts. Most public
 * methods build a request body tagged with the connection alias, post it to a versioned endpoint
 * under the configured base URL, and return the reply. Before most posts, the payload is
 * serialized and stored through the request repository. The stored record's guid, prefixed with an
 * alias, becomes the request id sent with the call. Instance setup runs in order: the create call
 * stores a record flagged as instance initialization, and the repository later supplies that
 * record's guid for the status check and the finish call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Extensions;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.WebApiRequest;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class WebApiConnectionService : WebApiConnectionServiceBase, IWebApiConnectionService
    {
        /// <summary>
        /// Stores each outgoing payload and hands back the guid used to build request ids. It also
        /// remembers which stored record started instance initialization.
        /// </summary>
        protected IRequestDataRepository RequestDataRepository;
        
        /// <summary>
        /// Only its Name is used, as the company name when an API instance is initialized without
        /// an explicit company name.
        /// </summary>
        private CompanyData CompanyData { get; set; }

        public WebApiConnectionService(IHRsysApiConnectionData apiConnectionData, IRequestDataRepository requestDataRepository, CompanyData CompanyData) : base(apiConnectionData)
        {
            this.RequestDataRepository = requestDataRepository;
            this.CompanyData = CompanyData;
        }

        /// <summary>
        /// Serializes the payload, stores it, and turns the stored guid into a request id of the
        /// form alias-guid. The alias comes from the argument, then the connection's alias, then an
        /// empty string. For example, alias "acme" with stored id 1b2c... gives "acme-1b2c...". A
        /// Guid.Empty from the repository means nothing was stored, and the caller then gets an
        /// empty request id rather than an alias-only one.
        /// </summary>
        private string SaveToRepository(object valueToSave, bool initializeInstance = false, string alias = null)
        {
            Guid savedId = RequestDataRepository.SaveNewData(valueToSave?.SerializeEvlaRixObject(), initializeInstance);

            if (savedId == Guid.Empty)
            {
                return string.Empty;
            }

            return string.Format("{0}-{1}", alias ?? this.connectionData?.Alias ?? string.Empty, savedId);
        }

        private string CreateEndpointUrl(string endpointName)
        {
            return UrlCombine.Combine(connectionData.Url, endpointName);
        }

        /// <summary>
        /// Stamps every user in the batch with the same single timestamp, so all packages of one
        /// upload share it.
        /// </summary>
        private string SetTimeStamp(IEnumerable<IHRsysUser> users)
        {
            string timestamp = GetTimeParameter();
            foreach (IHRsysUser user in users)
            {
                user.Timestamp = timestamp;
            }

            return timestamp;
        }

        /// <summary>
        /// Posts the instance details to a test route without storing anything in the repository.
        /// The request id is the company name joined to a fresh guid.
        /// </summary>
        public async Task<IAPIResponseObject> TestAuthorization(string instanceName, string email, string companyName, string nip)
        {
            string url = this.CreateEndpointUrl("v1/testRoute");

            var instanceData = new NewInstanceData
            {
                Alias = instanceName,
                CompanyName = companyName,
                Email = email,
                NIP = nip
            };

            var response = await base.SendPostMessage(url, instanceData, $"{companyName}-{Guid.NewGuid()}");
            return response;
        }

        /// <summary>
        /// Rebuilds the request id of the stored instance-initialization record (alias, dash,
        /// lower-case guid) and asks the API for that request's status. The status call itself gets
        /// its own new alias-guid id. Returns null when the repository has no initialization guid,
        /// so callers must check for null.
        /// </summary>
        public async Task<IAPIResponseObject<IResponseData>> GetStatusCreateFirm()
        {
            RequestData requestData = new RequestData();
            Guid instanceInitializationGuid = RequestDataRepository.GetInstanceInitializationGuid();
            if (instanceInitializationGuid != Guid.Empty)
            {
                requestData.RequestId = this.connectionData.Alias + "-" + instanceInitializationGuid.ToString().ToLower();
                IAPIResponseObject<IResponseData> getRequestStatus = await this.GetRequestStatus(requestData, string.Format("{0}-{1}", this.connectionData.Alias, Guid.NewGuid()));
                return getRequestStatus;
            }

            return null;
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous initialization completes. It takes the
        /// instance name from the connection alias and the company name from CompanyData. Only a
        /// status code of exactly 200 counts as success; any failure thrown by the task surfaces
        /// wrapped in an AggregateException.
        /// </summary>
        public bool InitializeAPIInstance(string email, string companyNip)
        {
            
            var result= InitializeAPIInstanceAsync(this.connectionData.Alias, email, CompanyData.Name, companyNip).Result;
            return result.StatusCode == 200;
        }

        /// <summary>
        /// Packs the four values into a NewInstanceData and hands it to the overload that stores
        /// and posts it.
        /// </summary>
        public async Task<IAPIResponseObject> InitializeAPIInstanceAsync(string instanceName, string email, string companyName, string nip)
        {
            var instanceData = new NewInstanceData
            {
                Alias = instanceName,
                CompanyName = companyName,
                Email = email,
                NIP = nip
            };

            var response = await this.InitializeAPIInstanceAsync(instanceData);
            return response;
        }

        /// <summary>
        /// Closes instance setup by sending the alias and the initialization request id to the
        /// finish endpoint. The id is rebuilt the same way as in GetStatusCreateFirm. Returns null,
        /// without any call, when no initialization guid is stored.
        /// </summary>
        public async Task<IAPIResponseObject> FinishAPIInstanceInitializationAsync()
        {
            
            Guid instanceInitializationGuid = RequestDataRepository.GetInstanceInitializationGuid();
            if (instanceInitializationGuid != Guid.Empty)
            {
                var body = new
                {
                    Alias = this.connectionData.Alias,
                    RequestId = this.connectionData.Alias + "-" + instanceInitializationGuid.ToString().ToLower()
                };
                APIResponseObject<object> response = await this.SendPostMessage<object, object>(this.CreateEndpointUrl("v1/instance/finish"), body, string.Format("{0}-{1}", this.connectionData.Alias, Guid.NewGuid()));
                return response;
            }

            return null;
        }

        /// <summary>
        /// Posts to the same finish endpoint as FinishAPIInstanceInitializationAsync, but with a
        /// caller-supplied alias and request id. It reads nothing from the repository.
        /// </summary>
        public async Task<IAPIResponseObject> FinishAPIInstanceAsyncTest(string apiRequestId, string aliasName)
        {
            var body = new
            {
                Alias = aliasName,
                RequestId = apiRequestId
            };
            APIResponseObject<object> response = await this.SendPostMessage<object, object>(this.CreateEndpointUrl("v1/instance/finish"), body, string.Format("{0}-{1}", aliasName, Guid.NewGuid()));
            return response;
        }

        /// <summary>
        /// Fills the instance name from the connection alias and the company name from CompanyData,
        /// then delegates.
        /// </summary>
        public async Task<IAPIResponseObject> InitializeAPIInstanceAsync(string email, string nip)
        {
            var response = await this.InitializeAPIInstanceAsync(this.connectionData.Alias, email, CompanyData.Name, nip);
            return response;
        }

        /// <summary>
        /// Final step of every initialization overload. The payload is stored with
        /// initializeInstance set, which is what later lets GetInstanceInitializationGuid find it.
        /// It is stored under the instance's own alias, so the request id matches the alias being
        /// created.
        /// </summary>
        public async Task<IAPIResponseObject> InitializeAPIInstanceAsync(NewInstanceData instanceData)
        {
            if (instanceData == null)
            {
                throw new ArgumentNullException("instanceData");
            }

            string url = this.CreateEndpointUrl("v1/instance/create");

            // Storing happens before the post, so a record exists even if the create request later
            // fails.
            string requestId = SaveToRepository(instanceData, initializeInstance: true, instanceData.Alias);

            var response = await base.SendPostMessage(url, instanceData, requestId);
            return response;
        }

        /// <summary>
        /// Rejects a missing request or an empty RequestId before any network call. The typed reply
        /// is copied field by field into a response exposed through IResponseData.
        /// </summary>
        public async Task<IAPIResponseObject<IResponseData>> GetRequestStatus(RequestData requestData, string requestId)
        {
            if (requestData == null || string.IsNullOrEmpty(requestData.RequestId))
            {
                throw new ArgumentNullException("Puste Id żądania.");
            }

            var url = CreateEndpointUrl("v1/request/get");
            var response = await base.SendPostMessage<RequestData, ResponseData>(url, requestData, requestId);
            return new APIResponseObject<IResponseData>(response.Status, response.StatusCode, response.Message, response.Data, response.AdditionalData, response.Header);
        }

        /// <summary>
        /// Unlike GetRequestStatus, only a null request is rejected here; its contents are passed
        /// through unchecked.
        /// </summary>
        public async Task<IAPIResponseObject<ResponseAllData>> GetALLRequestStatus(RequestDataAll requestData, string requestId)
        {
            if (requestData == null)
            {
                throw new ArgumentNullException("Pusta żądanie.");
            }

            var url = CreateEndpointUrl("v1/request/getAll");
            var response = await base.SendPostMessage<RequestDataAll, ResponseAllData>(url, requestData, requestId);
            return new APIResponseObject<ResponseAllData>(response.Status, response.StatusCode, response.Message, response.Data, response.AdditionalData, response.Header);
        }

        /// <summary>
        /// Uploads users in packages of at most 50, each stored separately so it gets its own
        /// request id. For 120 users, indexes 0–49, 50–99 and 100–119 fall into groups 0, 1 and 2,
        /// giving three posts of 50, 50 and 20. An empty array is rejected up front.
        /// </summary>
        public async Task<IAPIResponseObject> SendEmployeesDataAsync(IHRsysUser[] users, CancellationToken? cancellationToken = null)
        {
            if (users?.Count() == 0)
            {
                throw new ArgumentException("Pusta lista użytkowników do dodania.");
            }

            APIResponseObject responseObject = new APIResponseObject();
            // This default of 200 is replaced by the first package's reply, since the empty-array
            // check guarantees at least one package.
            responseObject.StatusCode = 200;

            string url = CreateEndpointUrl("v1/users/update");

            // All users are stamped before batching, so every package carries the same timestamp.
            SetTimeStamp(users);

            int maxPackageSize = 50;
            List<IHRsysUser[]> usersArray = users.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / maxPackageSize)
                                     .Select(x => x.Select(v => v.Value).ToArray())
                                     .ToList();

            foreach (var packageUsers in usersArray)
            {
                EvlaRixUserRequest data = new EvlaRixUserRequest()
                {
                    Alias = this.connectionData.Alias,
                    Users = packageUsers
                };
                string requestId = SaveToRepository(packageUsers);

                responseObject = await SendPostMessage(url, data, requestId, cancellationToken);
                // Packages are sent strictly in sequence; the first non-200 reply stops the loop
                // and is returned. Packages already sent stay sent.
                if (responseObject.StatusCode != 200)
                {
                    break;
                }
            }

            return responseObject;
        }

        /// <summary>
        /// A null or empty list counts as success and makes no call. Otherwise the whole list is
        /// stored once and sent as a single request, and the method blocks until the reply arrives;
        /// only status 200 returns true.
        /// </summary>
        public bool RemoveEmployeesData(List<IHRsysUserIdentifier> listEmployees)
        {
            if (listEmployees?.Count > 0)
            {
                string requestId = SaveToRepository(listEmployees);
                // The cast requires every element to be the concrete EvlaRixUserIdentifier,
                // otherwise an InvalidCastException is thrown.
                return RemoveUsers(listEmployees.Cast<EvlaRixUserIdentifier>().ToArray(), requestId).Result.StatusCode == 200;
            }

            return true;
        }

        /// <summary>
        /// Does not store anything itself; the caller supplies the request id, as
        /// RemoveEmployeesData does after saving the list.
        /// </summary>
        public async Task<APIResponseObject> RemoveUsers(IHRsysUserIdentifier[] userIds, string requestId, CancellationToken? cancellationToken=null)
        {
            if (userIds?.Length == 0)
            {
                throw new ArgumentException("Pusta lista użytkowników do usuniecia.");
            }

            var url = CreateEndpointUrl("v1/users/remove");
            var data = new EvlaRixRemoveUserRequest()
            {
                Alias = this.connectionData.Alias,
                Users = userIds
            };

            var response = await base.SendPostMessage(url, data, requestId, cancellationToken);
            return response;
        }


        /// <summary>
        /// Sends holiday entitlement balances in packages of 50, using the same grouping,
        /// per-package storage and stop-on-first-failure rule as SendEmployeesDataAsync.
        /// </summary>
        public async Task<IAPIResponseObject> SetHolidayEntitlement(IHRsysEmployeeDimension[] usersDimensions, CancellationToken? cancellationToken = null)
        {
            if (usersDimensions?.Count() == 0)
            {
                throw new ArgumentException("Pusta lista bilansów.");
            }

            APIResponseObject responseObject = new APIResponseObject();
            responseObject.StatusCode = 200;

            string url = CreateEndpointUrl("v1/holiday/entitlement/set");

            int maxPackageSize = 50;
            List<IHRsysEmployeeDimension[]> usersArray = usersDimensions.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / maxPackageSize).Select(x => x.Select(v => v.Value).ToArray()).ToList();

            foreach (var packageUsers in usersArray)
            {
                var data = new EvlaRixEmployeeDimensionRequest()
                {
                    Alias = this.connectionData.Alias,
                    holidays = packageUsers
                };
                string requestId = SaveToRepository(packageUsers);

                responseObject = await SendPostMessage(url, data, requestId, cancellationToken);
                if (responseObject.StatusCode != 200)
                {
                    break;
                }
            }

            return responseObject;
        }

        /// <summary>
        /// Sends holiday events in packages of 50, again storing each package and stopping at the
        /// first reply that is not 200.
        /// </summary>
        public async Task<IAPIResponseObject> SetHoliday(IHRsysEventData[] usersHoliday, CancellationToken? cancellationToken = null)
        {
            if (usersHoliday?.Count() == 0)
            {
                throw new ArgumentException("Pusta lista zdarzeń.");
            }

            APIResponseObject responseObject = new APIResponseObject();
            responseObject.StatusCode = 200;

            string url = CreateEndpointUrl("v1/holiday/set");

            var maxPackageSize = 50;
            var usersArray = usersHoliday.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / maxPackageSize).Select(x => x.Select(v => v.Value).ToArray()).ToList();

            foreach (var packageUsers in usersArray)
            {
                var data = new EvlaRixEventDataRequest()
                {
                    alias = this.connectionData.Alias,
                    holidays = packageUsers
                };

                string requestId = SaveToRepository(packageUsers);
                responseObject = await SendPostMessage(url, data, requestId, cancellationToken);
                if (responseObject.StatusCode != 200)
                {
                    break;
                }
            }

            return responseObject;
        }

        /// <summary>
        /// Sends all identifiers in one request, with no batching, after storing them for the
        /// request id.
        /// </summary>
        public async Task<IAPIResponseObject> RemoveHoliday(IHRsysHolidayIdentifier[] usersHoliday, CancellationToken? cancellationToken = null)
        {
            if (usersHoliday?.Count() == 0)
            {
                throw new ArgumentException("Pusta lista identyfikatorów.");
            }

            var url = CreateEndpointUrl("v1/holiday/remove");
            var data = new EvlaRixHolidayIdentifierRequest()
            {
                alias = this.connectionData.Alias,
                holidays = usersHoliday
            };

            string requestId = SaveToRepository(usersHoliday);
            var response = await base.SendPostMessage(url, data, requestId, cancellationToken);
            return response;
        }

        /// <summary>
        /// Same single-request shape as RemoveHoliday, posted to the block endpoint instead.
        /// </summary>
        public async Task<IAPIResponseObject> BlockHoliday(IHRsysHolidayIdentifier[] usersHoliday, CancellationToken? cancellationToken = null)
        {
            if (usersHoliday?.Count() == 0)
            {
                throw new ArgumentException("Pusta lista identyfikatorów.");
            }

            var url = CreateEndpointUrl("v1/holiday/block");
            var data = new EvlaRixHolidayIdentifierRequest()
            {
                alias = this.connectionData.Alias,
                holidays = usersHoliday
            };

            string requestId = SaveToRepository(usersHoliday);
            var response = await base.SendPostMessage(url, data, requestId, cancellationToken);
            return response;
        }

        /// <summary>
        /// Fetches holidays for a date range and filters them by status. When isCancaled is true,
        /// deleted entries are requested and only those whose status matches aceepted are kept.
        /// Otherwise only those matching created are kept. The status comparison ignores case, and
        /// entries with a null or empty status are always dropped.
        /// </summary>
        public async Task<ICollection<IHoliday>> GetHoliday(DateTime dateFrom, DateTime dateTo, bool isCancaled, CancellationToken? cancellationToken = null)
        {
            var url = CreateEndpointUrl("v2/holiday/get");

            var timeZone = TimeZoneInfo.FindSystemTimeZoneById(EvlaRixResources.EvlaRixServerTimeZone);
            // Resetting Kind to Unspecified makes ConvertTime treat the wall-clock value as local
            // time. A Utc-kind input with a Local source zone would make ConvertTime throw.
            var dateFromServerTimeZone = TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(dateFrom, DateTimeKind.Unspecified), TimeZoneInfo.Local, timeZone);
            var dateToServerTimeZone = TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(dateTo, DateTimeKind.Unspecified), TimeZoneInfo.Local, timeZone);

            // Each converted date goes through GetTimeParameter and must parse as an int, or
            // int.Parse throws.
            var data = new EvlaRixGetEventsReques()
            {
                alias = this.connectionData.Alias,
                dateFrom = int.Parse(GetTimeParameter(dateFromServerTimeZone)),
                dateTo = int.Parse(GetTimeParameter(dateToServerTimeZone)),
                source = EvlaRixResources.HolidaySourceEvlaRix,
                deleted = isCancaled
            };

            string requestId = SaveToRepository(data);

            APIResponseObject<EvlaRixEventImportData> response = await base.SendPostMessage<EvlaRixGetEventsReques, EvlaRixEventImportData, object>(url, data, requestId, cancellationToken);
            // A reply without Data or without Holidays is turned into an HttpRequestException
            // carrying the status code and message.
            if (response?.Data?.Holidays == null)
            {
                throw new HttpRequestException(string.Format("Błąd pobierania urlopów: {0} {1}", response?.StatusCode, response?.Message));
            }

            if (isCancaled)
            {
                // A response with no Data or no Holidays, for example after a failed call, has
                // already been reported above with its status.
                return response.Data.Holidays.Where(x => !string.IsNullOrEmpty(x.status) && x.status.ToUpper() == ApplicationStatus.aceepted.ToString().ToUpper()).ToList();
            }
            else
            {
                return response.Data.Holidays.Where(x => !string.IsNullOrEmpty(x.status) && x.status.ToUpper() == ApplicationStatus.created.ToString().ToUpper()).ToList();
            }
        }
        
        /// <summary>
        /// Overwrites the caller's licence Alias with the connection alias before storing and
        /// sending. The caller's object is therefore changed, and the stored record and the request
        /// body carry the same alias.
        /// </summary>
        public async Task<IAPIResponseObject<IResponseData>> SendHRCLicenceAsync(IHRsysLicence licenceInfo)
        {
            var url = this.CreateEndpointUrl("/v1/licence/update");

            licenceInfo.Alias = connectionData.Alias;

            var requestId = SaveToRepository(licenceInfo);

            var response = await this.SendPostMessage<IHRsysLicence, ResponseData>(url, licenceInfo, requestId);

            return response;
        }
    }
}
