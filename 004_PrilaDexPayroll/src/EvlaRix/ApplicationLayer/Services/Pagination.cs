/*
 * Holds the paging block of a list response; the property names match the snake_case JSON keys
 * named in the JsonProperty attributes.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class Pagination : IPagination
    {
        [JsonProperty("total")]
        public int total { get; set; }
        [JsonProperty("count")]
        public int count { get; set; }
        [JsonProperty("per_page")]
        public int per_page { get; set; }
        [JsonProperty("current_page")]
        public int current_page { get; set; }
        [JsonProperty("total_pages")]
        public int total_pages { get; set; }
        /// <summary>
        /// Link entries stay untyped, holding whatever objects Newtonsoft.Json produces for the
        /// JSON elements.
        /// </summary>
        [JsonProperty("links")]
        public IList<object> links { get; set; }
    }
}
