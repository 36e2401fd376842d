/*
 * Root type for the Zalacznik_ORD-ZU element, reusing DeclarationHeader for its header and holding
 * one detail field.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    [XmlRoot("Zalacznik_ORD-ZU")]
    public class ORDZUAttachment
    {
        [XmlElement("Naglowek")]
        public DeclarationHeader Naglowek { get; set; }
        [XmlElement("PozycjeSzczegolowe")]
        public ORDZUDetailedItems PozycjeSzczegolowe { get; set; }
    }
}
