/*
 * Describes one version of a tax declaration for XmlSerializer, with root element Deklaracja, and
 * builds the XmlAttributeOverrides that put each identity and address element in one of two
 * namespaces. Its detailed items are the string-typed variant, so "empty" means null or empty text
 * rather than zero. The name properties join name parts only when the matching check on
 * PozycjeSzczegolowe reports data, and many boolean properties turn the integer option codes into
 * single flags. The Subject1 and Subject2.AdresZamieszkania setters clear a Specified flag on
 * every assignment, so those optional elements stay out of the output. Most members read Subject1,
 * Subject2 or PozycjeSzczegolowe without a null check, so these must be set before the members are
 * used.
 */
namespace PrilaDex.PIT.BusinessLayer.Entities
{
	using System.Text;
	using System.Xml.Serialization;
	using PrilaDex.Payroll.Common.BusinessLayer.Utils;

	/// <summary>
	/// The root namespace is the same string as the initial value of tnsSchemaXML, so overridden
	/// elements given tnsSchemaXML share the root's namespace.
	/// </summary>
	[XmlRoot("Deklaracja", Namespace = "http://crd.gov.pl/wzor/2022/03/17/11409/")]
	public class PIT11_28DeclarationFieldNames : Declaration<PIT11_28DeclarationFieldNames>
	{
		/// <summary>
		/// Backing field for Subject1, which needs a setter body to clear the REGON flag.
		/// </summary>
		private AnySubjectWithoutAddress2 subject1;
		/// <summary>
		/// Namespace given to shared definition elements: addresses and the fields of both
		/// natural-person identifier types.
		/// </summary>
		public string etdSchemaXML = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/DefinicjeTypy/";
		/// <summary>
		/// Namespace given to subject wrappers and to the non-natural-person name and NIP. Both
		/// fields are public and writable, so a changed value shows up in overrides built
		/// afterwards.
		/// </summary>
		public string tnsSchemaXML = "http://crd.gov.pl/wzor/2022/03/17/11409/";
		/// <summary>
		/// Builds a new override set on every call, one entry per (type, member) pair, each
		/// renaming the member to its own name in a chosen namespace. The result only has effect
		/// when passed to an XmlSerializer constructor. NIP appears three times with different
		/// namespaces depending on the owning type.
		/// </summary>
		public override XmlAttributeOverrides GetOverridesAttributes()
		{
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			XmlAttributes attributes;
			XmlElementAttribute attribute;

			// Every entry gets its own XmlAttributes and XmlElementAttribute pair, so no entry
			// shares attribute objects with another.
			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "PelnaNazwa";
			attribute.Namespace = tnsSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "PelnaNazwa", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "NIP";
			attribute.Namespace = tnsSchemaXML;
			attributes.XmlElements.Add(attribute);
			// NIP of a non-natural person goes in tnsSchemaXML, while the NIP entries for both
			// natural-person types below use etdSchemaXML.
			overrides.Add(typeof(IdentifierOfNonPhysicalPerson), "NIP", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "AdresPol";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(Address), "AdresPol", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "AdresZagr";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(Address), "AdresZagr", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "OsobaFizyczna";
			attribute.Namespace = tnsSchemaXML;
			attributes.XmlElements.Add(attribute);
			// The OsobaFizyczna and OsobaNiefizyczna wrappers on AnySubjectWithoutAddress2 sit in
			// tnsSchemaXML, but the fields inside the natural-person types are in etdSchemaXML.
			overrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaFizyczna", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "NIP";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson2), "NIP", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "ImiePierwsze";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson2), "ImiePierwsze", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "Nazwisko";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson2), "Nazwisko", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "DataUrodzenia";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson2), "DataUrodzenia", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "OsobaNiefizyczna";
			attribute.Namespace = tnsSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(AnySubjectWithoutAddress2), "OsobaNiefizyczna", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "NIP";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			// IdentifierOfPhysicalPerson1 gets the same four entries as
			// IdentifierOfPhysicalPerson2 plus PESEL.
			overrides.Add(typeof(IdentifierOfPhysicalPerson1), "NIP", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "PESEL";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson1), "PESEL", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "ImiePierwsze";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson1), "ImiePierwsze", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "Nazwisko";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson1), "Nazwisko", attributes);

			attributes = new XmlAttributes();
			attribute = new XmlElementAttribute();
			attribute.ElementName = "DataUrodzenia";
			attribute.Namespace = etdSchemaXML;
			attributes.XmlElements.Add(attribute);
			overrides.Add(typeof(IdentifierOfPhysicalPerson1), "DataUrodzenia", attributes);

