/*
 * Pairs an IdentifierOfPhysicalPerson2 with a residence Address, mapped from the OsobaFizyczna and
 * AdresZamieszkania elements.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PhysicalPerson
    {
        [XmlElement("OsobaFizyczna")]
        public IdentifierOfPhysicalPerson2 OsobaFizyczna { get; set; }
        [XmlElement("AdresZamieszkania")]
        public Address AdresZamieszkania { get; set; }
    }
}
