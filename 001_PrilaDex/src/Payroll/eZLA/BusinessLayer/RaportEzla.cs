/*
 * Defines the classes XmlSerializer maps onto an eZLA report document. The raportEzla root holds
 * one daneRaportu block and a list of dokumentyEzla entries, and each entry holds
 * daneUbezpieczonego and daneDokumentu. Every value is a string, dates and counts included, so
 * parsing and checking are left to the code that reads these objects. The XmlRoot name on a class
 * applies only when that class is serialized on its own. When the class is nested, the element
 * name comes from the XmlElement attribute on the owning property.
 */
using PrilaDex.Payroll.eZLA.Interfaces.Enums;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.BusinessLayer
{
    /// <summary>
    /// A type and value pair, used by both platnik and daneUbezpieczonego to identify a party.
    /// </summary>
    [XmlRoot(ElementName = "identyfikator")]
    public class Identyfikator
    {
        [XmlElement(ElementName = "typ")]
        public string Typ { get; set; }
        [XmlElement(ElementName = "wartosc")]
        public string Wartosc { get; set; }
    }

    /// <summary>
    /// Identifies the payer by nip, by short name and by a nested identyfikator element.
    /// </summary>
    [XmlRoot(ElementName = "platnik")]
    public class Platnik
    {
        [XmlElement(ElementName = "nip")]
        public string Nip { get; set; }
        [XmlElement(ElementName = "nazwaSkrocona")]
        public string NazwaSkrocona { get; set; }
        [XmlElement(ElementName = "identyfikator")]
        public Identyfikator Identyfikator { get; set; }
    }

    /// <summary>
    /// Report header. liczbaDokumentowEzla is read as text and is not compared here with the number
    /// of dokumentyEzla entries.
    /// </summary>
    [XmlRoot(ElementName = "daneRaportu")]
    public class DaneRaportu
    {
        [XmlElement(ElementName = "dataWygenerowania")]
        public string DataWygenerowania { get; set; }
        [XmlElement(ElementName = "adresEmail")]
        public string AdresEmail { get; set; }
        [XmlElement(ElementName = "platnik")]
        public Platnik Platnik { get; set; }
        [XmlElement(ElementName = "typRaportu")]
        public string TypRaportu { get; set; }
        [XmlElement(ElementName = "zakresDokumentow")]
        public string ZakresDokumentow { get; set; }
        [XmlElement(ElementName = "dolaczDokumentyXml")]
        public string DolaczDokumentyXml { get; set; }
        [XmlElement(ElementName = "liczbaDokumentowEzla")]
        public string LiczbaDokumentowEzla { get; set; }
    }

    [XmlRoot(ElementName = "daneUbezpieczonego")]
    public class DaneUbezpieczonego
    {
        [XmlElement(ElementName = "identyfikator")]
        public Identyfikator Identyfikator { get; set; }
        [XmlElement(ElementName = "imie")]
        public string Imie { get; set; }
        [XmlElement(ElementName = "nazwisko")]
        public string Nazwisko { get; set; }
    }

    /// <summary>
    /// Start and end of the leave period, both kept as unparsed strings.
    /// </summary>
    [XmlRoot(ElementName = "okresZwolnienia")]
    public class OkresZwolnienia
    {
        [XmlElement(ElementName = "dataOd")]
        public string DataOd { get; set; }
        [XmlElement(ElementName = "dataDo")]
        public string DataDo { get; set; }
    }

    /// <summary>
    /// Has the same dataOd and dataDo fields as OkresZwolnienia but is a separate type with its own
    /// root name.
    /// </summary>
    [XmlRoot(ElementName = "okresWSzpitalu")]
    public class OkresWSzpitalu
    {
        [XmlElement(ElementName = "dataOd")]
        public string DataOd { get; set; }
        [XmlElement(ElementName = "dataDo")]
        public string DataDo { get; set; }
    }

    /// <summary>
    /// Document details. Each of kodChorobyA through kodChorobyE maps to its own element, and the
    /// two period blocks are nested objects.
    /// </summary>
    [XmlRoot(ElementName = "daneDokumentu")]
    public class DaneDokumentu
    {
        [XmlElement(ElementName = "seria")]
        public string Seria { get; set; }
        [XmlElement(ElementName = "status")]
        public string Status { get; set; }
        [XmlElement(ElementName = "numer")]
        public string Numer { get; set; }
        [XmlElement(ElementName = "dataWystawienia")]
        public string DataWystawienia { get; set; }
        [XmlElement(ElementName = "dataZus")]
        public string DataZus { get; set; }
        [XmlElement(ElementName = "okresZwolnienia")]
        public OkresZwolnienia OkresZwolnienia { get; set; }
        [XmlElement(ElementName = "okresWSzpitalu")]
        public OkresWSzpitalu OkresWSzpitalu { get; set; }
        [XmlElement(ElementName = "kodChorobyA")]
        public string KodChorobyA { get; set; }
        [XmlElement(ElementName = "kodChorobyB")]
        public string KodChorobyB { get; set; }
        [XmlElement(ElementName = "kodChorobyC")]
        public string KodChorobyC { get; set; }
        [XmlElement(ElementName = "kodChorobyD")]
        public string KodChorobyD { get; set; }
        [XmlElement(ElementName = "kodChorobyE")]
        public string KodChorobyE { get; set; }
        [XmlElement(ElementName = "wskazaniaLekarskie")]
        public string WskazaniaLekarskie { get; set; }
        [XmlElement(ElementName = "miejsceUbezpieczenia")]
        public string MiejsceUbezpieczenia { get; set; }
        /// <summary>
        /// Repeated czyAnulowane elements, with no wrapping container element, each become one
        /// entry of this list.
        /// </summary>
        [XmlElement(ElementName = "czyAnulowane")]
        public List<string> CzyAnulowane { get; set; }
        [XmlElement(ElementName = "kodPokrewienstwa")]
        public string KodPokrewienstwa { get; set; }
        [XmlElement(ElementName = "dataUrodzeniaOsoby")]
        public string DataUrodzeniaOsoby { get; set; }
    }

    [XmlRoot(ElementName = "dokumentyEzla")]
    public class DokumentyEzla
    {
        [XmlElement(ElementName = "daneUbezpieczonego")]
        public DaneUbezpieczonego DaneUbezpieczonego { get; set; }
        [XmlElement(ElementName = "daneDokumentu")]
        public DaneDokumentu DaneDokumentu { get; set; }
    }

    /// <summary>
    /// Root of the report; deserializing a whole report starts from this type.
    /// </summary>
    [XmlRoot(ElementName = "raportEzla")]
    public class RaportEzla
    {
        [XmlElement(ElementName = "daneRaportu")]
        public DaneRaportu DaneRaportu { get; set; }
        /// <summary>
        /// Uses the same flat mapping: each dokumentyEzla element directly under raportEzla becomes
        /// one list entry.
        /// </summary>
        [XmlElement(ElementName = "dokumentyEzla")]
        public List<DokumentyEzla> DokumentyEzla { get; set; }
    }
}
