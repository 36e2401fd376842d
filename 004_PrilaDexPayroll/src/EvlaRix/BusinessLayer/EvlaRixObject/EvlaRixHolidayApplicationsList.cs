using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    /// <summary>
    /// Wrapper for a list of application batches exchanged with the HR service.
    /// </summary>
    public class EvlaRixHolidayApplicationsList : IHRsysHolidayApplicationsList
    {
        /// <summary>
        /// The converter makes the interface array deserialise as EvlaRixHolidayApplicationsData.
        /// </summary>
        [JsonConverter(typeof(JsonTypeConverter<EvlaRixHolidayApplicationsData[]>))]
        public IHRsysHolidayApplicationsData[] Applications { get; set; }
    }
}
