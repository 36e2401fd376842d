/*
 * Record pairing a request string with its response, along with a date and the modifier's numeric
 * id. It has no behaviour.
 */
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities
{
    public class RequestResponseData : IRequestResponseData
    {
        public long Id { get; set; }

        public DateTime Date { get; set; }

        public int ModifiedBy { get; set; }

        public string Request { get; set; }

        public string Response { get; set; }
    }
}
