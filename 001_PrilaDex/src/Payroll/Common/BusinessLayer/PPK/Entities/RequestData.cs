/*
 * Logs one request and response pair as text, with the date and the modifying user. Its Id is a
 * long, unlike the int ids of the other rows.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class RequestData : IRequestData
    {
        public long Id { get; set; }
        public DateTime Date { get; set; }
        public int ModifiedBy { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
    }
}
