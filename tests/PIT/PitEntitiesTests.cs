/*
 * Checks that a physical person's Polish home address serializes each ValueWithPosition as an
 * element with its position in a poz attribute, and that PocztaSpecified false leaves Poczta out,
 * even though Poczta has a value.
 */
using System.IO;
using System.Xml.Serialization;
using PrilaDex.PIT.BusinessLayer.Entities;
using Xunit;

namespace PrilaDex.Tests.PIT
{
    public class PitEntitiesTests
    {
        [Fact]
        public void HomeAddressIsWrittenWithFormPositionsAndReadBack()
        {
            var person = new PhysicalPerson
            {
                AdresZamieszkania = new Address
                {
                    AdresPol = new PolishAddress
                    {
                        Ulica = new ValueWithPosition<string> { Value = "Polna", Position = "P_10" },
                        Miejscowosc = new ValueWithPosition<string> { Value = "Kraków", Position = "P_12" },
                        Poczta = "Kraków",
                        PocztaSpecified = false,
                    },
                },
            };
            var serializer = new XmlSerializer(typeof(PhysicalPerson));
            var writer = new StringWriter();
            serializer.Serialize(writer, person);

            Assert.Contains("<Ulica poz=\"P_10\">Polna</Ulica>", writer.ToString());
            Assert.DoesNotContain("<Poczta>", writer.ToString());
            // Reading back through CurrentAddress gives the address set as AdresPol, with both the
            // value and the position of Miejscowosc.
            var read = (PhysicalPerson)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal("Kraków", read.AdresZamieszkania.CurrentAddress.Miejscowosc.Value);
            Assert.Equal("P_12", read.AdresZamieszkania.CurrentAddress.Miejscowosc.Position);
        }
    }
}
