/*
 * An XmlSerializer model of a Polish address. Most parts are ValueWithPosition, written as element
 * text with a "poz" attribute. The constructor turns on PocztaSpecified so that Poczta is written
 * unless a caller clears that flag.
 */
using System.Xml;
using System.Xml.Serialization;
using PrilaDex.PIT.BusinessLayer.Entities;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class PolishAddress
    {
        /// <summary>
        /// XmlSerializer writes Poczta only while PocztaSpecified is true, so every new address
        /// includes it by default.
        /// </summary>
        public PolishAddress()
        {
            this.PocztaSpecified = true;
        }

        [XmlElement("KodKraju")]
        public ValueWithPosition<string> KodKraju { get; set; }
        /// <summary>
        /// Set by callers such as SetCountryToPrint in the PIT-8C declaration; unlike the other
        /// members, it has no explicit element mapping.
        /// </summary>
        public string CountryCodeStringPrinting { get; set; }

        [XmlElement("Wojewodztwo")]
        public string Wojewodztwo { get; set; }

        [XmlElement("Powiat")]
        public string Powiat { get; set; }

        [XmlElement("Gmina")]
        public string Gmina { get; set; }

        [XmlElement("Ulica")]
        public ValueWithPosition<string> Ulica { get; set; }

        [XmlElement("NrDomu")]
        public ValueWithPosition<string> NrDomu { get; set; }

        [XmlElement("NrLokalu")]
        public ValueWithPosition<string> NrLokalu { get; set; }

        [XmlElement("Miejscowosc")]
        public ValueWithPosition<string> Miejscowosc { get; set; }

        [XmlElement("KodPocztowy")]
        public ValueWithPosition<string> KodPocztowy { get; set; }

        [XmlElement("Poczta")]
        public string Poczta { get; set; }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; setting it to false leaves Poczta out
        /// even when it has a value.
        /// </summary>
        [XmlIgnore]
        public bool PocztaSpecified { get; set; }

        [XmlElement("rodzajAdresu")]
        public string RodzajAdresu { get; set; }
    }

    /// <summary>
    /// Writes a value as the element's text and its position as attribute "poz". Example: Value "7"
    /// with Position "12" serializes as &lt;NrDomu poz="12"&gt;7&lt;/NrDomu&gt;.
    /// </summary>
    public class ValueWithPosition<T>
    {
        /// <summary>
        /// Value
        /// </summary>
        [XmlText]
        public T Value { get; set; }

        /// <summary>
        /// Parametr przechowuje dane określające pozycję pola w formularzu
        /// </summary>
        [XmlAttribute("poz")]
        public string Position { get; set; }
    }
}
