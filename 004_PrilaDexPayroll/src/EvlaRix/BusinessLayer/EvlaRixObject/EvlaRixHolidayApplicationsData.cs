using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    /// <summary>
    /// JSON shape of one holiday application batch for a user; dates and hours are kept as strings,
    /// as they appear on the wire.
    /// </summary>
    public class EvlaRixHolidayApplicationsData : IHRsysHolidayApplicationsData
    {
        /// <summary>
        /// The converter deserialises the interface array as concrete HolidayApplication items,
        /// which Json.NET cannot create from an interface.
        /// </summary>
        [JsonConverter(typeof(JsonTypeConverter<HolidayApplication[]>))]
        public IHolidayApplication[] Holidays { get; set; }
        public string UserIdentifier { get; set; }
        public int HolidayType { get; set; }
        public string DateFrom { get; set; }
        public string DateTo { get; set; }
        public string StartHour { get; set; }
        public string StopHour { get; set; }
        public int Status { get; set; }
    }
}
