/*
 * Full user record that adds personal, contact, bank, address, employment and supervisor details
 * to the inherited Identifier. It carries one set of holiday balances in Holiday. Employment dates
 * are whole numbers and working time is text here, while the holiday balances keep their own
 * numeric workingTime.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.BusinessLayer.Attributes;
using PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    /// <summary>
    /// This is the user record sent to the HR service. The interface-typed members are deserialised
    /// through JsonTypeConverter into the concrete EvlaRix classes.
    /// </summary>
    [JsonPropertyName("users")]
    public class EvlaRixUser : EvlaRixUserIdentifier, IHRsysUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Position { get; set; }
        public string Email { get; set; } 
        public string Timestamp { get; set; } 
        public string PhoneNumber { get; set; }
        public string BankAccountNumber { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(JsonTypeConverter<EvlaRixEmployeeDimension>))]
        public IHRsysEmployeeDimension Holiday { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(JsonTypeConverter<EvlaRixAddress>))]
        public IHrAddress RegisteredAddress { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(JsonTypeConverter<EvlaRixAddress>))]
        public IHrAddress Address { get; set; }
        public string TaxOffice { get; set; }
        public int DateOfEmpoyment { get; set; } //yyyymmdd
        public int ContractExpirationDate { get; set; } 
        public string EmplymentType { get; set; }
        public string WorkingTime { get; set; }
        public int IsTemporaryRemoteWork { get; set; } //0, 1
        public string Mpk { get; set; }
        /// <summary>
        /// The supervisor is referenced by identifier text, not by a nested user object.
        /// </summary>
        public string SupervisorId { get; set; }
    }
}
