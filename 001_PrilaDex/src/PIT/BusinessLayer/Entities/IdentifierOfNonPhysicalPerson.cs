/*
 * Identifier block with NIP, PelnaNazwa and REGON; PIT11_23Declaration moves all three into a
 * separate namespace through overrides.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class IdentifierOfNonPhysicalPerson
    {
        public IdentifierOfNonPhysicalPerson()
        {
            REGONSpecified = true;
        }

        public string NIP { get; set; }
        public string PelnaNazwa { get; set; }
        public string REGON { get; set; }
        
        /// <summary>
        /// XmlSerializer treats this flag as the switch for writing REGON; the constructor sets it,
        /// so REGON is written unless a caller clears it.
        /// </summary>
        [XmlIgnore]
        public bool REGONSpecified { get; set; }
    }
}
