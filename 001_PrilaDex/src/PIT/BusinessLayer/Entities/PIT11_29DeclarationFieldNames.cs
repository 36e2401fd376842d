/*
 * Serializes the same declaration layout as PIT11_29Declaration, except that the numbered
 * positions are typed as PIT11_29DetailedItemsNames instead of PIT11_29DetailedItems. The
 * subjects, attachments, printed name strings, the P_5 suffix and the position flags behave the
 * same way. Like the other class, they read PozycjeSzczegolowe or Subject2 on each call, so those
 * objects must be set first. GetOverridesAttributes returns fifteen overrides: ten that match the
 * other class and five more. The extra five put the NIP, PESEL, first name, surname and birth date
 * of IdentifierOfPhysicalPerson1 into the definitions namespace; that is the type of the taxpayer
 * in Subject2.
 */
using System;
using System.Xml.Serialization;
using System.Text;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
  /// <summary>
  /// The root element and namespace are identical to PIT11_29Declaration, so both classes read and
  /// write the same root.
  /// </summary>
  [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2024/10/15/13535/")]
  public class PIT11_29DeclarationFieldNames : Declaration<PIT11_29DeclarationFieldNames>
  {
    /// <summary>
    /// Definitions namespace; GetOverridesAttributes assigns it to both address variants and to the
    /// person fields of IdentifierOfPhysicalPerson2 and IdentifierOfPhysicalPerson1.
    /// </summary>
    public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2024/07/08/eD/DefinicjeTypy/";
    /// <summary>
    /// Form namespace, equal to the XmlRoot namespace, and assigned to the subject wrappers and to
    /// the non-physical person's name and NIP.
    /// </summary>
    public string tnsSchemaXML = "http://crd.gov.pl/wzor/2024/10/15/13535/";
    #region Properites for Form

    private AnySubjectWithoutAddress2 subject1;
    [XmlElement("Podmiot1")]
    public AnySubjectWithoutAddress2 Subject1
    {
      get { return subject1; }
      set
      {
        // The assigned subject must not be null, because its OsobaNiefizycznaREGONSpecified flag
        // is cleared on every set.
        subject1 = value;
        subject1.OsobaNiefizycznaREGONSpecified = false;
      }
    }

    /// <summary>
    /// The taxpayer; the name getters, CheckNipValue and all Set... helpers go through this object.
    /// </summary>
    [XmlElement("Podmiot2")]
    public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; }

    /// <summary>
    /// Serialized under Podmiot2 as OsobaFizyczna followed by AdresZamieszkania.
    /// </summary>
    public class IdentifierOfPhysicalPersonWithResidenceAddress
    {
      [XmlElement("OsobaFizyczna")]
      public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }

      private PolishAddress adresZamieszkania;
      [XmlElement("AdresZamieszkania")]
      public PolishAddress AdresZamieszkania
      {
        get { return adresZamieszkania; }
        set
        {
          // Every address stored here has PocztaSpecified turned off, and a null address throws at
          // this line.
          adresZamieszkania = value;
          adresZamieszkania.PocztaSpecified = false;
        }
      }
    }

    /// <summary>
    /// Its HasAnyValue and HasAuthorizedPersonFullName results gate the two full-name properties
    /// below.
    /// </summary>
    [XmlElement("PozycjeSzczegolowe")]
    public PIT11_29DetailedItemsNames PozycjeSzczegolowe { get; set; }
    /// <summary>
    /// The result is empty unless the positions hold a value; otherwise the non-empty parts are
    /// joined as "name surname, position".
    /// </summary>
    public override string ExecutionPersonFullName
    {
      get
      {
        // Checks the positions first, so filled names alone are not enough to print anything.
        if (PozycjeSzczegolowe.HasAnyValue())
        {
          StringBuilder sb = new StringBuilder();
          if (!string.IsNullOrEmpty(ExecutionPersonName))
          {
            sb.Append(ExecutionPersonName);
          }
          if (!string.IsNullOrEmpty(ExecutionPersonSurname))
          {
            // Separators depend on what is already in the builder. A surname alone gives "S", and
            // a name plus a position gives "N, P".
            if (sb.Length > 0)
            {
              sb.Append(" ");
            }

            sb.Append(ExecutionPersonSurname);
          }
          if (!string.IsNullOrEmpty(ExecutionPersonWorkPosition))
          {
            if (sb.Length > 0)
            {
              sb.Append(", ");
            }

            sb.Append(ExecutionPersonWorkPosition);
          }
          return sb.ToString();
        }
        return string.Empty;
      }
    }
    /// <summary>
    /// Formats the authorized person the same way, with first name, surname and work position taken
    /// from the base class.
    /// </summary>
    public override string AuthorizedPersonFullName
    {
      get
      {
        // Uses its own gate, independent of HasAnyValue, so either name may print without the
        // other.
        if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
        {
          StringBuilder sb = new StringBuilder();
          if (!string.IsNullOrEmpty(AuthorizedPersonFirstName))
          {
            sb.Append(AuthorizedPersonFirstName);
          }
          if (!string.IsNullOrEmpty(AuthorizedPersonSurname))
          {
            if (sb.Length > 0)
            {
              sb.Append(" ");
            }

            sb.Append(AuthorizedPersonSurname);
          }
          if (!string.IsNullOrEmpty(AuthorizedPersonWorkPosition))
          {
            if (sb.Length > 0)
            {
              sb.Append(", ");
            }

            sb.Append(AuthorizedPersonWorkPosition);
          }
          return sb.ToString();
        }
        return string.Empty;
      }
    }
    
    /// <summary>
    /// Returns "_" plus P_5 padded to two digits when P_5 is positive, and an empty string
    /// otherwise.
    /// </summary>
    public override string GetInfoNumber()
    {
      string result = string.Empty;
      if (this.PozycjeSzczegolowe.P_5.HasValue)
      {
        // A P_5 of 7 yields "_07", while null or 0 leaves the suffix empty.
        if (this.PozycjeSzczegolowe.P_5.Value > 0)
        {
          result = "_" + this.PozycjeSzczegolowe.P_5.Value.ToString("D2");
        }
      }
      return result;
    }

    [XmlElement("Pouczenie")]
    public string Instruction { get; set; }

    /// <summary>
    /// The attachment element carries its own ORD-ZU namespace, which is neither tnsSchemaXML nor
    /// etdSchemaXML.
    /// </summary>
    public class PIT11Attachments
    {
      [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2024/07/08/eD/ORDZU/")]
      public ORDZUAttachment ORDZUAttachment { get; set; }

      /// <summary>
      /// True only when an ORD-ZU attachment object has been set.
      /// </summary>
      public bool IsORDZUAttachment
      {
        get { return ORDZUAttachment != null; }
      }
    }


    /// <summary>
    /// Stays null until assigned; callers must check it before reading IsORDZUAttachment.
    /// </summary>
    [XmlElement("Zalaczniki")]
    public PIT11Attachments Attachments
    {
      get;
      set;
    }

    #endregion
    /// <summary>
    /// Reads from Subject2, so Subject2 and its OsobaFizyczna must exist.
    /// </summary>
    public override string GetFirstName()
    {
      return this.Subject2.OsobaFizyczna.ImiePierwsze;
    }

    public override string GetSurName()
    {
      return this.Subject2.OsobaFizyczna.Nazwisko;
    }
    /// <summary>
    /// Writes printing text onto AdresZamieszkania, which therefore must be non-null.
    /// </summary>
    public override void SetCountryToPrint(string countryToPrint)
    {
      this.Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
    }
    /// <summary>
    /// Returns the full name for a non-physical Subject1, the surname for a physical one and an
    /// empty string otherwise, with the non-physical case tested first.
    /// </summary>
    public string Subject1FullNameOrSurname
    {
      get
      {
        if (this.Subject1.IsNonPhysicalPerson)
        {
          return this.Subject1.OsobaNiefizyczna.PelnaNazwa;
        }
        if (this.Subject1.IsPhysicalPerson)
        {
          return this.Subject1.OsobaFizyczna.Nazwisko;
        }
        return string.Empty;
      }
    }
    /// <summary>
    /// A non-physical subject takes FirmShortName from the base class, while a physical one takes
    /// ImiePierwsze from Subject1.
    /// </summary>
    public string Subject1ShortNameOrFirstName
    {
      get
      {
        if (this.Subject1.IsNonPhysicalPerson)
        {
          return this.FirmShortName;
        }
        if (this.Subject1.IsPhysicalPerson)
        {
          return this.Subject1.OsobaFizyczna.ImiePierwsze;
        }
        return string.Empty;

      }
    }
    /// <summary>
    /// These two setters store printing strings on the taxpayer and do no null checks of their own.
    /// </summary>
    public override void SetForeginID(string foreginID)
    {
      Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
    }
    public override void SetCountryOfForeginID(string countryOfForeginID)
    {
      Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
    }
    /// <summary>
    /// Exits quietly when the taxpayer or its person record is absent.
    /// </summary>
    public override void CheckNipValue()
    {
      if (this.Subject2 == null || this.Subject2.OsobaFizyczna == null)
      {
        return;
      }

      // Replaces the NIP with an empty string only when it equals this exact literal; any other
      // value is kept.
      if (string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
      {
        this.Subject2.OsobaFizyczna.NIP = string.Empty;
      }
    }

    /// <summary>
    /// Both residency flags compare P_11 to a single code, 1 or 2, so a missing or other value
    /// makes both false.
    /// </summary>
    public bool TaxpayerIsResident
    {
      get
      {
        return PozycjeSzczegolowe.P_11 == 1;
      }
    }
    public bool TaxpayerIsNonResident
    {
      get
      {
        return PozycjeSzczegolowe.P_11 == 2;
      }
    }
    
    /// <summary>
    /// The four Position28 flags each test P_28 against one value from 1 to 4, and at most one of
    /// them can be true.
    /// </summary>
    public bool Position28Option1
    {
      get
      {
        return PozycjeSzczegolowe.P_28 == 1;
      }
    }
    public bool Position28Option2
    {
      get
      {
        return PozycjeSzczegolowe.P_28 == 2;
      }
    }
    public bool Position28Option3
    {
      get
      {
        return PozycjeSzczegolowe.P_28 == 3;
      }
    }
    public bool Position28Option4
    {
      get
      {
        return PozycjeSzczegolowe.P_28 == 4;
      }
    }
    /// <summary>
    /// The three single-box positions, P_118 to P_120, count as ticked only when they equal 1.
    /// </summary>
    public bool Position118
    {
      get
      {
        return PozycjeSzczegolowe.P_118 == 1;
      }
    }
    public bool Position119
    {
      get
      {
        return PozycjeSzczegolowe.P_119 == 1;
      }
    }
    public bool Position120
    {
      get
      {
        return PozycjeSzczegolowe.P_120 == 1;
      }
    }
    /// <summary>
    /// Two choices for P_121, coded 1 and 2.
    /// </summary>
    public bool Position121Option1
    {
      get
      {
        return PozycjeSzczegolowe.P_121 == 1;
      }
    }
    public bool Position121Option2
    {
      get
      {
        return PozycjeSzczegolowe.P_121 == 2;
      }
    }

    /// <summary>
    /// Returns a new XmlAttributeOverrides on every call, holding fifteen entries. Each entry
    /// restates the element name with a new namespace, because an override replaces every XML
    /// attribute declared on that member.
    /// </summary>
    public override System.Xml.Serialization.XmlAttributeOverrides GetOverridesAttributes()
    {
      System.Xml.Serialization.XmlAttributeOverrides xmlAddressNamespaceOverrides = new System.Xml.Serialization.XmlAttributeOverrides();

      System.Xml.Serialization.XmlAttributes attrsPelnaNazwa = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaPelnaNazwa = new System.Xml.Serialization.XmlElementAttribute();
      xeaPelnaNazwa.ElementName = "PelnaNazwa";
      xeaPelnaNazwa.Namespace = tnsSchemaXML;
      attrsPelnaNazwa.XmlElements.Add(xeaPelnaNazwa);
      // Each type and member pair can be registered once per overrides object, and repeating a
      // pair makes Add throw InvalidOperationException.
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), nameof(IdentifierOfNonPhysicalPerson.PelnaNazwa), attrsPelnaNazwa);

      System.Xml.Serialization.XmlAttributes attrsNIP = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaNIP = new System.Xml.Serialization.XmlElementAttribute();
      xeaNIP.ElementName = "NIP";
      xeaNIP.Namespace = tnsSchemaXML;
      attrsNIP.XmlElements.Add(xeaNIP);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfNonPhysicalPerson), nameof(IdentifierOfNonPhysicalPerson.NIP), attrsNIP);

      System.Xml.Serialization.XmlAttributes attrsAdresPol = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaAdresPol = new System.Xml.Serialization.XmlElementAttribute();
      xeaAdresPol.ElementName = "AdresPol";
      xeaAdresPol.Namespace = etdSchemaXML;
      attrsAdresPol.XmlElements.Add(xeaAdresPol);
      // The two address choices of Address both move to the definitions namespace.
      xmlAddressNamespaceOverrides.Add(typeof(Address), nameof(Address.AdresPol), attrsAdresPol);

      System.Xml.Serialization.XmlAttributes attrsAdresZagr = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaAdresZagr = new System.Xml.Serialization.XmlElementAttribute();
      xeaAdresZagr.ElementName = "AdresZagr";
      xeaAdresZagr.Namespace = etdSchemaXML;
      attrsAdresZagr.XmlElements.Add(xeaAdresZagr);
      xmlAddressNamespaceOverrides.Add(typeof(Address), nameof(Address.AdresZagr), attrsAdresZagr);

      System.Xml.Serialization.XmlAttributes attrsOsobaFizyczna = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaOsobaFizyczna = new System.Xml.Serialization.XmlElementAttribute();
      xeaOsobaFizyczna.ElementName = "OsobaFizyczna";
      xeaOsobaFizyczna.Namespace = tnsSchemaXML;
      attrsOsobaFizyczna.XmlElements.Add(xeaOsobaFizyczna);
      // The OsobaFizyczna and OsobaNiefizyczna wrappers of the Subject1 type stay in the form
      // namespace.
      xmlAddressNamespaceOverrides.Add(typeof(AnySubjectWithoutAddress2), nameof(AnySubjectWithoutAddress2.OsobaFizyczna), attrsOsobaFizyczna);

      System.Xml.Serialization.XmlAttributes attrsNIP2 = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaNIP2 = new System.Xml.Serialization.XmlElementAttribute();
      xeaNIP2.ElementName = "NIP";
      xeaNIP2.Namespace = etdSchemaXML;
      attrsNIP2.XmlElements.Add(xeaNIP2);
      // This NIP entry targets IdentifierOfPhysicalPerson2, so it does not collide with the
      // non-physical NIP registered earlier.
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson2), nameof(IdentifierOfPhysicalPerson2.NIP), attrsNIP2);

      System.Xml.Serialization.XmlAttributes attrsImiePierwsze = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaImiePierwsze = new System.Xml.Serialization.XmlElementAttribute();
      xeaImiePierwsze.ElementName = "ImiePierwsze";
      xeaImiePierwsze.Namespace = etdSchemaXML;
      attrsImiePierwsze.XmlElements.Add(xeaImiePierwsze);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson2), nameof(IdentifierOfPhysicalPerson2.ImiePierwsze), attrsImiePierwsze);
      
      System.Xml.Serialization.XmlAttributes attrsNazwisko = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaNazwisko = new System.Xml.Serialization.XmlElementAttribute();
      xeaNazwisko.ElementName = "Nazwisko";
      xeaNazwisko.Namespace = etdSchemaXML;
      attrsNazwisko.XmlElements.Add(xeaNazwisko);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson2), nameof(IdentifierOfPhysicalPerson2.Nazwisko), attrsNazwisko);

      System.Xml.Serialization.XmlAttributes attrsDataUrodzenia = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaDataUrodzenia = new System.Xml.Serialization.XmlElementAttribute();
      xeaDataUrodzenia.ElementName = "DataUrodzenia";
      xeaDataUrodzenia.Namespace = etdSchemaXML;
      attrsDataUrodzenia.XmlElements.Add(xeaDataUrodzenia);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson2), nameof(IdentifierOfPhysicalPerson2.DataUrodzenia), attrsDataUrodzenia);

      System.Xml.Serialization.XmlAttributes attrsOsobaNiefizyczna = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaOsobaNiefizyczna = new System.Xml.Serialization.XmlElementAttribute();
      xeaOsobaNiefizyczna.ElementName = "OsobaNiefizyczna";
      xeaOsobaNiefizyczna.Namespace = tnsSchemaXML;
      attrsOsobaNiefizyczna.XmlElements.Add(xeaOsobaNiefizyczna);
      xmlAddressNamespaceOverrides.Add(typeof(AnySubjectWithoutAddress2), nameof(AnySubjectWithoutAddress2.OsobaNiefizyczna), attrsOsobaNiefizyczna);

      System.Xml.Serialization.XmlAttributes attrsNIP3 = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaNIP3 = new System.Xml.Serialization.XmlElementAttribute();
      xeaNIP3.ElementName = "NIP";
      xeaNIP3.Namespace = etdSchemaXML;
      attrsNIP3.XmlElements.Add(xeaNIP3);
      // From here on the entries target IdentifierOfPhysicalPerson1, the type of
      // Subject2.OsobaFizyczna, so the taxpayer's identity fields are also written in the
      // definitions namespace.
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson1), nameof(IdentifierOfPhysicalPerson1.NIP), attrsNIP3);

      System.Xml.Serialization.XmlAttributes attrsPESEL = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaPESEL = new System.Xml.Serialization.XmlElementAttribute();
      xeaPESEL.ElementName = "PESEL";
      xeaPESEL.Namespace = etdSchemaXML;
      attrsPESEL.XmlElements.Add(xeaPESEL);
      // PESEL appears only for IdentifierOfPhysicalPerson1; IdentifierOfPhysicalPerson2 gets no
      // PESEL override.
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson1), nameof(IdentifierOfPhysicalPerson1.PESEL), attrsPESEL);

      System.Xml.Serialization.XmlAttributes attrsImiePierwsze2 = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaImiePierwsze2 = new System.Xml.Serialization.XmlElementAttribute();
      xeaImiePierwsze2.ElementName = "ImiePierwsze";
      xeaImiePierwsze2.Namespace = etdSchemaXML;
      attrsImiePierwsze2.XmlElements.Add(xeaImiePierwsze2);
      // The repeated element names ImiePierwsze, Nazwisko and DataUrodzenia are legal here because
      // each is paired with a different type.
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson1), nameof(IdentifierOfPhysicalPerson1.ImiePierwsze), attrsImiePierwsze2);

      System.Xml.Serialization.XmlAttributes attrsNazwisko2 = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaNazwisko2 = new System.Xml.Serialization.XmlElementAttribute();
      xeaNazwisko2.ElementName = "Nazwisko";
      xeaNazwisko2.Namespace = etdSchemaXML;
      attrsNazwisko2.XmlElements.Add(xeaNazwisko2);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson1), nameof(IdentifierOfPhysicalPerson1.Nazwisko), attrsNazwisko2);

      System.Xml.Serialization.XmlAttributes attrsDataUrodzenia2 = new System.Xml.Serialization.XmlAttributes();
      XmlElementAttribute xeaDataUrodzenia2 = new System.Xml.Serialization.XmlElementAttribute();
      xeaDataUrodzenia2.ElementName = "DataUrodzenia";
      xeaDataUrodzenia2.Namespace = etdSchemaXML;
      attrsDataUrodzenia2.XmlElements.Add(xeaDataUrodzenia2);
      xmlAddressNamespaceOverrides.Add(typeof(IdentifierOfPhysicalPerson1), nameof(IdentifierOfPhysicalPerson1.DataUrodzenia), attrsDataUrodzenia2);

      return xmlAddressNamespaceOverrides;
    }
  }
}
