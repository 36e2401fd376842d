/*
 * Tests NbpCurrencyRateService against a local NbpApiServer. GetRates reads one currency's rates
 * from a table between two dates, GetTable reads the latest table, and a range longer than 93 days
 * is rejected. AddRate takes the table, code, name, table number and date. It then takes either a
 * mid rate, or, for table C, null followed by bid and ask.
 */
using System;
using System.Linq;
using PrilaDex.FK.ManagedExtensions.Services;
using Stubs.Nbp;
using Xunit;

namespace PrilaDex.Tests.FK
{
    public class NbpCurrencyRateServiceTests
    {
        [Fact]
        public void RatesOfCurrencyForDateRangeAreRead()
        {
            using (var nbp = new NbpApiServer())
            {
                // Three USD rates are added, and the last one lies outside the range asked for
                // below.
                nbp.AddRate("C", "USD", "dolar amerykański", "001/C/NBP/2024", new DateTime(2024, 1, 2), null, 3.9012m, 3.9800m);
                nbp.AddRate("C", "USD", "dolar amerykański", "002/C/NBP/2024", new DateTime(2024, 1, 3), null, 3.9500m, 4.0298m);
                nbp.AddRate("C", "USD", "dolar amerykański", "010/C/NBP/2024", new DateTime(2024, 1, 15), null, 3.9700m, 4.0500m);
                var service = new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl };

                // The range ends before the third rate, so only the first two are expected, in
                // date order.
                var series = service.GetRates("C", "USD", new DateTime(2024, 1, 1), new DateTime(2024, 1, 10));

                Assert.Equal("USD", series.Code);
                Assert.Equal(new[] { "001/C/NBP/2024", "002/C/NBP/2024" }, series.Rates.Select(r => r.No));
                Assert.Equal(new DateTime(2024, 1, 3), series.Rates[1].EffectiveDate);
                Assert.Equal(3.9500m, series.Rates[1].Bid);
                Assert.Equal(4.0298m, series.Rates[1].Ask);
            }
        }

        [Fact]
        public void LatestRateTableIsRead()
        {
            using (var nbp = new NbpApiServer())
            {
                nbp.AddRate("A", "USD", "dolar amerykański", "001/A/NBP/2024", new DateTime(2024, 1, 2), 3.9432m);
                nbp.AddRate("A", "USD", "dolar amerykański", "002/A/NBP/2024", new DateTime(2024, 1, 3), 3.9909m);
                nbp.AddRate("A", "EUR", "euro", "002/A/NBP/2024", new DateTime(2024, 1, 3), 4.3550m);
                var service = new NbpCurrencyRateService { ServiceURL = nbp.BaseUrl };

                // The latest table is number 002, holding both USD and EUR; the older USD rate
                // from table 001 is not part of it.
                var table = service.GetTable("A");

                Assert.Equal("002/A/NBP/2024", table.No);
                Assert.Equal(new[] { "USD", "EUR" }, table.Rates.Select(r => r.Code));
            }
        }

        [Fact]
        public void PeriodLongerThan93DaysIsRefusedBeforeAnyRequest()
        {
            // The URL is port 1 on the loopback address. The expected ArgumentException shows that
            // the range is checked before any request is sent.
            var service = new NbpCurrencyRateService { ServiceURL = "http://127.0.0.1:1/api/" };

            // The range spans 31 + 29 + 31 + 4 = 95 days, with February in a leap year, which is
            // above 93.
            Assert.Throws<ArgumentException>(() => service.GetRates("A", "USD", new DateTime(2024, 1, 1), new DateTime(2024, 4, 5)));
        }
    }
}
