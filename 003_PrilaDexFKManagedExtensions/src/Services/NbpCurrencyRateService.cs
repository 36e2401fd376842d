/*
 * Reads exchange rates from the NBP web API over HTTP and parses the JSON with Json.NET. GetRates
 * checks the currency code and the date span, builds a rates path and downloads a rate series;
 * GetTable asks for the latest table of the given type and returns the first element of the array
 * it gets back. Each call uses its own WebClient and appends its path straight onto ServiceURL.
 */
using Newtonsoft.Json;
using PrilaDex.FK.ManagedExtensions.DTO;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using System;
using System.Net;

namespace PrilaDex.FK.ManagedExtensions.Services
{
    public class NbpCurrencyRateService : INbpCurrencyRateService
    {
        /// <summary>
        /// Paths are appended without a separator, so this value must end with a slash.
        /// </summary>
        public string ServiceURL { get; set; } = "http://api.nbp.pl/api/";

        public ExchangeRatesSeries GetRates(string table, string currencyISO, DateTime dateFrom, DateTime dateTo)
        {
            // The code must be exactly three characters and not blank; null or "US" throws before
            // any request is made.
            if (String.IsNullOrWhiteSpace(currencyISO) || currencyISO.Length != 3)
            {
                throw new ArgumentException("Incorrect currency ISO code");
            }

            // The span is dateTo minus dateFrom: 2023-01-01 to 2023-04-04 is exactly 93 days and
            // passes, one more day throws; time of day counts too, since TotalDays is fractional.
            if ((dateTo - dateFrom).TotalDays > 93)
            {
                throw new ArgumentException("Request period can not be longer than 93 days.");
            }

            string path = BuildRatesAPIPath(table, currencyISO, dateFrom, dateTo);

            using (WebClient wc = new WebClient())
            {
                string url = ServiceURL + path;
                // An HTTP error status surfaces as a WebException from DownloadString rather than
                // as a null result.
                var json = wc.DownloadString(url);
                return JsonConvert.DeserializeObject<ExchangeRatesSeries>(json);
            }
        }

        public ExchangeRatesTable GetTable(string table)
        {
            string path = BuildTablesAPIPath(table);

            using (WebClient wc = new WebClient())
            {
                string url = ServiceURL + path;
                var json = wc.DownloadString(url);
                ExchangeRatesTable[] tablesList = JsonConvert.DeserializeObject<ExchangeRatesTable[]>(json);

                // A null or empty array falls through to default(ExchangeRatesTable).
                if (tablesList != null && tablesList.Length > 0)
                {
                    return tablesList[0];
                }
            }

            return default(ExchangeRatesTable);
        }


        /// <summary>
        /// For table "A", code "USD", 2023-01-02 to 2023-01-31 this gives
        /// "exchangerates/rates/A/USD/2023-01-02/2023-01-31/?format=JSON".
        /// </summary>
        private string BuildRatesAPIPath(string table, string currencyISO, DateTime dateFrom, DateTime dateTo)
        {
            // exchangerates/rates/{table}/{code}/{startDate}/{endDate}/?format=json[xml]
            return "exchangerates/rates/" + table + "/" + currencyISO + "/" + 
                dateFrom.ToString("yyyy-MM-dd") + "/" + dateTo.ToString("yyyy-MM-dd") + 
                "/?format=JSON";
        }

        /// <summary>
        /// Requests only the last single table, which still arrives as a JSON array, hence the
        /// array deserialization in GetTable.
        /// </summary>
        private string BuildTablesAPIPath(string table)
        {
            // exchangerates/tables/{table}/last[/number]/
            return "exchangerates/tables/" + table + "/last/1/?format=JSON";
        }
    }
}
