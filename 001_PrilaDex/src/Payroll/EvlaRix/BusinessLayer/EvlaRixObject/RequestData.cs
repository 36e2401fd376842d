/*
 * Two small request bodies: one with an alias, a limit and an integer date range, and one with a
 * single request id.
 */
namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    public class RequestDataAll
    {
        public string Alias { get; set; }

        public int Limit { get; set; }

        public int DateFrom { get; set; }

        public int DateTo { get; set; }
    }

    public class RequestData
    {
        public string RequestId { get; set; }
    }
}
