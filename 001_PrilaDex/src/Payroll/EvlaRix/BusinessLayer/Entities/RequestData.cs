/*
 * Wraps a request payload with a new Guid so that each request can be told apart. The
 * parameterised constructor sets Id to 0 and creates the Guid. The empty constructor leaves every
 * property at its default.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities
{
    public class RequestData : IRequestData
    {
        public long Id { get; set; }

        public string Data { get; set; }

        public Guid RequestGuid { get; set; }

        public int InstanceInitialization { get; set; }

        public RequestData()
        {

        }
        public RequestData(string request, int instanceInitialization = 0)
        {
            Data = request;
            Id = 0;
            RequestGuid = Guid.NewGuid();
            InstanceInitialization = instanceInitialization;
        }

        public override string ToString()
        {
            // Includes the local time at the moment of formatting, so two calls on one instance
            // return different strings.
            return $"{Data}; {RequestGuid}; {InstanceInitialization}; {DateTime.Now}";
        }
    }
}
