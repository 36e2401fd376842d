/*
 * Pairs an eZLA id with an event id, both 64-bit. The empty constructor leaves both at zero; the
 * other sets the two together.
 */
using PrilaDex.Payroll.eZLA.Interfaces;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.BusinessLayer.Entities
{
    public class EzlaIdEventId : IEzlaIdEventId
    {
        public Int64 EzlaId { get; set; }
        public Int64 EventId { get; set; }

        public EzlaIdEventId()
        {
        }

        public EzlaIdEventId(Int64 ezlaId, Int64 eventId)
        {
            EzlaId = ezlaId;
            EventId = eventId;
        }


    }
}
