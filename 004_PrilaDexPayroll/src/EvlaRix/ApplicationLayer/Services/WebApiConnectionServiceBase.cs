/*
 * Base for services that exchange hash-signed JSON messages with an HTTP API described by
 * IHRsysApiConnectionData. The constructor fixes the server time zone, the hashing service and one
 * HttpClient bound to the API base URL, and every send method goes through that client. POST
 * payloads are wrapped in an APIRequestObject whose header carries a hash made with RequestKey
 * over the payload, project code, request id and message time. For POST and GET alike, an OK reply
 * is returned only when its header hash matches one recomputed with ResponseKey. Other statuses
 * raise APIRequestException, or give null when the body yields no object.
 */
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Extensions;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Defs.Tracing;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public abstract class WebApiConnectionServiceBase
    {
        protected IHRsysApiConnectionData connectionData;
        protected IHashingService hashingService;

        public TimeZoneInfo TimeZone { get; protected set; }

        protected HttpClient client = new HttpClient();

        /// <summary>
        /// When no hashing service is passed, a HashingService is built from the same connection
        /// data.
        /// </summary>
        public WebApiConnectionServiceBase(IHRsysApiConnectionData connectionData, IHashingService hashingService = null)
        {
            this.connectionData = connectionData;
            TimeZone = connectionData.ServerTimeZone;
            if (hashingService == null)
            {
                this.hashingService = new HashingService(this.connectionData);
            }
            else
            {
                this.hashingService = hashingService;
            }

            // Relative URLs passed to the send methods resolve against this base address.
            client.BaseAddress = new Uri(connectionData.Url);
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


        }

        /// <summary>
        /// Converts date into the server time zone, subtracts 1970-01-01 and truncates to whole
        /// seconds: 1970-01-01 00:01:30.7 in that zone gives "90". Subclasses may override it to
        /// change the time value sent in headers.
        /// </summary>
        public virtual string GetTimeParameter(DateTime date)
        {
            return Math.Truncate((TimeZoneInfo.ConvertTime(date, TimeZone) - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }
        public virtual string GetTimeParameter() => GetTimeParameter(DateTime.Now);

        /// <summary>
        /// The overloads with fewer type arguments fill the missing ones with object and forward to
        /// the three-argument version.
        /// </summary>
        public async Task<APIResponseObject> SendPostMessage<T>(string apiUrl, T objectToSend, string requestId, CancellationToken? cancellationToken = null, string messageTime = null)
        {
            APIResponseObject result = await SendPostMessage<T, object, object>(apiUrl, objectToSend, requestId, cancellationToken, messageTime);
            return result;
        }
        public async Task<APIResponseObject<D>> SendPostMessage<T, D>(string apiUrl, T objectToSend, string requestId, CancellationToken? cancellationToken = null, string messageTime = null)
        {
            APIResponseObject<D> result = await SendPostMessage<T, D, object>(apiUrl, objectToSend, requestId, cancellationToken, messageTime);
            return result;

        }
        public async Task<APIResponseObject<D, AD>> SendPostMessage<T, D, AD>(string apiUrl, T objectToSend, string requestId, CancellationToken? cancellationToken = null, string messageTime = null)
        {
            // The same messageTime goes into both the header and the request hash, so the two
            // always agree.
            if (string.IsNullOrEmpty(messageTime))
            {
                messageTime = GetTimeParameter();
            }
            var header = new AutorizationHeader
            {
                MessageTime = messageTime,
                AuthorizationHash = hashingService.GenerateRequestHash(objectToSend, connectionData.ProjectCode, requestId.ToString(), messageTime, connectionData.RequestKey),
                ProjectCode = connectionData.ProjectCode,
                RequestId = requestId
            };

            // The request is serialized with the EvlaRix settings, while the replies below are
            // read with default Newtonsoft settings.
            var objectJsonString = new APIRequestObject<T>(objectToSend, header).SerializeEvlaRixObject();

            var content = new ByteArrayContent(Encoding.UTF8.GetBytes(objectJsonString));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = client.PostAsync(apiUrl, content, cancellationToken ?? CancellationToken.None).Result;
            var responceContentInfo = await response.Content.ReadAsStringAsync();
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                APIResponseObject<D, AD> dataObj = Newtonsoft.Json.JsonConvert.DeserializeObject<APIResponseObject<D, AD>>(responceContentInfo);
                // The expected hash is rebuilt from the reply's own data, request id and message
                // time with ResponseKey, not from the values of the request just sent.
                string desponceReqHash = hashingService.GenerateResponseHash<D>(dataObj.Data, connectionData.ProjectCode, dataObj.Header.RequestId.ToString(), dataObj.Header.MessageTime.ToString(), connectionData.ResponseKey);

                if (dataObj.Header.AuthorizationHash != desponceReqHash)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Warning, "WebApiConnectionServiceBaseHRC.SendPostMessage", SCTUtility.FormatString("SendPostMessage throw exception: Błąd autoryzacji.Niepoprawna odpowiedź serwera."), responceContentInfo);
                    throw new CommunicationException("Błąd autoryzacji. Niepoprawna odpowiedź serwera.",
                        CommunicationErrorCodes.IllegalResponse, response.StatusCode);
                }

                return dataObj;
            }
            else
            {
                // Error replies are read with AD as an array. If the body deserializes to null,
                // the method returns null instead of throwing.
                var deserializedException = Newtonsoft.Json.JsonConvert.DeserializeObject<APIResponseObject<object, AD[]>>(responceContentInfo);
                FTrace.TraceEvent(SCTTraceEventType.Warning, "WebApiConnectionServiceBaseHRC.SendPostMessage", SCTUtility.FormatString("SendPostMessage throw exception: '{0}'", deserializedException?.Data != null ? deserializedException.Data.ToString() : string.Empty), responceContentInfo);
                if (deserializedException != null)
                    throw new APIRequestException(deserializedException.Status, deserializedException.Message, response.StatusCode);
                else
                    return null;
            }
        }


        public async Task<APIResponseObject<D, AD>> SendGetMessage<D, AD>(string apiUUrl, CancellationToken? cancellationToken = null)
        {
            APIResponseObject<D, AD> data = null;
            // A null token becomes CancellationToken.None, so the request can then end only
            // through the client's own timeout.
            HttpResponseMessage response = await client.GetAsync(apiUUrl, cancellationToken ?? CancellationToken.None);

            // The body is read before the status is checked; on a non-OK status its status and
            // message are raised as an APIRequestException.
            data = await response.Content.ReadAsAsync<APIResponseObject<D, AD>>();
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                //check respons
                string responceReqHash = hashingService.GenerateResponseHash<D>(data.Data, connectionData.ProjectCode, data.Header.RequestId.ToString(), data.Header.MessageTime.ToString(), connectionData.ResponseKey);
                // This is the same integrity check as in SendPostMessage, but no trace entry is
                // written before throwing.
                if (data.Header.AuthorizationHash != responceReqHash)
                {
                    throw new CommunicationException("Błąd autoryzacji. Niepoprawna odpowiedź serwera.",
                        CommunicationErrorCodes.IllegalResponse, response.StatusCode);
                }
            }
            else
            {
                if (data != null)
                    throw new APIRequestException(data.Status, data.Message, response.StatusCode);
                return null;
            }
            return data;
        }

        /// <summary>
        /// This untyped wrapper passes object for both type arguments.
        /// </summary>
        public async Task<APIResponseObject> SendGetMessage(string apiUUrl, CancellationToken? cancellationToken = null)
        {
            APIResponseObject result = await SendGetMessage<object, object>(apiUUrl, cancellationToken);
            return result;

        }
    }
}
