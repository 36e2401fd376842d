/*
 * Holds one certificate record that XmlSerializer reads and writes under an EzlaData root. A
 * record can also be built from a DokumentyEzla object, which parses its text dates and collapses
 * its disease code fields into letters. The IEzlaDisplayInfoExt members are read-only views over
 * the stored fields: they format dates as yyyy-MM-dd and derive validity and an icon index from
 * the attached event list. Those views, the id, the event list and WasImported are marked
 * XmlIgnore and are never serialized.
 */
using PrilaDex.Payroll.eZLA.BusinessLayer.PayrollModel;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.BusinessLayer
{
    /// <summary>
    /// XmlSerializer relies on the public parameterless constructor below, so that constructor must
    /// stay. Each XmlElement name fixes the element a property maps to, so renaming one stops
    /// existing XML from filling that property.
    /// </summary>
    [XmlRoot("EzlaData")]
    public class EzlaData : IEzlaData, IEzlaDisplayInfoExt
    {
        [XmlIgnore]
        public long Id { get; set; }
        /// <summary>
        /// Only the parameterless constructor creates this collection. After the DokumentyEzla
        /// constructor it is null, which IsValid and IconState handle with their null-conditional
        /// check.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<IEventAbsence> eZLAEventDataList { get; set; }
        [XmlElement("Seria")]
        public string Seria { get; set; }
        [XmlElement("Numer")]
        public string Numer { get; set; }
        [XmlElement("PESEL")]
        public string PESEL { get; set; }
        [XmlElement("ImieUbezpieczonego")]
        public string ImieUbezpieczonego { get; set; }
        [XmlElement("NazwiskoUbezpieczonego")]
        public string NazwiskoUbezpieczonego { get; set; }
        [XmlElement("MiejsceUbezpieczenia")]
        public string MiejsceUbezpieczenia { get; set; }
        [XmlElement("SeriaINumerPaszportu")]
        public string SeriaINumerPaszportu { get; set; }
        /// <summary>
        /// Nullable, so an absent date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [XmlElement("DataUrodzenia")]
        public DateTime? DataUrodzenia { get; set; }
        [XmlElement("KodPocztowy")]
        public string KodPocztowy { get; set; }
        [XmlElement("Miejscowosc")]
        public string Miejscowosc { get; set; }
        [XmlElement("Ulica")]
        public string Ulica { get; set; }
        [XmlElement("NumerDomu")]
        public string NumerDomu { get; set; }
        [XmlElement("NumerLokalu")]
        public string NumerLokalu { get; set; }
        [XmlElement("DataPoczatkuNiezdolnosci")]
        public DateTime? DataPoczatkuNiezdolnosci { get; set; }
        [XmlElement("DataKoncaNiezdolnosci")]
        public DateTime? DataKoncaNiezdolnosci { get; set; }
        [XmlElement("DataPoczatkuPobytuWSzpitalu")]
        public DateTime? DataPoczatkuPobytuWSzpitalu { get; set; }
        [XmlElement("DataKoncaPobytuWSzpitalu")]
        public DateTime? DataKoncaPobytuWSzpitalu { get; set; }
        [XmlElement("WskazanieLekarskie")]
        public string WskazanieLekarskie { get; set; }
        [XmlElement("KodyLiteroweChoroby")]
        public string KodyLiteroweChoroby { get; set; }
        [XmlElement("NumerStatystycznyChoroby")]
        public string NumerStatystycznyChoroby { get; set; }
        [XmlElement("KodPokrewienstwa")]
        public string KodPokrewienstwa { get; set; }
        [XmlElement("DataUrodzeniaOsobyPodOpieka")]
        public DateTime? DataUrodzeniaOsobyPodOpieka { get; set; }
        [XmlElement("RodzajIdentyfikatoraPlatnika")]
        public string RodzajIdentyfikatoraPlatnika { get; set; }
        [XmlElement("IdentyfikatorPlatnika")]
        public string IdentyfikatorPlatnika { get; set; }
        [XmlElement("NazwaZOZ")]
        public string NazwaZOZ { get; set; }
        [XmlElement("KodPocztowyZOZ")]
        public string KodPocztowyZOZ { get; set; }
        [XmlElement("MiejscowoscZOZ")]
        public string MiejscowoscZOZ { get; set; }
        [XmlElement("UlicaZOZ")]
        public string UlicaZOZ { get; set; }
        [XmlElement("NumerDomuZOZ")]
        public string NumerDomuZOZ { get; set; }
        [XmlElement("NumerLokaluZOZ")]
        public string NumerLokaluZOZ { get; set; }
        [XmlElement("IdentyfikatorLekarza")]
        public string IdentyfikatorLekarza { get; set; }
        [XmlElement("ImieLekarza")]
        public string ImieLekarza { get; set; }
        [XmlElement("NazwiskoLekarza")]
        public string NazwiskoLekarza { get; set; }
        [XmlElement("DataWystawieniaZaswiadczenia")]
        public DateTime? DataWystawieniaZaswiadczenia { get; set; }
        [XmlElement("StatusZaswiadczenia")]
        public string StatusZaswiadczenia { get; set; }
        /// <summary>
        /// Not serialized, so it is false again after a round trip through XML; IconState reads it
        /// to choose index 1.
        /// </summary>
        [XmlIgnore]
        public bool WasImported { get; set; }
        
        #region IEzlaDisplayInfoExt
        /// <summary>
        /// Name, Surname and IdNumber always return an empty string, and EmpId always returns -1,
        /// whatever the stored fields hold. EditorBrowsable Never only hides these members from
        /// IntelliSense.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Name => String.Empty;
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Surname => string. Empty;
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IdNumber => string.Empty;
        /// <summary>
        /// Each date view returns an empty string for null and otherwise formats with yyyy-MM-dd,
        /// the same pattern the DokumentyEzla constructor parses.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string StartDate => DataPoczatkuNiezdolnosci == null ? string.Empty : ((DateTime)DataPoczatkuNiezdolnosci).ToString("yyyy-MM-dd");
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string EndDate => DataKoncaNiezdolnosci == null ? string.Empty : ((DateTime)DataKoncaNiezdolnosci).ToString("yyyy-MM-dd");
        /// <summary>
        /// Returns the letter string built by the DokumentyEzla constructor, such as AC, or null if
        /// nothing ever assigned it.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Code => KodyLiteroweChoroby;
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string HospitalFrom => DataPoczatkuPobytuWSzpitalu == null ? string.Empty : ((DateTime)DataPoczatkuPobytuWSzpitalu).ToString("yyyy-MM-dd");
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string HospitalTo => DataKoncaPobytuWSzpitalu == null ? string.Empty : ((DateTime)DataKoncaPobytuWSzpitalu).ToString("yyyy-MM-dd");
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Affinity => KodPokrewienstwa;
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Created => DataWystawieniaZaswiadczenia == null ? string.Empty : ((DateTime)DataWystawieniaZaswiadczenia).ToString("yyyy-MM-dd");
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string State => StatusZaswiadczenia;
        /// <summary>
        /// Always contains a space, so when Seria and Numer are both null the result is a single
        /// space rather than an empty string.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Number => $"{Seria} {Numer}";
        /// <summary>
        /// True when the event list is null or empty. Otherwise it is true only if no event has
        /// Valid == false; for example, three events with one invalid give false.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsValid
        {
            get
            {
                if (eZLAEventDataList?.Count > 0)
                {
                    return eZLAEventDataList.Any(x => x.Valid == false) == false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Gives index 2 when any event is invalid, 1 when all events are valid and the record was
        /// imported, and 0 otherwise. A null or empty list gives 0 even when WasImported is true.
        /// </summary>
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IconState
        {
            get
            {
                int iconIndex = 0;
                if (eZLAEventDataList?.Count > 0)
                {
                    // This flag is true when at least one event has Valid == false, which selects
                    // index 2. The else branch is reached only when every event is valid.
                    bool isValid = eZLAEventDataList.Any(x => x.Valid == false);

                    if (isValid)
                    {
                        iconIndex = 2;
                    }
                    else if (isValid == false && WasImported)
                    {
                        iconIndex = 1;
                    }
                }
                return iconIndex;
            }
        }
        [XmlIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int EmpId => -1;
        #endregion IEzlaDisplayInfoExt


        /// <summary>
        /// Creates the empty event list and sets WasImported explicitly; the XML-mapped fields stay
        /// null until assigned.
        /// </summary>
        public EzlaData()
        {
            this.eZLAEventDataList = new ObservableCollection<IEventAbsence>();
            this.WasImported = false;
        }

        /// <summary>
        /// Copies fields from a parsed DokumentyEzla. Fields it does not assign, such as the
        /// address, payer, ZOZ and doctor data, keep their defaults, and the event list stays null.
        /// </summary>
        public EzlaData(DokumentyEzla dokumentyEzla)
        {
            Seria = dokumentyEzla.DaneDokumentu.Seria;
            Numer = dokumentyEzla.DaneDokumentu.Numer;
            // Typ is compared after ToUpper, so pesel or Pesel also match. Any other type puts the
            // joined Wartosc parts into SeriaINumerPaszportu and leaves PESEL null.
            if (dokumentyEzla.DaneUbezpieczonego.Identyfikator.Typ.ToUpper() == "PESEL")
            {
                PESEL = string.Join("", dokumentyEzla.DaneUbezpieczonego.Identyfikator.Wartosc);
            }
            else
            {
                SeriaINumerPaszportu = string.Join("", dokumentyEzla.DaneUbezpieczonego.Identyfikator.Wartosc);
            }
            ImieUbezpieczonego = dokumentyEzla.DaneUbezpieczonego.Imie;
            NazwiskoUbezpieczonego = dokumentyEzla.DaneUbezpieczonego.Nazwisko;
            MiejsceUbezpieczenia = dokumentyEzla.DaneDokumentu.MiejsceUbezpieczenia;
            // Each date is parsed only when its text is non-empty, and it must match yyyy-MM-dd
            // exactly under the invariant culture. Any other form makes ParseExact throw
            // FormatException out of the constructor.
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.OkresZwolnienia.DataOd))
                DataPoczatkuNiezdolnosci = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.OkresZwolnienia.DataOd, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.OkresZwolnienia.DataDo))
                DataKoncaNiezdolnosci = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.OkresZwolnienia.DataDo, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.OkresWSzpitalu.DataOd))
                DataPoczatkuPobytuWSzpitalu = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.OkresWSzpitalu.DataOd, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.OkresWSzpitalu.DataDo))
                DataKoncaPobytuWSzpitalu = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.OkresWSzpitalu.DataDo, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            WskazanieLekarskie = dokumentyEzla.DaneDokumentu.WskazaniaLekarskie;
            // Starts empty and appends one letter for each non-empty KodChoroby field, in the
            // fixed order A, B, C, D. For example, A and C set give AC, and none set gives an
            // empty string rather than null.
            KodyLiteroweChoroby = "";
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.KodChorobyA))
                KodyLiteroweChoroby += "A";
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.KodChorobyB))
                KodyLiteroweChoroby += "B";
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.KodChorobyC))
                KodyLiteroweChoroby += "C";
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.KodChorobyD))
                KodyLiteroweChoroby += "D";
            KodPokrewienstwa = dokumentyEzla.DaneDokumentu.KodPokrewienstwa;
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.DataUrodzeniaOsoby))
                DataUrodzeniaOsobyPodOpieka = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.DataUrodzeniaOsoby, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(dokumentyEzla.DaneDokumentu.DataWystawienia))
                DataWystawieniaZaswiadczenia = DateTime.ParseExact(dokumentyEzla.DaneDokumentu.DataWystawienia, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            StatusZaswiadczenia = dokumentyEzla.DaneDokumentu.Status;
        }
    }
}
