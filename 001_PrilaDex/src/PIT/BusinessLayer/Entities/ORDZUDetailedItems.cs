/*
 * Carries the attachment's single P_13 element as raw text.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class ORDZUDetailedItems
    {
        [XmlElement("P_13")]
        public string P_13 { get; set; }
    }
}
