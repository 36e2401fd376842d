using System;
using System.Net;

namespace PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions
{
    /// <summary>
    /// The HR service refused a request; APIErrorMessage is its message.
    /// </summary>
    public class APIRequestException : Exception
    {
        public APIRequestException(string status, string message, HttpStatusCode statusCode) : base(message)
        {
            Status = status;
            APIErrorMessage = message;
            StatusCode = statusCode;
        }

        public string Status { get; }

        public string APIErrorMessage { get; }

        public HttpStatusCode StatusCode { get; }
    }
}
