/*
 * Response envelopes for API calls, carrying status text, a numeric status code, a message, data,
 * additional data and an authorization header under camel-case JSON names. The two-argument
 * generic class holds all the members. The one-argument form fixes the additional-data type to
 * object, and the non-generic form fixes both types to object. Implicit operators turn the full
 * form into either of them by copying each member into a new object.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    /// <summary>
    /// Fully untyped form: both data and additional data are object.
    /// </summary>
    public class APIResponseObject : APIResponseObject<object, object>, IAPIResponseObject
    {
        public APIResponseObject() : base() { }
        public APIResponseObject(string status, int statusCode, string message, object data, object additionalData, IAutorizationHeader header) : base(status, statusCode, message, data, additionalData, header) { }
    }

    public class APIResponseObject<T> : APIResponseObject<T, object>, IAPIResponseObject<T>
    {
        public APIResponseObject() : base() { }
        public APIResponseObject(string status, int statusCode, string message, T data, object additionalData, IAutorizationHeader header) : base(status, statusCode, message, data, additionalData, header) { }
    }

    public class APIResponseObject<D,AD> : IAPIResponseObject<D, AD>
    {
        /// <summary>
        /// A parameterless instance starts with an empty authorization header rather than null, so
        /// Header is never null right after default construction.
        /// </summary>
        public APIResponseObject()
        {
            Header = new AutorizationHeader();
        }

        /// <summary>
        /// Takes the header as given, so passing null leaves Header null, unlike the parameterless
        /// constructor.
        /// </summary>
        public APIResponseObject(string status, int statusCode, string message, D data, AD additionalData, IAutorizationHeader header)
        {
            Status = status;
            StatusCode = statusCode;
            Message = message;
            Data = data;
            AdditionalData = additionalData;
            Header = header;
        }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("statusCode")]
        public int StatusCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public D Data { get; set; }

        [JsonProperty("additionalData")]
        public AD AdditionalData { get; set; }

        [JsonProperty("header")]        
        public IAutorizationHeader Header { get; set; }

        /// <summary>
        /// Builds a new non-generic response in which Data and AdditionalData are typed as object,
        /// so the result is a separate object, not the source itself.
        /// </summary>
        public static implicit operator APIResponseObject(APIResponseObject<D, AD> responseObject)
        {

            APIResponseObject apiResponseObject = new APIResponseObject(responseObject.Status, responseObject.StatusCode, responseObject.Message, responseObject.Data, responseObject.AdditionalData, responseObject.Header);
            return apiResponseObject;
        }

        /// <summary>
        /// Same copy into a new object, keeping the data type and widening only the additional data
        /// to object.
        /// </summary>
        public static implicit operator APIResponseObject<D>(APIResponseObject<D, AD> responseObject)
        {

            APIResponseObject<D> apiResponseObject = new APIResponseObject<D>(responseObject.Status, responseObject.StatusCode, responseObject.Message, responseObject.Data, responseObject.AdditionalData, responseObject.Header);
            return apiResponseObject;
        }
    }
}
