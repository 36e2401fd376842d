using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Settings of the exchange-rate import.
    /// </summary>
    public class CurrencyRatesSettings
    {
        public bool AutoImport { get; set; }

        /// <summary>
        /// Shortcuts of the currencies the import skips.
        /// </summary>
        public List<string> ExcludedCurrencies { get; set; }
    }
}