			return overrides;
		}

		/// <summary>
		/// Second subject: a natural person plus a residence address.
		/// </summary>
		public class IdentifierOfPhysicalPersonWithResidenceAddress
		{
		    [XmlElement("OsobaFizyczna")] 
            public IdentifierOfPhysicalPerson1 OsobaFizyczna { get; set; }
            
            private PolishAddress adresZamieszkania;
            [XmlElement("AdresZamieszkania")] 
            public PolishAddress AdresZamieszkania 
            { 
                get 
                {
                    return adresZamieszkania;
                }
                set
                {
                    adresZamieszkania = value;
                    // Whenever an address is assigned, its PocztaSpecified is cleared, so the
                    // Poczta element is left out. Assigning null throws here.
                    adresZamieszkania.PocztaSpecified = false;
                }
            }
		} // class IdentifierOfPhysicalPersonWithResidenceAddress

		/// <summary>
		/// Returns "N S, P" for name N, surname S and position P. Each separator is added only when
		/// the text before it is non-empty, so surname and position alone give "S, P", and position
		/// alone gives "P".
		/// </summary>
		public override string ExecutionPersonFullName
		{
			get
			{
				// If the detailed items hold no value, the result is empty even when name fields
				// are filled.
				if (PozycjeSzczegolowe.HasAnyValue())
				{
					StringBuilder result = new StringBuilder();

					if (!string.IsNullOrEmpty(this.ExecutionPersonName))
					{
						result.Append(this.ExecutionPersonName);
					}
					if (!string.IsNullOrEmpty(this.ExecutionPersonSurname))
					{
						if (result.Length > 0)
						{
							result.Append(" ");
						}
						result.Append(this.ExecutionPersonSurname);
					}
					if (!string.IsNullOrEmpty(this.ExecutionPersonWorkPosition))
					{
						if (result.Length > 0)
						{
							result.Append(", ");
						}
						result.Append(this.ExecutionPersonWorkPosition);
					}

					return result.ToString();
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Same joining rule as ExecutionPersonFullName, but gated by HasAuthorizedPersonFullName.
		/// </summary>
		public override string AuthorizedPersonFullName
		{
			get
			{
				if (PozycjeSzczegolowe.HasAuthorizedPersonFullName())
				{
					StringBuilder result = new StringBuilder();

					if (!string.IsNullOrEmpty(AuthorizedPersonFirstName))
					{
						result.Append(AuthorizedPersonFirstName);
					}
					if (!string.IsNullOrEmpty(AuthorizedPersonSurname))
					{
						if (result.Length > 0)
						{
							result.Append(" ");
						}
						result.Append(AuthorizedPersonSurname);
					}
					if (!string.IsNullOrEmpty(AuthorizedPersonWorkPosition))
					{
						if (result.Length > 0)
						{
							result.Append(", ");
						}
						result.Append(AuthorizedPersonWorkPosition);
					}

					return result.ToString();
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Builds a suffix from P_5: 3 gives "_03", 12 gives "_12", 123 gives "_123". Null, zero or
		/// a negative value gives an empty string.
		/// </summary>
		public override string GetInfoNumber()
		{
			string result = string.Empty;

			if (this.PozycjeSzczegolowe.P_5.HasValue)
			{
				if (this.PozycjeSzczegolowe.P_5.Value > 0)
				{
					result = "_" + this.PozycjeSzczegolowe.P_5.Value.ToString("D2");
				}
			}

			return result;
		}

		[XmlElement("Podmiot1")]
        public AnySubjectWithoutAddress2 Subject1
        {
            get
            {
                return subject1;
            }
            set 
            {
                subject1 = value;
                // Each assignment clears OsobaNiefizycznaREGONSpecified, so REGON is never written
                // for the first subject. Assigning null throws.
                subject1.OsobaNiefizycznaREGONSpecified = false;
            }
        } // property Subject1

		[XmlElement("Podmiot2")]
        public IdentifierOfPhysicalPersonWithResidenceAddress Subject2 { get; set; } // property Subject2

		/// <summary>
		/// String-typed items, so the name properties test for non-empty text rather than non-zero
		/// amounts.
		/// </summary>
		[XmlElement("PozycjeSzczegolowe")]
        public PIT11_28DetailedItemsNames PozycjeSzczegolowe { get; set; } // property PozycjeSzczegolowe

		[XmlElement("Pouczenie")]
        public string Instruction { get; set; } // property Instruction

		[XmlElement("Zalaczniki")]
		public PIT11Attachments Attachments { get; set; }

		public class PIT11Attachments
		{
			/// <summary>
			/// This attachment element uses its own namespace, separate from both schema fields
			/// above.
			/// </summary>
			[XmlElement("Zalacznik_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/ORDZU/")]
			public ORDZUAttachment ORDZUAttachment { get; set; }

			public bool IsORDZUAttachment
			{
				get
				{
					// True exactly when an ORD-ZU attachment object is present.
					return this.ORDZUAttachment != null;
				}
			}
		}

		/// <summary>
		/// Subject2 and its OsobaFizyczna must both be non-null; the same holds for GetSurName,
		/// SetForeginID and SetCountryOfForeginID.
		/// </summary>
		public override string GetFirstName()
		{
			return this.Subject2.OsobaFizyczna.ImiePierwsze;
		}

		public override string GetSurName()
		{
			return this.Subject2.OsobaFizyczna.Nazwisko;
		}

		public override void SetCountryToPrint(string countryToPrint)
		{
			// Stores a print-only country string on the residence address, so AdresZamieszkania
			// must already be set.
			this.Subject2.AdresZamieszkania.CountryCodeStringPrinting = countryToPrint;
		}

		public string Subject1FullNameOrSurname
		{
			get
			{
				// The non-natural-person check comes first, so if both flags are true the full
				// name wins. If neither is true, the result is empty.
				if (this.Subject1.IsNonPhysicalPerson)
				{
					return this.Subject1.OsobaNiefizyczna.PelnaNazwa;
				}
				else if (this.Subject1.IsPhysicalPerson)
				{
					return this.Subject1.OsobaFizyczna.Nazwisko;
				}
				else return string.Empty;
			}
		}
		
		public string Subject1ShortNameOrFirstName
		{
			get
			{
				if (this.Subject1.IsNonPhysicalPerson)
				{
					// For a non-natural person this returns FirmShortName from the base type, not
					// data held in Subject1.
					return this.FirmShortName;
				}
				else if (this.Subject1.IsPhysicalPerson)
				{
					return this.Subject1.OsobaFizyczna.ImiePierwsze;
				}
				else return string.Empty;
			}
		}

		public override void SetForeginID(string foreginID)
		{
			this.Subject2.OsobaFizyczna.KindOfIdentityNumberStringPrinting = foreginID;
		}

		public override void SetCountryOfForeginID(string countryOfForeginID)
		{
			this.Subject2.OsobaFizyczna.CountryCodeIdentityIssueStringPrinting = countryOfForeginID;
		}

		public override void CheckNipValue()
		{
	
			// Unlike the other Subject2 accessors, this checks for null first. Only an exact match
			// with the literal is cleared to an empty string; any other NIP is left unchanged.
			if (this.Subject2 != null && this.Subject2.OsobaFizyczna != null && string.Equals(this.Subject2.OsobaFizyczna.NIP, "9999999999"))
			{
				this.Subject2.OsobaFizyczna.NIP = string.Empty;
			}
		}

		public bool TaxpayerIsResident
		{
			get
			{
				// TaxpayerIsResident and TaxpayerIsNonResident are both false for any P_11 other
				// than 1 or 2, such as 0.
				return this.PozycjeSzczegolowe.P_11 == 1;
			}
		}

		public bool TaxpayerIsNonResident
		{
			get
			{
				return this.PozycjeSzczegolowe.P_11 == 2;
			}
		}

		public bool Position28Option1
		{
			get
			{
				// The four Position28 flags each match one P_28 value, so at most one is true. Any
				// value outside 1 to 4 leaves all four false.
				return this.PozycjeSzczegolowe.P_28 == 1;
			}
		}

		public bool Position28Option2
		{
			get
			{
				return this.PozycjeSzczegolowe.P_28 == 2;
			}
		}
		
		public bool Position28Option3
		{
			get
			{
				return this.PozycjeSzczegolowe.P_28 == 3;
			}
		}
		
		public bool Position28Option4
		{
			get
			{
				return this.PozycjeSzczegolowe.P_28 == 4;
			}
		}

		public bool Position107Option1
		{
			get
			{
				// The three Position107 flags read three separate fields, so more than one can be
				// true at once.
				return this.PozycjeSzczegolowe.P_107_1 == 1;
			}
		}

		public bool Position107Option2
		{
			get
			{
				return this.PozycjeSzczegolowe.P_107_2 == 1;
			}
		}

		public bool Position107Option3
		{
			get
			{
				return this.PozycjeSzczegolowe.P_107_3 == 1;
			}
		}

		public bool Position108Option1
		{
			get
			{
				// Position108Option1 and Option2 read a single field, so they are never both true.
				return this.PozycjeSzczegolowe.P_108 == 1;
			}
		}

		public bool Position108Option2
		{
			get
			{
				return this.PozycjeSzczegolowe.P_108 == 2;
			}
		}
	} // class PIT11_28DeclarationFieldNames
} // namespace PrilaDex.PIT.BusinessLayer.Entities
