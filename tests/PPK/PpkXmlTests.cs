/*
 * Tests the PPK XML types and their mapping to the API classes. Group files are written with
 * XmlSerializer, and participants are checked through UCZESTNIK.Validate. Declaration and
 * Correction are built from parsed participant data, and PPKContractCompanyData from the employer
 * row that the stored-procedure manager returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using Xunit;
using PpkFile = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Tests.PPK
{
    public class PpkXmlTests
    {
        /// <summary>
        /// One declaration dated 2024-03-01 with a rate of 2.345, so the tests can check how the
        /// rate is rounded and when it is left out.
        /// </summary>
        private static UCZESTNIK Participant(DeclarationType type)
        {
            var declaration = new DEKLARACJA { DATA_DEKLARACJI = new DateTime(2024, 3, 1), TYP_DEKLARACJI = type, PROCENT_SKLADKI = 2.345f };
            return new UCZESTNIK { ID_KADRY = "7", IMIE = "Anna", NAZWISKO = "Nowak", OBYW = "PL", NR_PESEL = "90010112345", DATA_UR = "1990-01-01", DANE_DEKLARACJI = new[] { declaration } };
        }

        /// <summary>
        /// Serializes a file with just this participant into a string.
        /// </summary>
        private static string Write(UCZESTNIK participant)
        {
            var file = new PpkFile { DANE_UCZESTNIKA = new List<UCZESTNIK> { participant } };
            var writer = new StringWriter();
            new XmlSerializer(typeof(PpkFile)).Serialize(writer, file);
            return writer.ToString();
        }

        [Fact]
        public void GroupFileWritesParticipantAndRoundedRateWithDotWhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // pl-PL uses a comma as its decimal separator, so a dot in the output shows the
            // writing does not depend on the culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                string xml = Write(Participant(DeclarationType.REJESTRACJA_PRACOWNIKA));

                Assert.Contains("wersja=\"2.00\"", xml);
                Assert.Contains("<TYP_DEKLARACJI>REJESTRACJA_PRACOWNIKA</TYP_DEKLARACJI>", xml);
                // The rate 2.345 is expected as 2.35: rounded to two places and written with a
                // dot.
                Assert.Contains("<PROCENT_SKLADKI>2.35</PROCENT_SKLADKI>", xml);
                // No second first name is set, so no IMIE_2 element may appear.
                Assert.DoesNotContain("<IMIE_2", xml);
            }
            finally
            {
                // Culture is per-thread state; restoring it keeps later tests on this thread
                // unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RateIsLeftOutOfOtherDeclarationTypes()
        {
            Assert.DoesNotContain("PROCENT_SKLADKI", Write(Participant(DeclarationType.ZMIANA_ABSE)));
        }

        [Fact]
        public void PolishParticipantWithoutPeselFailsValidation()
        {
            var participant = Participant(DeclarationType.REJESTRACJA_PRACOWNIKA);
            // The participant stays Polish (OBYW "PL") but has no PESEL.
            participant.NR_PESEL = null;

            Assert.False(participant.Validate(out string message));
            Assert.Equal("PESEL nie może być pusty!", message);
        }

        [Fact]
        public void ForeignParticipantNeedsBirthDateInIsoForm()
        {
            var participant = Participant(DeclarationType.REJESTRACJA_PRACOWNIKA);
            participant.OBYW = "DE";
            // "1990-1-5" has no zero padding, so it fails the check that "1990-01-01" passes.
            participant.DATA_UR = "1990-1-5";

            Assert.False(participant.Validate(out string message));
            Assert.Equal("Nieprawidłowa data urodzenia!", message);
        }

        [Fact]
        public void ApiDeclarationMapsTypeSexAndDocument()
        {
            var participant = Participant(DeclarationType.ZMIANA_ABSE);
            participant.PLEC = "k";
            participant.DOK_TOZ_SYM = "AB123";
            participant.DOK_TOZ_TYP = "P";

            // The declaration comes from the participant's own single declaration and its personal
            // data.
            var declaration = new Declaration(participant.DANE_DEKLARACJI[0], participant);

            Assert.Equal("RESIGNATION", declaration.DeclarationType);
            Assert.Equal("FEMALE", declaration.Sex);
            Assert.Equal("PASSPORT", declaration.IdentityDocumentType);
            // The birth date string "1990-01-01" becomes a DateTime.
            Assert.Equal(new DateTime(1990, 1, 1), declaration.BirthDate);
        }

        [Fact]
        public void StoredCorrectionWithoutTheLoweringFlagGoesToTheApiAsNotLowering()
        {
            // The stored correction has only its period, "2024-02", and no lowering element.
            var stored = (KOREKTA)new XmlSerializer(typeof(KOREKTA)).Deserialize(new StringReader("<KOREKTA><SKL_ZA_OKRES>2024-02</SKL_ZA_OKRES></KOREKTA>"));

            var correction = new Correction(Participant(DeclarationType.ZMIANA_ABSE), stored);

            Assert.False(correction.LoweringBasicContribution);
            // Month 2 comes from the "-02" part of the period.
            Assert.Equal(2, correction.Month);
        }

        [Fact]
        public void CompanyDataKeepsOnlyDigitsOfStoredTaxNumbersAndDropsDocument()
        {
            // The NIP with dashes, the document fields and the contract number are all stored, so
            // the test can see which of them reach the API object.
            var stored = new PRACODAWCA { NIP = "123-456-78-90", DOK_TOZ_TYP = "D", DOK_TOZ_SYM = "X1", NR_UMOWY_PPK = "U/1" };

            var procedures = new Stubs.Host.StoredProcedureManager();
            procedures.Register("[KD].[kd_PPK_GetCompanyData]", stored);

            var company = new PPKContractCompanyData(procedures);

            // "123-456-78-90" keeps only its digits: "1234567890".
            Assert.Equal("1234567890", company.NIP);
            // REGON was never stored, and it comes back as an empty string rather than null.
            Assert.Equal(string.Empty, company.REGON);
            Assert.Null(company.CompanyDocumentNumber);
            Assert.Equal("U/1", company.PPKContractNumber);
        }
    }
}
