/*
 * Checks how the insured-person entities of the payer module reshape values as they are set, how
 * an address splits into postal code and country, and how identity text comes from the PESEL or
 * else from a named document. Each test builds entities with object initializers and asserts on
 * the same properties read back, with no separate conversion call, so the reshaping happens in the
 * property setters or getters.
 */
using PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson;
using Xunit;

namespace PrilaDex.Tests.PayerZus
{
    public class InsuredPersonMappingTests
    {
        [Fact]
        public void PayerValuesAreNormalizedOnAssignment()
        {
            // Upper-case names come back in title case, and each part of a hyphenated surname is
            // capitalized separately.
            var ident = new InsuredPersonIdentData { FirstName = "JAN", Surname = "NOWAK-KOWALSKA" };
            // 07R loses its trailing letter and PL comes back lower-cased.
            var additional = new InsuredPersonAdditionalData { CodeOfNFZ = "07R", Nationality = "PL" };
            var insure = new InsuredPersonInsure { InsuranceCode = "0110" };
            // 0110 loses its leading zero, and the farm flag x reads back as nie.
            var family = new InsuredPersonFamilyPerson { InTheCommonFarm = "x" };

            Assert.Equal("Jan", ident.FirstName);
            Assert.Equal("Nowak-Kowalska", ident.Surname);
            Assert.Equal("07", additional.CodeOfNFZ);
            Assert.Equal("pl", additional.Nationality);
            Assert.Equal("110", insure.InsuranceCode);
            Assert.Equal("nie", family.InTheCommonFarm);
        }

        [Fact]
        public void AddressGivesPostalCodeAndCountry()
        {
            // Five digits 00950 come back as 00-950 with country PL, while DE-10115 splits at the
            // hyphen into country DE and code 10115.
            var domestic = new InsuredPersonAddress { PostalCodeData = "00950" };
            var foreign = new InsuredPersonAddress { AnotherCountry = "DE-10115" };

            Assert.Equal("00-950", domestic.PostalCode);
            Assert.Equal("PL", domestic.Country);
            Assert.Equal("10115", foreign.PostalCode);
            Assert.Equal("DE", foreign.Country);
        }

        [Fact]
        public void IdentityIsPeselOrNamedDocument()
        {
            var withPesel = new InsuredPersonIdentData { Pesel = "80010100000", TypeOfDocument = "2", SeriesNumberOfDocument = "AB123" };
            // The copy's series number reads null even though the source had AB123.
            var copy = new InsuredPersonIdentData(withPesel);
            var withPassport = new InsuredPersonIdentData { TypeOfDocument = "2", SeriesNumberOfDocument = "AB123" };

            Assert.Equal("80010100000", withPesel.GetIdentityStringValue);
            Assert.Null(copy.SeriesNumberOfDocument);
            // With no PESEL, type 2 and series AB123 give the document name, a space and the
            // series.
            Assert.Equal("Paszport AB123", withPassport.GetIdentityStringValue);
        }
    }
}
