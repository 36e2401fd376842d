using System;
using System.Net;

namespace PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions
{
    /// <summary>
    /// A reply of the HR service could not be trusted or read.
    /// </summary>
    public class CommunicationException : Exception
    {
        public CommunicationException(string message, CommunicationErrorCodes errorCode, HttpStatusCode statusCode) : base(message)
        {
            ErrorCode = errorCode;
            StatusCode = statusCode;
        }

        public CommunicationErrorCodes ErrorCode { get; }

        public HttpStatusCode StatusCode { get; }
    }
}
