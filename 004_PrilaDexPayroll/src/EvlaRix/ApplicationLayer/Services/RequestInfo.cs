/*
 * Models request data and metadata in a single variant and an All variant. Each pairs
 * interface-typed properties with JsonTypeConverter of the matching concrete class, since
 * Newtonsoft.Json cannot create an interface on its own.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class RequestInfo : IRequestInfo
    {
        [JsonConverter(typeof(JsonTypeConverter<Data[]>))]
        public IData[] Data { get; set; }
        [JsonConverter(typeof(JsonTypeConverter<Meta>))]
        public IMeta Meta { get; set; }
    }

    public class RequestAllInfo : IRequestAllInfo
    {
        /// <summary>
        /// Data and Meta carry no JsonProperty, so their JSON keys are the property names.
        /// </summary>
        [JsonConverter(typeof(JsonTypeConverter<DataAll[]>))]
        public IDataAll[] Data { get; set; }
        [JsonConverter(typeof(JsonTypeConverter<MetaAll >))]
        public IMetaAll Meta { get; set; }
    }
}
