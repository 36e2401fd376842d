/*
 * Holds the holidays imported from the HR system. The JSON converter attribute names Holiday[] as
 * the concrete type into which the interface-typed array is read.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class EvlaRixEventImportData : IHRsysEventImportData
    {
        [JsonConverter(typeof(JsonTypeConverter<Holiday[]>))]
        public IHoliday[] Holidays { get; set; }

    }
}
