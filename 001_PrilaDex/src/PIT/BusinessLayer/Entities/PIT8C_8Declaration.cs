/*
 * An XmlSerializer model of a PIT-8C declaration under the root element "Deklaracja", holding two
 * subjects, the detailed items, two instruction texts and attachments. It fills the Declaration<T>
 * hooks: name getters read Subject2, the country setter writes into Subject2's Polish residence
 * address, and the ID setters and NIP check do nothing. GetOverridesAttributes moves the name,
 * NIP, REGON and address elements into the etdSchemaXML namespace when the overrides are passed to
 * a serializer. Read-only helpers choose a name for Subject1 by its person type.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// The root name and namespace must match the XML being read, or XmlSerializer will not accept
    /// the document.
    /// </summary>
    [XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2016/01/05/3057/")]
    public class PIT8C_8Declaration : Declaration<PIT8C_8Declaration>
    {
        /// <summary>
        /// Builds five overrides, each mapping one member to an element of the same name in the
        /// etdSchemaXML namespace: PelnaNazwa, NIP and REGON on IdentifierOfNonPhysicalPerson, and
        /// AdresPol and AdresZagr on Address. The overrides replace the attributes on those members
        /// only for a serializer built with them.
        /// </summary>
        public override XmlAttributeOverrides GetOverridesAttributes()
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            XmlAttributes attrs = new XmlAttributes();
            XmlElementAttribute elementAttr = new XmlElementAttribute();
            elementAttr.ElementName = "PelnaNazwa";
            // Reads the public field at call time, so if etdSchemaXML is changed before this call,
            // the new namespace is used.
            elementAttr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(elementAttr);
            overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attrs);

            // A new XmlAttributes object is needed for each member; reusing the earlier one would
            // give NIP both the PelnaNazwa and NIP element attributes.
            attrs = new XmlAttributes();
            elementAttr = new XmlElementAttribute();
            elementAttr.ElementName = "NIP";
            elementAttr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(elementAttr);
            overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attrs);

            attrs = new XmlAttributes();
            elementAttr = new XmlElementAttribute();
            elementAttr.ElementName = "REGON";
            elementAttr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(elementAttr);
            overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "REGON", attrs);

            attrs = new XmlAttributes();
            elementAttr = new XmlElementAttribute();
            elementAttr.ElementName = "AdresPol";
            elementAttr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(elementAttr);
            overrides.Add(typeof(Address), "AdresPol", attrs);

            attrs = new XmlAttributes();
            elementAttr = new XmlElementAttribute();
            elementAttr.ElementName = "AdresZagr";
            elementAttr.Namespace = etdSchemaXML;
            attrs.XmlElements.Add(elementAttr);
            overrides.Add(typeof(Address), "AdresZagr", attrs);

            return overrides;
        }

        #region Overiding methodes     

        /// <summary>
        /// Always empty for this declaration type.
        /// </summary>
        public override string ExecutionPersonFullName
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Always empty for this declaration type.
        /// </summary>
        public override string AuthorizedPersonFullName
        {
            get
            {
                return String.Empty;
            }
        }
        #endregion

        #region XML properties

        [XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1 { get; set; }

        [XmlElement("Podmiot2")]
        public PhysicalPerson Subject2 { get; set; }

        [XmlElement("PozycjeSzczegolowe")]
        public PIT8C_8DetailedItems PozycjeSzczegolowe { get; set; }

        [XmlElement("Pouczenie1")]
        public string Instruction1 { get; set; }

        [XmlElement("Pouczenie2")]
        public string Instruction2 { get; set; }

        [XmlElement("Zalaczniki")]
        public PIT8CAttachments Attachments { get; set; }
        #endregion

        #region Inherit from Declaration<T>

        /// <summary>
        /// Throws NullReferenceException if Subject2 or its OsobaFizyczna is null, so call it only
        /// after the declaration is filled or read from XML.
        /// </summary>
        public override string GetFirstName()
        {
            return Subject2.OsobaFizyczna.ImiePierwsze;
        }

        public override string GetSurName()
        {
            return Subject2.OsobaFizyczna.Nazwisko;
        }

        /// <summary>
        /// Needs Subject2, AdresZamieszkania and AdresPol to be non-null; it only stores the text
        /// and changes no other address field.
        /// </summary>
        public override void SetCountryToPrint(string countryToPrint)
        {
            Subject2.AdresZamieszkania.AdresPol.CountryCodeStringPrinting = countryToPrint;
        }

        public override void SetForeginID(string foreginID)
        {
            //not suppor in PIT8C
        }

        public override void SetCountryOfForeginID(string countryOfForeginID)
        {
            //not suppor in PIT8C
        }

        public override void CheckNipValue()
        {
            
        }
        #endregion

        #region Electronic change attributes

        /// <summary>
        /// The namespace used for every element override built in GetOverridesAttributes.
        /// </summary>
        public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/06/21/eD/DefinicjeTypy/";
        #endregion

        #region properties

        /// <summary>
        /// Get-only, so XmlSerializer skips it. The non-physical case is checked first, so if both
        /// flags are true, PelnaNazwa wins. Returns String.Empty when neither flag is set.
        /// </summary>
        public string Subject1FullNameOrSurname
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                    return Subject1.OsobaNiefizyczna.PelnaNazwa;
                else if (Subject1.IsPhysicalPerson)
                    return this.Subject1.OsobaFizyczna.Nazwisko;

                return String.Empty;
            }

        }

        /// <summary>
        /// Same order as the property above: the inherited FirmShortName for a non-physical
        /// subject, otherwise the physical subject's ImiePierwsze, otherwise String.Empty.
        /// </summary>
        public string Subject1ShortNameOrFirstName
        {
            get
            {
                if (Subject1.IsNonPhysicalPerson)
                    return this.FirmShortName;
                else if (Subject1.IsPhysicalPerson)
                    return this.Subject1.OsobaFizyczna.ImiePierwsze;
                return String.Empty;
            }
        }

        #endregion

        #region Entities
        /// <summary>
        /// Holds the optional ORD-ZU attachment, which is written in its own namespace separate
        /// from the declaration's.
        /// </summary>
        public class PIT8CAttachments
        {
            [XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2011/10/07/eD/ORDZU/")]
            public ORDZUAttachment ORDZUAttachment { get; set; }
            /// <summary>
            /// Read-only, so it is not serialized; it is true exactly when an ORD-ZU attachment
            /// object is present.
            /// </summary>
            public bool IsORDZUAttachment
            {
                get
                {
                    return ORDZUAttachment != null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The detailed items of the PIT-8C form. P_24, P_26 and P_28 are strings and are left out of
    /// the XML when null; all the other fields are decimal, default to 0 and are always written.
    /// </summary>
    public class PIT8C_8DetailedItems
    {
        [XmlElement("P_24")]
        public string P_24 { get; set; }
        [XmlElement("P_25")]
        public decimal P_25 { get; set; }
        [XmlElement("P_26")]
        public string P_26 { get; set; }
        [XmlElement("P_27")]
        public decimal P_27 { get; set; }
        [XmlElement("P_28")]
        public string P_28 { get; set; }
        [XmlElement("P_29")]
        public decimal P_29 { get; set; }
        [XmlElement("P_30")]
        public decimal P_30 { get; set; }
        [XmlElement("P_31")]
        public decimal P_31 { get; set; }
        [XmlElement("P_32")]
        public decimal P_32 { get; set; }
        [XmlElement("P_33")]
        public decimal P_33 { get; set; }
        [XmlElement("P_34")]
        public decimal P_34 { get; set; }
        [XmlElement("P_35")]
        public decimal P_35 { get; set; }
        [XmlElement("P_36")]
        public decimal P_36 { get; set; }
        [XmlElement("P_37")]
        public decimal P_37 { get; set; }
        [XmlElement("P_38")]
        public decimal P_38 { get; set; }
        [XmlElement("P_39")]
        public decimal P_39 { get; set; }
        [XmlElement("P_40")]
        public decimal P_40 { get; set; }
        [XmlElement("P_41")]
        public decimal P_41 { get; set; }
        [XmlElement("P_42")]
        public decimal P_42 { get; set; }
        [XmlElement("P_43")]
        public decimal P_43 { get; set; }
        [XmlElement("P_44")]
        public decimal P_44 { get; set; }
        [XmlElement("P_45")]
        public decimal P_45 { get; set; }
        [XmlElement("P_46")]
        public decimal P_46 { get; set; }
        [XmlElement("P_47")]
        public decimal P_47 { get; set; }
        [XmlElement("P_48")]
        public decimal P_48 { get; set; }
        [XmlElement("P_49")]
        public decimal P_49 { get; set; }      
    }
}
