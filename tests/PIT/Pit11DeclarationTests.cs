/*
 * Checks the PIT-11 variant 29 declaration entity in three ways: writing it with XmlSerializer and
 * the overrides it supplies, reading it back through CreateDeclaration, and the values it derives
 * for printing. NewDeclaration builds one declaration with a header, the payer, the taxpayer with
 * a home address, and three detailed items. Each test writes, reads or changes that declaration.
 */
using System.IO;
using System.Xml.Serialization;
using PrilaDex.PIT.BusinessLayer.Entities;
using Xunit;

namespace PrilaDex.Tests.PIT
{
    public class Pit11DeclarationTests
    {
        private static PIT11_29Declaration NewDeclaration()
        {
            // CelZlozenia carries value 2 at position P_7, and the detailed items set P_5, P_11
            // and P_29.
            return new PIT11_29Declaration
            {
                Naglowek = new DeclarationHeader
                {
                    KodFormularza = new FormCode { FormCodeValue = "PIT-11", KodSystemowy = "PIT-11 (29)" },
                    WariantFormularza = 29,
                    CelZlozenia = new ValueWithPosition<int> { Value = 2, Position = "P_7" },
                    Rok = 2024,
                    KodUrzedu = "1206",
                },
                Subject1 = new AnySubjectWithoutAddress2
                {
                    OsobaNiefizyczna = new IdentifierOfNonPhysicalPerson { NIP = "6762000000", PelnaNazwa = "Firma Sp. z o.o.", REGON = "123456785" },
                },
                Subject2 = new PIT11_29Declaration.IdentifierOfPhysicalPersonWithResidenceAddress
                {
                    OsobaFizyczna = new IdentifierOfPhysicalPerson1 { PESEL = "80010100000", ImiePierwsze = "Jan", Nazwisko = "Nowak" },
                    AdresZamieszkania = new PolishAddress { Miejscowosc = new ValueWithPosition<string> { Value = "Kraków", Position = "P_20" }, Poczta = "Kraków" },
                },
                PozycjeSzczegolowe = new PIT11_29DetailedItems { P_5 = 3, P_11 = 1, P_29 = 1234.56m },
            };
        }

        private static string Write(PIT11_29Declaration declaration)
        {
            var writer = new StringWriter();
            // GetOverridesAttributes supplies the serializer with this declaration's XML
            // overrides; writing through a StringWriter gives the text a UTF-16 header.
            new XmlSerializer(typeof(PIT11_29Declaration), declaration.GetOverridesAttributes()).Serialize(writer, declaration);
            return writer.ToString();
        }

        [Fact]
        public void DeclarationIsWrittenAndReadBackWithItsFields()
        {
            string xml = Write(NewDeclaration());

            // P_29 is written with a dot as the decimal separator, and the REGON and Poczta set on
            // the entity are not written at all.
            Assert.Contains("<P_29>1234.56</P_29>", xml);
            Assert.DoesNotContain("REGON", xml);
            Assert.DoesNotContain("Poczta", xml);
            var read = PIT11_29Declaration.CreateDeclaration(xml);
            // The declaration read back reports a correction, year 2024 as text, info number _03
            // and a resident taxpayer.
            Assert.Equal("PIT-11", read.GetFormCode());
            Assert.Equal("2024", read.GetYear());
            Assert.True(read.IsCorrection());
            Assert.Equal("Firma Sp. z o.o.", read.Subject1FullNameOrSurname);
            Assert.Equal("Nowak", read.GetSurName());
            Assert.Equal("Kraków", read.Subject2.AdresZamieszkania.Miejscowosc.Value);
            Assert.Equal("_03", read.GetInfoNumber());
            Assert.True(read.TaxpayerIsResident);
        }

        [Fact]
        public void DeclarationOnThePreviousFormAddressIsReadAsTheCurrentOne()
        {
            // The current form's namespaces are swapped for earlier ones, and CreateDeclaration
            // must still read the surname and P_29.
            string xml = Write(NewDeclaration())
                .Replace("http://crd.gov.pl/wzor/2024/10/15/13535/", "http://crd.gov.pl/wzor/2022/11/09/11890/")
                .Replace("mf/2024/07/08/eD/", "mf/2022/03/15/eD/");

            var read = PIT11_29Declaration.CreateDeclaration(xml);

            Assert.Equal("Nowak", read.GetSurName());
            Assert.Equal(1234.56m, read.PozycjeSzczegolowe.P_29);
        }

        [Fact]
        public void UnreadableXmlGivesNoDeclaration()
        {
            // An unclosed element gives null rather than an exception.
            Assert.Null(PIT11_29Declaration.CreateDeclaration("<Deklaracja>"));
        }

        [Fact]
        public void ExecutionPersonIsPrintedOnlyWhenTheFormHasAmounts()
        {
            var declaration = NewDeclaration();
            declaration.SetStatementOfPayerLastName("Kowalska");
            declaration.SetStatementOfPayerWorkPosition("Księgowa");

            // The execution person joins last name and position with a comma, and becomes empty
            // once P_29, the only amount set, is zero.
            Assert.Equal("Kowalska, Księgowa", declaration.ExecutionPersonFullName);
            declaration.PozycjeSzczegolowe.P_29 = 0;
            Assert.Equal(string.Empty, declaration.ExecutionPersonFullName);
        }

        [Fact]
        public void ExecutionPersonIsPrintedOnAForm28WhoseOnlyAmountIsP101()
        {
            // On the variant 28 entity, an amount in P_101 alone is enough for the execution
            // person to be printed, here only the last name.
            var declaration = new PIT11_28Declaration { PozycjeSzczegolowe = new PIT11_28DetailedItems { P_101 = 250m } };
            declaration.SetStatementOfPayerLastName("Kowalska");

            Assert.Equal("Kowalska", declaration.ExecutionPersonFullName);
        }

        [Fact]
        public void PlaceholderNipOfTheEmployeeIsBlanked()
        {
            var declaration = NewDeclaration();
            declaration.Subject2.OsobaFizyczna.NIP = "9999999999";

            // CheckNipValue replaces this all-nines taxpayer NIP with an empty string.
            declaration.CheckNipValue();

            Assert.Equal(string.Empty, declaration.Subject2.OsobaFizyczna.NIP);
        }
    }
}
