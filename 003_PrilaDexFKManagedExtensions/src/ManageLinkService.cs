/*
 * Defines the contract for handing a selected currency rate back to whoever asked for it. A
 * subclass receives the rate's fields through settable properties and implements ReturnFromLink.
 * That method returns whether to close and an optional error text.
 */
using System;

namespace PrilaDex.FK.ManagedExtensions
{
    public abstract class CurrencyRatesReturnHandler
    {
        public int? IdKursu { get; set; }
        public string Symbol { get; set; }
        public string Waluta { get; set; }
        public CurrencyRateType RateType { get; set; }
        public decimal Rate { get; set; }
        public DateTime data { get; set; }

        public abstract CurrencyRatesReturnHandlerResult ReturnFromLink();
    }

    public class CurrencyRatesReturnHandlerResult
    {
        public bool Close { get; }
        public string Error { get; }
        /// <summary>
        /// When only the close flag is passed, the error stays null.
        /// </summary>
        public CurrencyRatesReturnHandlerResult(bool close, string error = null)
        {
            Close = close;
            Error = error;
        }
    }
}
