/*
 * Tests EzlaService and the eZLA services around it, on containers from EzlaTestStart whose
 * company has a fixed NIP and PESEL. Line builds one CSV certificate row with a chosen payer type,
 * payer identifier and status, which is fed to CSV parsing and to company validation. The other
 * tests cover which statuses are skipped, how the source-reader factory chooses between API and
 * files, the loader reacting to the main-frame event until AddServiceToInitialize(false), and the
 * import-window lock.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Payroll.eZLA.ApplicationLayer;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.eZLA
{
    public class EzlaServiceTests
    {
        /// <summary>
        /// Fields are comma separated. The payer type is the 23rd field, the payer the 24th and the
        /// status the last. The default status is one that IsSkippedStatus does not skip.
        /// </summary>
        internal static string Line(string payerType, string payer, string status = "Wystawione")
        {
            return "ZY,1234567,80010100000,Jan,Nowak,,,1980-01-01,00-001,Warszawa,Polna,1,,2024-03-04,2024-03-15,,,1,A,,,," +
                payerType + "," + payer + ",Przychodnia,00-002,Warszawa,Lekarska,2,,111,Anna,Lek,2024-03-04," + status;
        }

        [Fact]
        public void CsvLineBecomesACertificate()
        {
            var service = (EzlaService)EzlaTestStart.Start().Resolve<IEzlaService>();

            // The whole line is wrapped in quotes, and the first name becomes a doubled-quote
            // field with a comma inside. The expected "Jan, Maria" shows that the parser keeps
            // that comma inside the name.
            var data = service.GetEzlaFromCSVLine("\"" + Line("1", "1234563218").Replace(",Jan,", ",\"\"Jan, Maria\"\",") + "\"");

            Assert.Equal("ZY", data.Seria);
            Assert.Equal("Jan, Maria", data.ImieUbezpieczonego);
            Assert.Equal(new DateTime(2024, 3, 15), data.DataKoncaNiezdolnosci);
            Assert.Null(data.DataPoczatkuPobytuWSzpitalu);
            Assert.Equal("Wystawione", data.StatusZaswiadczenia);
            // A line with too few fields yields null rather than an exception.
            Assert.Null(service.GetEzlaFromCSVLine("ZY,1234567"));
        }

        [Fact]
        public void FileIsAcceptedOnlyForTheCompanysTaxNumberOrPesel()
        {
            var service = EzlaTestStart.Start().Resolve<IEzlaService>();

            // Payer type 1 matches the company NIP and type 2 matches its PESEL. Type 3 fails even
            // with the NIP's digits, so the type decides which company identifier is compared.
            Assert.True(service.ValidateFirm(new[] { Line("1", "123-456-32-18") }));
            Assert.True(service.ValidateFirm(new[] { Line("2", "70010112345") }));
            Assert.False(service.ValidateFirm(new[] { Line("1", "9999999999") }));
            Assert.False(service.ValidateFirm(new[] { Line("3", "1234563218") }));
            // Unlike GetEzlaFromCSVLine, ValidateFirm lets a short line throw
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => service.ValidateFirm(new[] { "ZY,1234567" }));
        }

        [Fact]
        public void CancelledArchivedAndBackdatedCertificatesAreSkippedWhateverTheirCase()
        {
            var service = EzlaTestStart.Start().Resolve<IEzlaService>();

            // Status matching ignores case, and the backdated status is matched as its whole
            // phrase.
            Assert.True(service.IsSkippedStatus("anulowane"));
            Assert.True(service.IsSkippedStatus("Archiwalne"));
            Assert.True(service.IsSkippedStatus("wsteczne do wyjaśnienia"));
            Assert.False(service.IsSkippedStatus("Wystawione"));
        }

        [Fact]
        public void SourceIsTheServiceOrTheFilesAndNothingWithoutPaths()
        {
            var container = EzlaTestStart.Start();
            // The API address is stored before the factory is resolved. Below, IsAPIRequest picks
            // the API reader even when file paths are also given.
            container.Resolve<ISettingsSafe>().SetStringData(0, SettingsType.EzlaApiURL, "https://127.0.0.1:9/raporty", true);
            var factory = container.Resolve<IEzlaSourceReaderFactory>();

            Assert.IsType<EzlaApiDataReader>(factory.GetSourceDataReader(new EzlaSourceDataParameters { IsAPIRequest = true, Paths = new List<string> { "a.csv" } }));
            Assert.IsType<EzlaFilesDataReader>(factory.GetSourceDataReader(new EzlaSourceDataParameters { Paths = new List<string> { "a.csv" } }));
            // With neither the API flag nor any paths, reading yields an empty result instead of
            // failing.
            Assert.Empty(container.Resolve<IEzlaDataProcessingService>().ReadSourceData(new EzlaSourceDataParameters()));
        }

        [Fact]
        public void LoaderMeetsTheMainFrameUntilItIsTakenOff()
        {
            var container = EzlaTestStart.Start();
            int resolved = 0;
            // Counting repository creations is how the test sees whether a main-frame event made
            // the loader do its work.
            container.RegisterFactory<IEzlaRepository>(c => { resolved++; return new EzlaRepository(); });
            var frame = (AdministrationStateManager)container.Resolve<IAdministrationStateManager>();

            frame.RaiseShowMainFrame();
            // AddServiceToInitialize(false) takes the loader off the event, so the second raise
            // creates nothing and the count stays at one.
            container.Resolve<IEzlaLoader>().AddServiceToInitialize(false);
            frame.RaiseShowMainFrame();

            Assert.Equal(1, resolved);
        }

        [Fact]
        public void ImportWindowIsLockedUntilReleased()
        {
            var container = EzlaTestStart.Start();
            var locks = container.Resolve<IImportLockService>();

            // The first LockImport takes the lock and the second is refused.
            // ReleaseOpenImportWindowLock on the UI service frees it, so the UI service and
            // IImportLockService share one lock.
            Assert.True(locks.LockImport());
            Assert.False(locks.LockImport());
            container.Resolve<IEzlaUIService>().ReleaseOpenImportWindowLock();
            Assert.True(locks.LockImport());
        }
    }
}
