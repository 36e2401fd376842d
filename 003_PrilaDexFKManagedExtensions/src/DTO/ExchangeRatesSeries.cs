using System.Collections.Generic;

namespace PrilaDex.FK.ManagedExtensions.DTO
{
    /// <summary>
    /// The NBP API's rates of one currency over a date range.
    /// </summary>
    public class ExchangeRatesSeries
    {
        public string Table { get; set; }
        public string Currency { get; set; }
        public string Code { get; set; }
        public List<Rate> Rates { get; set; }
    }
}
