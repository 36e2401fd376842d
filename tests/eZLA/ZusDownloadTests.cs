/*
 * Runs the ZUS report download against a ZusReportServer that serves password-protected zip
 * reports. The constructor accepts a server certificate only if its hash equals the test server's.
 * It also stores the API address, the account, the zip password, the report file name and the last
 * synchronization date in ISettingsSafe. Dispose removes the certificate hook and stops the
 * server. One test downloads through the processing service and checks what is stored and the new
 * date. The other builds ZusReportService with an IEzlaUIService that cancels the password
 * question.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using DevExpress.Mvvm;
using ICSharpCode.SharpZipLib.Zip;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.eZLA.ApplicationLayer;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Stubs.Host;
using Stubs.Zus;
using Xunit;

namespace PrilaDex.Tests.eZLA
{
    public class ZusDownloadTests : IDisposable
    {
        private const string Nip = "1234563218";
        private readonly ZusReportServer server = new ZusReportServer("kadry@firma.pl", "haslo-pue", "<zus-api-user>", "<zus-api-password>");
        private readonly IUnityContainer container = EzlaTestStart.Start();
        /// <summary>
        /// Three days back, so the report from one day ago is newer and the one from five days ago
        /// is older.
        /// </summary>
        private readonly DateTime lastSync = DateTime.Now.AddDays(-3);

        public ZusDownloadTests()
        {
            // ServicePointManager is process-wide, so Dispose clears this callback again and it
            // does not reach other tests.
            ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, errors) => certificate.GetCertHashString() == server.Certificate.GetCertHashString();
            var safe = container.Resolve<ISettingsSafe>();
            safe.SetStringData(0, SettingsType.EzlaApiURL, server.Url, true);
            safe.SetStringData(0, SettingsType.EzlaEmail, "kadry@firma.pl", true);
            safe.SetStringData(0, SettingsType.EzlaPassword, "haslo-pue", true);
            // Reports zipped with this password open without a question; a report zipped with
            // another password triggers the password dialog.
            safe.SetStringData(0, SettingsType.PasswordEncryptPassword, "zip-1", true);
            safe.SetStringData(0, SettingsType.EzlaPueReportFileName, "raport.xml", false);
            safe.Put_Data(0, SettingsType.EzlaLastSynchronize, lastSync);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            server.Dispose();
        }

        private static byte[] Zip(string password, string payerNip)
        {
            // A minimal report whose payer NIP is later looked for in the stored content.
            var report = "<raportEzla><daneRaportu><platnik><nip>" + payerNip + "</nip></platnik><typRaportu>1</typRaportu></daneRaportu></raportEzla>";
            var zip = new MemoryStream();
            // Disposing the ZipOutputStream finishes the archive. It also closes the MemoryStream,
            // but ToArray still works on a closed MemoryStream.
            using (var output = new ZipOutputStream(zip) { Password = password })
            {
                output.PutNextEntry(new ZipEntry("raport.xml"));
                var bytes = Encoding.UTF8.GetBytes(report);
                output.Write(bytes, 0, bytes.Length);
            }

            return zip.ToArray();
        }

        [Fact]
        public void ReportsSinceTheLastDownloadAreStoredUnzippedAndTheDateMoves()
        {
            // One report is newer than lastSync and one is older; only one of them ends up stored.
            server.Reports.Add(Tuple.Create(Nip, DateTime.Now.AddDays(-1), Zip("zip-1", Nip)));
            server.Reports.Add(Tuple.Create(Nip, DateTime.Now.AddDays(-5), Zip("zip-1", Nip)));

            var result = container.Resolve<IEzlaDataProcessingService>().ReadSourceData(new EzlaSourceDataParameters { IsAPIRequest = true });

            // These reports hold no certificates, so nothing is returned. The effect shows in the
            // repository and in the date instead.
            Assert.Empty(result);
            var request = Assert.Single(server.Requests);
            // The single request carries the company NIP without its dashes, as in the Nip
            // constant.
            Assert.Equal(Nip, request.Item2);
            var stored = Assert.Single(((ZusReportsRepository)container.Resolve<IZusReportsRepository>()).Reports);
            Assert.Contains("<nip>" + Nip + "</nip>", stored.ContentData);
            // After a successful download, LastSynchronize moves past the old date.
            Assert.True(container.Resolve<IEzlaSettings>().LastSynchronize > lastSync);
        }

        [Fact]
        public void CancellingThePasswordQuestionDropsTheDownload()
        {
            // This report is zipped with a password other than the stored one, so extraction fails
            // and the password question is asked.
            server.Reports.Add(Tuple.Create(Nip, DateTime.Now.AddDays(-1), Zip("inne", Nip)));
            var passwords = new AskedPasswords();
            var service = new ZusReportService(container.Resolve<IZusReportsRepository>(), container.Resolve<IEzlaSettings>(), container.Resolve<ICompanyDataService>(),
                container.Resolve<IEzlaService>(), null, container.Resolve<IApplicationInfo>(), passwords);

            // A cancelled question makes GetEzlaDataToImport return null. Nothing is stored and
            // LastSynchronize keeps its old value.
            Assert.Null(service.GetEzlaDataToImport());
            var asked = Assert.Single(passwords.Asked);
            // The row handed to the dialog comes with an empty password, waiting to be filled in.
            Assert.Equal(string.Empty, asked.Password);
            Assert.Empty(((ZusReportsRepository)container.Resolve<IZusReportsRepository>()).Reports);
            Assert.Equal(lastSync, container.Resolve<IEzlaSettings>().LastSynchronize);
        }

        /// <summary>
        /// The password question, answered with Cancel.
        /// </summary>
        private class AskedPasswords : IEzlaUIService
        {
            public List<IZusReportPassword> Asked { get; } = new List<IZusReportPassword>();

            public bool? ShowEzlaPasswordDialog(List<IZusReportPassword> reportsNotExtracted)
            {
                Asked.AddRange(reportsNotExtracted);
                // Returning false is how this dialog answers Cancel.
                return false;
            }

            /// <summary>
            /// The members the download does not need throw, so any call to them fails the test.
            /// </summary>
            public bool SetOpenImportWindowLock() => throw new NotSupportedException();

            public void ReleaseOpenImportWindowLock() => throw new NotSupportedException();

            public bool ShowEzlaDataViewDialog(long eventId) => throw new NotSupportedException();
        }
    }
}
