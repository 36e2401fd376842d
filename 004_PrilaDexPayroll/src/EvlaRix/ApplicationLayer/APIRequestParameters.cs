/*
 * Generic request body that pairs an alias with a typed Parameters payload marked
 * JsonPropertyCustomName.
 */
using PrilaDex.Payroll.BusinessLayer.Attributes;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer
{
    public class APIRequestParameters<T>
    {
        public string Alias { get; set; }

        [JsonPropertyCustomName]
        public T Parameters { get; set; }
    }
}
