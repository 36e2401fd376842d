/*
 * Base for the deserialized tax-form entities. CreateDeclaration turns an XML string into a
 * concrete subtype T: it first rewrites namespace URIs for two particular subtypes, then runs
 * XmlSerializer with the attribute overrides that subtype supplies. The parsed header (Naglowek)
 * backs the form-code, variant, year and correction accessors. The remaining properties are print
 * settings, filled after parsing through the Set methods and PrintExtraEmplyeeData. Subtypes
 * implement the abstract members that reach into their own subject structures, so the base can
 * fill printing fields without knowing their layout.
 */
using PrilaDex.Payroll.BusinessLayer.Entities.Xml;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    /// <summary>
    /// The self-referencing constraint lets CreateDeclaration construct a T with new() and cast the
    /// deserialized object to T. Each closed type, such as Declaration&lt;PIT11_23Declaration&gt;,
    /// gets its own copy of the static serializer field.
    /// </summary>
    public abstract class Declaration<T> where T : Declaration<T>, new()
    {
        /// <summary>
        /// Every header accessor below and SetUSAdressToPrint dereference Naglowek without a null
        /// check, so they throw if the parsed XML had no Naglowek element.
        /// </summary>
        [XmlElement("Naglowek")]
        public DeclarationHeader Naglowek { get; set; }
        
        /// <summary>
        /// The properties from here to FirmShortName have no XmlElement attribute, so the
        /// serializer maps each under its own name; the shown code fills them through the Set
        /// methods after parsing.
        /// </summary>
        public string ReferenceNumber { get; set; }
        public string Footer { get; set; }
        public string EmployeeExtraData { get; set; }
        public bool PrintingDualSide { get; set; }
        public string ExecutionPersonName { get; set; }
        public string ExecutionPersonSurname { get; set; }
        public string ExecutionPersonWorkPosition { get; set; }
        public string AuthorizedPersonFirstName { get; set; }
        public string AuthorizedPersonSurname { get; set; }
        public string AuthorizedPersonWorkPosition { get; set; }
        public bool NIPOrPesel { get; set; }
        public bool PrintExplanations { get; set; }
        public string FirmShortName { get; set; }

        public string GetFormCode()
        {
            return Naglowek.KodFormularza.FormCodeValue;
        }

        public string GetVariantOfTheForm()
        {
            return Naglowek.WariantFormularza.ToString();
        }

        public int GetVariantOfTheForm2()
        {
            return Naglowek.WariantFormularza;
        }

        public string GetYear()
        {
            return Naglowek.Rok.ToString();
        }

        /// <summary>
        /// Reads code 2 from CelZlozenia, the same test as DeclarationHeader.IsCorrection; a header
        /// without CelZlozenia makes this throw.
        /// </summary>
        public bool IsCorrection()
        {
            return Naglowek.CelZlozenia.Value == 2;
        }

        /// <summary>
        /// Built on the first CreateDeclaration call whose subtype returns overrides, and reused
        /// afterwards, so overrides returned by later calls are never applied.
        /// </summary>
        private static XmlSerializer _overridesSerializer;

        public static T CreateDeclaration(string xml)
        {
            try
            {
                var declaration = new T();

                // Only for PIT11_25Declaration or PIT11_29Declaration, and only when the document
                // carries the listed form namespace, are three namespace URIs swapped. The swap is
                // a plain text replacement, so every occurrence anywhere in the string changes,
                // not just the namespace declarations. A null xml for these two types throws here
                // and ends in the null return.
                if (typeof(T) == typeof(PIT11_25Declaration) && xml.Contains("http://crd.gov.pl/wzor/2019/12/19/8981/"))
                {                    
                    xml = xml.Replace("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/ORDZU/", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/ORDZU/");
                    xml = xml.Replace("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/DefinicjeTypy/", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2020/07/06/eD/DefinicjeTypy/");
                    xml = xml.Replace("http://crd.gov.pl/wzor/2019/12/19/8981/", "http://crd.gov.pl/wzor/2020/07/10/9720/");
                }else if(typeof(T) == typeof(PIT11_29Declaration) && xml.Contains("http://crd.gov.pl/wzor/2022/11/09/11890/"))
                {
                    xml = xml.Replace("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/ORDZU/", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2024/07/08/eD/ORDZU/");
                    xml = xml.Replace("http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2022/03/15/eD/DefinicjeTypy/", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2024/07/08/eD/DefinicjeTypy/");
                    xml = xml.Replace("http://crd.gov.pl/wzor/2022/11/09/11890/", "http://crd.gov.pl/wzor/2024/10/15/13535/");
                }

                // The throwaway T instance exists only to call the instance method
                // GetOverridesAttributes. A null result means a fresh XmlSerializer without
                // overrides is built on every call.
                var attributeOverrides = declaration.GetOverridesAttributes();
                XmlSerializer serializer;

                if (attributeOverrides != null)
                    serializer = _overridesSerializer ?? (_overridesSerializer = new XmlSerializer(typeof(T), attributeOverrides));
                else
                    serializer = new XmlSerializer(typeof(T));

                using (TextReader textReader = new StringReader(xml))
                {
                    return (T)serializer.Deserialize(textReader);
                }
            }
            catch
            {
                // Any failure yields null: malformed XML, a root element or namespace the
                // serializer doesn't expect, or a null xml string. Callers must therefore check
                // the result, and they get no reason for the failure.
                return null;
            }
        }

        /// <summary>
        /// Subtypes implement these against their own subject and item structures. Because the
        /// serializer built from GetOverridesAttributes is cached, the overrides only take effect
        /// on first use.
        /// </summary>
        public abstract XmlAttributeOverrides GetOverridesAttributes();
        public abstract string ExecutionPersonFullName { get; }
        public abstract string AuthorizedPersonFullName { get; }
        public abstract string GetFirstName();
        public abstract string GetSurName();
        public abstract void SetCountryToPrint(string countryToPrint);
        public abstract void SetForeginID(string foreginID);
        public abstract void SetCountryOfForeginID(string countryOfForeginID);
        
        public abstract void CheckNipValue();
        
        public virtual string GetInfoNumber()
        {
            return string.Empty;
        }

        public void SetReferenceNumber(string referenceNumber)
        {
            ReferenceNumber = referenceNumber;
        }

        public void SetUSAdressToPrint(string uSAdressToPrint)
        {
            Naglowek.TaxOfficePrinting = uSAdressToPrint;
        }

        public void SetFooter(string footer)
        {
            Footer = footer;
        }

        /// <summary>
        /// Concatenation treats null parts as empty, so surname Smith and first name Anna give
        /// "Smith Anna", and two missing names give a single space.
        /// </summary>
        public void PrintExtraEmplyeeData()
        {
            EmployeeExtraData = GetSurName() + " " + GetFirstName();
        }

        public void SetPrintingDualSide(bool printingDualSide)
        {
            PrintingDualSide = printingDualSide;
        }

        public void SetPrintExplanations(bool printExplanations)
        {
            PrintExplanations = printExplanations;
        }

        public void SetStatementOfPayerFirstName(string statementOfPayerFirstName)
        {
            ExecutionPersonName = statementOfPayerFirstName;
        }

        public void SetStatementOfPayerLastName(string statementOfPayerLastName)
        {
            ExecutionPersonSurname = statementOfPayerLastName;
        }

        public void SetAuthorizedPersonFirstName(string authorizedPersonFirstName)
        {
            AuthorizedPersonFirstName = authorizedPersonFirstName;
        }

        public void SetAuthorizedPersonLastName(string authorizedPersonLastName)
        {
            AuthorizedPersonSurname = authorizedPersonLastName;
        }

        public void SetFirmShortName(string firmShortName)
        {
            FirmShortName = firmShortName;
        }

        public void SetStatementOfPayerWorkPosition(string statementOfPayerWorkPosition)
        {
            ExecutionPersonWorkPosition = statementOfPayerWorkPosition;
        }

        public void SetAuthorizedWorkPosition(string authorizedWorkPosition)
        {
            AuthorizedPersonWorkPosition = authorizedWorkPosition;
        }  
    }
}
