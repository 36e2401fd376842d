/*
 * Carries only a request id and a request status, both as strings, with no logic.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class DataAll : IDataAll
    {
        public string RequestId { get; set; }

        public string RequestStatus { get; set; }
    }
}
