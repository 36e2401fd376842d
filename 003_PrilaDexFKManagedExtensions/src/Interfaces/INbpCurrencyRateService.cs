/*
 * Declares fetching a rate series for one currency over a date range, or a whole rates table.
 */
using PrilaDex.FK.ManagedExtensions.DTO;
using System;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface INbpCurrencyRateService
    {
        ExchangeRatesSeries GetRates(string table, string currencyISO, DateTime dateFrom, DateTime dateTo);
        ExchangeRatesTable GetTable(string table);
    }
}
