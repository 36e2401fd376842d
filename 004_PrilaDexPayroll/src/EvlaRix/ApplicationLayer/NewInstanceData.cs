/*
 * Payload that describes a new remote instance: the alias, the contact e-mail, the company name
 * and the NIP.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer.Attributes;
using Lorvomex.Common.DAL;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer
{
    public class NewInstanceData
    {
        public string Alias { get; set; }
        public string Email { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Serialised under the lowercase key nip rather than the property name.
        /// </summary>
        [JsonProperty("nip")]
        public string NIP { get; set; }
    }
}
