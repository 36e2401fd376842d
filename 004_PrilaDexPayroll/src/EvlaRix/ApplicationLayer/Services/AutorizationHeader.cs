/*
 * Carries the four authorization-header values as a JSON-serializable object, and each
 * JsonProperty gives the camel-case key that Newtonsoft.Json writes and reads.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class AutorizationHeader : IAutorizationHeader
    {
        [JsonProperty("projectCode")]
        public string ProjectCode { get; set; }
        [JsonProperty("authorizationHash")]
        public string AuthorizationHash { get; set; }
        [JsonProperty("requestId")]
        public string RequestId { get; set; }
        [JsonProperty("messageTime")]
        public string MessageTime { get; set; }

        /// <summary>
        /// The parameterless constructor lets Newtonsoft.Json create the object before it sets the
        /// properties.
        /// </summary>
        public AutorizationHeader() { }
        public AutorizationHeader(string projectCode, string authorizationHash, string requestId, string messageTime): this()
        {
            this.ProjectCode = projectCode;
            this.AuthorizationHash = authorizationHash;
            this.RequestId = requestId;
            this.MessageTime = messageTime;
        }
        /// <summary>
        /// Copy constructor that chains to the four-value constructor; header must not be null,
        /// because its properties are read before this body runs.
        /// </summary>
        public AutorizationHeader(AutorizationHeader header) : this(header.ProjectCode,header.AuthorizationHash, header.RequestId,header.MessageTime)
        {
          
        }
    }
}
