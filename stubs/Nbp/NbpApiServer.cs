// Stands in for the NBP web API (exchange rates of the National Bank of Poland): a local HTTP
// server on 127.0.0.1 that answers the rate-series and rate-table requests in the API's JSON
// shape from the rates handed to it. Unknown paths and empty answers get 404, as the API gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Nbp
{
    public class NbpApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<NbpRate> rates = new List<NbpRate>();

        public NbpApiServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = "http://127.0.0.1:" + port + "/api/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The API root, e.g. http://127.0.0.1:PORT/api/; the client's service URL is set to it.
        /// </summary>
        public string BaseUrl { get; }

        /// <summary>
        /// Adds the rate of one currency in one table: mid for tables A and B, bid and ask for C,
        /// which also gives the day the rates were listed on.
        /// </summary>
        public void AddRate(string table, string code, string currency, string no, DateTime effectiveDate,
            decimal? mid, decimal? bid = null, decimal? ask = null, DateTime? tradingDate = null)
        {
            lock (rates)
            {
                rates.Add(new NbpRate
                {
                    Table = table, Code = code, Currency = currency, No = no,
                    EffectiveDate = effectiveDate.Date, TradingDate = tradingDate, Mid = mid, Bid = bid, Ask = ask
                });
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // exchangerates/rates/{table}/{code}/{startDate}/{endDate}/
            // exchangerates/tables/{table}/last/{count}/
            var path = context.Request.Url.AbsolutePath;
            // The query string is not part of AbsolutePath, so a format=xml parameter or an Accept
            // header is ignored here and the answer is always JSON, unlike the NBP API, which can
            // also answer in XML.
            var segments = path.Substring(path.IndexOf("/api/", StringComparison.Ordinal) + 5).Trim('/').Split('/');
            string json = null;
            lock (rates)
            {
                // Only these two path shapes are answered. The NBP API's other routes, such as one
                // date, today or the last rate of a currency, get 404 here. A series range longer
                // than 93 days is served here, where the NBP API answers 400.
                if (segments.Length == 6 && segments[0] == "exchangerates" && segments[1] == "rates")
                    json = Series(segments[2], segments[3], ParseDate(segments[4]), ParseDate(segments[5]));
                else if (segments.Length == 5 && segments[0] == "exchangerates" && segments[1] == "tables" && segments[3] == "last")
                    json = Tables(segments[2], int.Parse(segments[4], CultureInfo.InvariantCulture));
            }

            var response = context.Response;
            if (json == null)
            {
                response.StatusCode = 404;
                json = "404 NotFound - Not Found - Brak danych";
            }
            else
            {
                response.ContentType = "application/json; charset=utf-8";
            }

            var bytes = Encoding.UTF8.GetBytes(json);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private string Series(string table, string code, DateTime from, DateTime to)
        {
            var found = rates
                .Where(r => Same(r.Table, table) && Same(r.Code, code) && r.EffectiveDate >= from && r.EffectiveDate <= to)
                .OrderBy(r => r.EffectiveDate)
                .ToList();
            if (found.Count == 0)
                return null;

            var first = found[0];
            return "{\"table\":" + Quote(first.Table) + ",\"currency\":" + Quote(first.Currency) + ",\"code\":" + Quote(first.Code)
                + ",\"rates\":[" + string.Join(",", found.Select(r => "{\"no\":" + Quote(r.No)
                + ",\"effectiveDate\":" + Quote(r.EffectiveDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                + Values(r) + "}")) + "]}";
        }

        private string Tables(string table, int count)
        {
            var dates = rates.Where(r => Same(r.Table, table)).Select(r => r.EffectiveDate).Distinct()
                .OrderByDescending(d => d).Take(count).OrderBy(d => d).ToList();
            if (dates.Count == 0)
                return null;

            return "[" + string.Join(",", dates.Select(date =>
            {
                var day = rates.Where(r => Same(r.Table, table) && r.EffectiveDate == date).ToList();
                return "{\"table\":" + Quote(day[0].Table) + ",\"no\":" + Quote(day[0].No)
                    + ",\"effectiveDate\":" + Quote(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                    + ",\"rates\":[" + string.Join(",", day.Select(r => "{\"currency\":" + Quote(r.Currency)
                    + ",\"code\":" + Quote(r.Code) + Values(r) + "}")) + "]}";
            })) + "]";
        }

        private static string Values(NbpRate rate)
        {
            var text = new StringBuilder();
            if (rate.TradingDate.HasValue)
                text.Append(",\"tradingDate\":").Append(Quote(rate.TradingDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            if (rate.Mid.HasValue)
                text.Append(",\"mid\":").Append(rate.Mid.Value.ToString(CultureInfo.InvariantCulture));
            if (rate.Bid.HasValue)
                text.Append(",\"bid\":").Append(rate.Bid.Value.ToString(CultureInfo.InvariantCulture));
            if (rate.Ask.HasValue)
                text.Append(",\"ask\":").Append(rate.Ask.Value.ToString(CultureInfo.InvariantCulture));
            return text.ToString();
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static DateTime ParseDate(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string Quote(string text)
        {
            if (text == null)
                return "null";

            var quoted = new StringBuilder("\"");
            foreach (var c in text)
            {
                if (c == '"' || c == '\\')
                    quoted.Append('\\').Append(c);
                else if (c < ' ')
                    quoted.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    quoted.Append(c);
            }
            return quoted.Append('"').ToString();
        }

        private class NbpRate
        {
            public string Table;
            public string Code;
            public string Currency;
            public string No;
            public DateTime EffectiveDate;
            public DateTime? TradingDate;
            public decimal? Mid;
            public decimal? Bid;
            public decimal? Ask;
        }
    }
}
