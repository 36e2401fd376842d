using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    /// <summary>
    /// This is the request body that sends dimension records for one alias. The converter
    /// deserialises the interface array as concrete EvlaRixEmployeeDimension objects.
    /// </summary>
    public class EvlaRixEmployeeDimensionRequest : IHRsysEmployeeDimensionRequest
    {
        public string Alias { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(JsonTypeConverter<EvlaRixEmployeeDimension[]>))]
        public IHRsysEmployeeDimension[] holidays { get; set; }
    }
}
