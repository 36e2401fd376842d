/*
 * Carries an outgoing API call: any payload goes out as the "parameters" JSON member, with an
 * authorization header alongside it, both set once by the constructor.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class APIRequestObject<T>
    {
        public APIRequestObject(T objectToSend, AutorizationHeader header)
        {
            Parameters = objectToSend;
            Header = header;
        }

        [JsonProperty("parameters")]
        public T Parameters { get; set; }

        public AutorizationHeader Header { get; set; }
    }
}
