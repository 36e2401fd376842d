/*
 * Defines two JSON shapes for response metadata: both carry include and custom arrays, and MetaAll
 * adds a pagination block.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class Meta : IMeta
    {
        [JsonProperty("include")]
        public object[] Include { get; set; }
        [JsonProperty("custom")]
        public object[] Custom { get; set; }
    }
    public class MetaAll : IMetaAll
    {
        [JsonProperty("include")]
        public object[] Include { get; set; }
        [JsonProperty("custom")]
        public object[] Custom { get; set; }
        /// <summary>
        /// Has no JsonProperty, so the JSON key is the property name; JsonTypeConverter is given
        /// the concrete Pagination class behind the interface type.
        /// </summary>
        [JsonConverter(typeof(JsonTypeConverter<Pagination>))]
        public IPagination Pagination { get; set; }
    }
}
