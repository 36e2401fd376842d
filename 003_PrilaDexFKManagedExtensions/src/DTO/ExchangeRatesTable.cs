using System;
using System.Collections.Generic;

namespace PrilaDex.FK.ManagedExtensions.DTO
{
    /// <summary>
    /// One NBP rate table with the rates of every currency it lists.
    /// </summary>
    public class ExchangeRatesTable
    {
        public string Table { get; set; }
        public string No { get; set; }
        public DateTime EffectiveDate { get; set; }
        public List<RateTable> Rates { get; set; }
    }
}
