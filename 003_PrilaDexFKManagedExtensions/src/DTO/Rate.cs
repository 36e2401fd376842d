using System;

namespace PrilaDex.FK.ManagedExtensions.DTO
{
    /// <summary>
    /// One day of a series: the mid rate (tables A and B) or the bid and ask rates (table C),
    /// which table C also gives with the date they were listed on.
    /// </summary>
    public class Rate
    {
        public string No { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime TradingDate { get; set; }
        public decimal? Mid { get; set; }
        public decimal? Bid { get; set; }
        public decimal? Ask { get; set; }
    }
}
