/*
 * Maps the Naglowek element shared by declarations and the ORD-ZU attachment. CelZlozenia code 1
 * or 2 drives the two read-only flags; any other code makes both false, and a missing CelZlozenia
 * makes them throw.
 */
using PrilaDex.Payroll.BusinessLayer.Entities.Xml;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class DeclarationHeader
    {
        [XmlElement("KodFormularza")]
        public FormCode KodFormularza { get; set; }
        [XmlElement("WariantFormularza")]
        public int WariantFormularza { get; set; }
        [XmlElement("CelZlozenia")]
        public ValueWithPosition<int> CelZlozenia { get; set; }
        [XmlElement("Rok")]
        public int Rok { get; set; }
        [XmlElement("KodUrzedu")]        
        public string KodUrzedu { get; set; }

        /// <summary>
        /// Has no XmlElement attribute; Declaration.SetUSAdressToPrint fills it for printing.
        /// </summary>
        public string TaxOfficePrinting { get; set; }

        public bool IsDeclaration
        {
            get
            {
                return CelZlozenia.Value == 1;
            }
        }

        public bool IsCorrection
        {
            get
            {
                return CelZlozenia.Value == 2;
            }
        }
    }
}
