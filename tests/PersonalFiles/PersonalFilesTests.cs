/*
 * Checks two personal-files pieces: connection settings that keep their secure-string password
 * through a Json.NET round trip, and the group label DocumentExtended builds from a document's
 * group and section.
 */
using Newtonsoft.Json;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using Xunit;

namespace PrilaDex.Tests.PersonalFiles
{
    public class PersonalFilesTests
    {
        [Fact]
        public void ConnectionSettingsKeepPasswordThroughJson()
        {
            var settings = new ServiceConnectionData { IsLocalService = false, ConnectionURL = "http://127.0.0.1:5000", FirmId = 12, LoginName = "kadry", Password = "tajne".ConvertToSecureString() };

            // After the round trip, the password must still be readable through GetPassword and
            // the result must equal the source by Equals.
            var read = JsonConvert.DeserializeObject<ServiceConnectionData>(JsonConvert.SerializeObject(settings));

            Assert.Equal("tajne", read.GetPassword());
            Assert.Equal(12, read.FirmId);
            Assert.Equal(settings, read);
        }

        [Fact]
        public void DocumentGroupShowsSectionAndGroupNumber()
        {
            var document = new Document { Group = new Group { Name = "Umowy", Number = 3 }, DocumentType = new DocumentType { Section = new Section { Name = "A" } } };

            // The label is the group name followed by section/number in parentheses, and a
            // document with no group gives an empty string.
            Assert.Equal("Umowy (A/3)", new DocumentExtended(document).GroupNumber);
            Assert.Equal(string.Empty, new DocumentExtended(new Document()).GroupNumber);
        }
    }
}
