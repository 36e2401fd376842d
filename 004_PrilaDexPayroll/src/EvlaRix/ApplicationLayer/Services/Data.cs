/*
 * Plain string holder for a request's id, message time, request status and request response, with
 * no logic of its own.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class Data : IData
    {
        public string RequestId { get; set; }

        public string MessageTime { get; set; }

        public string RequestStatus { get; set; }

        public string RequestResponse { get; set; }
    }
}
