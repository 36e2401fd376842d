/*
 * Runs ImportPpkService.ProcessFromXml on XML files that each test writes to the temp folder. The
 * SQL manager of a fresh PpkHost supplies the employer's NIP and participant 7. The checks read
 * three things: the HR component rows the import writes, the list of employee ids it fills, and
 * the messages it returns or passes to the show callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;
using PpkDocument = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Tests.PPK
{
    public class PpkImportTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so the host and the collected
        /// messages never carry over between tests.
        /// </summary>
        private readonly PpkHost host = new PpkHost();
        private readonly List<string> shown = new List<string>();

        public PpkImportTests()
        {
            // The stored NIP has the same digits as the dashed "123-456-32-18" written in the
            // files, and the tests expect those files to be accepted.
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "1234563218" });
            host.Sql.Register("[KD].[kd_PPK_GetEmployeesForIdsMainData]", new UCZESTNIK { ID_KADRY = "7", NR_PESEL = "90010112345", OBYW = "PL" });
        }

        /// <summary>
        /// Writes one participant with a PPK number and account under the given employer NIP;
        /// passing null for idKadry leaves the participant without an ID_KADRY value.
        /// </summary>
        private string InstitutionFile(string nip, string idKadry = "7")
        {
            var participant = new UCZESTNIK
            {
                ID_KADRY = idKadry, IMIE = "Anna", NAZWISKO = "Nowak", OBYW = "PL", NR_PESEL = "90010112345",
                NUMER_PPK = new NUMER_PPK { ID_PPK = "PPK-000123", PZIF_RACH_PPK = "11112222" },
            };
            // The "N" format gives 32 hex digits with no dashes, so each call gets its own file
            // name.
            var path = Path.Combine(Path.GetTempPath(), "ppk-import-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var writer = File.CreateText(path))
            {
                // The using block closes the writer, so the file is complete before the path is
                // returned and read.
                new XmlSerializer(typeof(PpkDocument)).Serialize(writer, new PpkDocument { PRACODAWCA = new PRACODAWCA { NIP = nip }, DANE_UCZESTNIKA = new List<UCZESTNIK> { participant } });
            }

            return path;
        }

        [Fact]
        public void InstitutionsFileSetsTheParticipantsPpkNumberAndAccount()
        {
            // The component is fetched before the import so the test can look at the rows the
            // import adds to it.
            var numbers = host.Hr.Component(7, 15929, 15927, 15928);
            var employees = new List<int>();

            // ToList reads the returned sequence once, so the assertions below work on a fixed
            // list.
            var messages = host.Import(shown.Add).ProcessFromXml(InstitutionFile("123-456-32-18"), employees).ToList();

            Assert.Equal(new[] { 7 }, employees);
            // The single row holds the PPK id first and the account second.
            Assert.Equal(new[] { "PPK-000123", "11112222" }, numbers.Rows.Single().Values);
            Assert.Contains(messages, m => m.ImportElement == ImportElementType.PPK && m.Status == ImportStatusType.Success);
            Assert.Empty(shown);
        }

        [Fact]
        public void ParticipantWithoutHisIdInTheFileIsFoundByPesel()
        {
            ((CppEmployeeMgr)host.Get<ICppEmployeeMgr>()).Employees.Add(new EmplData { id = 7, Pesel = "90010112345" });
            // The file has no ID_KADRY, so employee 7 can only be found through this PESEL in the
            // Cpp employee list.
            var numbers = host.Hr.Component(7, 15929, 15927, 15928);
            var employees = new List<int>();

            host.Import(shown.Add).ProcessFromXml(InstitutionFile("123-456-32-18", null), employees);

            Assert.Equal(new[] { 7 }, employees);
            Assert.Equal(new[] { "PPK-000123", "11112222" }, numbers.Rows.Single().Values);
        }

        [Fact]
        public void ParticipantWhoseIdCheckEndsInAnErrorIsNotImported()
        {
            // Connection mode with saved optional data but no connector: the ID_KADRY check fails.
            host.Settings.SetValue(0, SettingsType.PPK_WarunekPracyNaUmowieZlecenie, 2);
            host.SettingsService.SetOptionalDataToSettings(true, new List<IOptionalDataItem> { new OptionalDataItem(OptionalDataItemsEnum.Phone) });
            var numbers = host.Hr.Component(7, 15929, 15927, 15928);
            var employees = new List<int>();

            var messages = host.Import(shown.Add).ProcessFromXml(InstitutionFile("123-456-32-18"), employees).ToList();

            // A failed check leaves the employee list and the HR rows untouched, and it is
            // reported as an Employee error.
            Assert.Empty(employees);
            Assert.Empty(numbers.Rows);
            Assert.Contains(messages, m => m.ImportElement == ImportElementType.Employee && m.Status == ImportStatusType.Error);
        }

        [Fact]
        public void FileOfAnotherEmployerIsRefused()
        {
            // A null employee list is passed; the NIP mismatch ends the import before that list is
            // used, and null is returned.
            var messages = host.Import(shown.Add).ProcessFromXml(InstitutionFile("999-999-99-99"), null);

            Assert.Null(messages);
            // The refusal reaches the user only through the show callback, and exactly one message
            // is expected.
            Assert.Equal(new[] { "Nie można zaimportować danych. Niezgodny numer NIP firmy." }, shown);
        }
    }
}
