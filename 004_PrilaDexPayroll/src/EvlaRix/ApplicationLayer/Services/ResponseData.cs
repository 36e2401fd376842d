/*
 * Wraps request information for single and collection responses; the properties have no
 * JsonProperty, so the JSON keys are Request and Requests.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class ResponseData : IResponseData
    {
        [JsonConverter(typeof(JsonTypeConverter<RequestInfo>))]
        public IRequestInfo Request { get; set; }
    }

    public class ResponseAllData : IResponseAllData
    {
        [JsonConverter(typeof(JsonTypeConverter<RequestAllInfo>))]
        public IRequestAllInfo Requests { get; set; }
    }
    
}
