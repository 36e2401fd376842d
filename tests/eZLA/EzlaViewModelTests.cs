/*
 * Drives the eZLA view models, built through DevExpress ViewModelSource, on containers from
 * EzlaTestStart. ImportWindow builds the import view model from resolved services and plugs in a
 * RecordingMessageBox, so a test can read what was shown and choose the answer. The tests cover
 * the missing-licence path, the close prompt over pending certificates, the text and graphic
 * previews reached through an event id, and the password dialog's skip-all and common-password
 * behaviour.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.BusinessLayer;
using PrilaDex.Payroll.eZLA.BusinessLayer.Entities;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.eZLA
{
    public class EzlaViewModelTests
    {
        private static EzlaImportViewModel ImportWindow(IUnityContainer container, RecordingMessageBox messages)
        {
            // ViewModelSource.Create builds the generated POCO subclass, and that subclass is what
            // implements ISupportServices for the cast below.
            var viewModel = ViewModelSource.Create(() => new EzlaImportViewModel(
                container.Resolve<IEzlaDataProcessingService>(), container.Resolve<ILicencingManager>(), container.Resolve<IEzlaSettings>(),
                container.Resolve<IEzlaService>(), container.Resolve<IApplicationInfo>(), container.Resolve<ICppEmployeeMgr>()));
            ((ISupportServices)viewModel).ServiceContainer.RegisterService(messages);
            return viewModel;
        }

        [Fact]
        public void WithoutTheLicenceNothingIsDownloaded()
        {
            var messages = new RecordingMessageBox();
            var viewModel = ImportWindow(EzlaTestStart.Start(), messages);

            // HasLicence is false here, so the button shows exactly one message containing
            // "licencji" and leaves WaitShow off.
            viewModel.GetFromPUEButton();

            Assert.False(viewModel.HasLicence);
            Assert.Contains("licencji", Assert.Single(messages.Messages));
            Assert.False(viewModel.WaitShow);
        }

        [Fact]
        public void ClosingAsksAboutPendingCertificatesAndDropsThemOnNo()
        {
            var container = EzlaTestStart.Start();
            var repository = (EzlaRepository)container.Resolve<IEzlaRepository>();
            // There are three certificates: one pending, one cancelled and one already imported.
            // After a No answer only the imported one remains, so both others are removed.
            var pending = new EzlaData { StatusZaswiadczenia = "Wystawione" };
            var cancelled = new EzlaData { StatusZaswiadczenia = "Anulowane" };
            var imported = new EzlaData { StatusZaswiadczenia = "Wystawione", WasImported = true };
            foreach (var data in new[] { pending, cancelled, imported })
            {
                // Saving gives each certificate the Id compared at the end of the test.
                repository.SaveEzlaData(data, string.Empty, EzlaEntityType.ez_zla_csv);
            }
            var item = new EzlaDataToImport { eZLAData = new ObservableCollection<IEzlaData> { pending, cancelled, imported } };
            // With Cancel the window stays open and the repository keeps all three certificates.
            var messages = new RecordingMessageBox { Answer = MessageResult.Cancel };
            var viewModel = ImportWindow(container, messages);
            viewModel.EZLAItemsToImport = new ObservableCollection<IEzlaDataToImport> { item };

            Assert.False(viewModel.CanCloseWindow());
            Assert.Equal(3, repository.Certificates.Count);

            // With No the window may close and the certificates not yet imported are deleted.
            messages.Answer = MessageResult.No;
            Assert.True(viewModel.CanCloseWindow());
            Assert.Equal(new[] { imported.Id }, repository.Certificates.Select(c => c.Id));
        }

        [Fact]
        public void PreviewShowsTheSourceOfTheEventsCertificate()
        {
            var container = EzlaTestStart.Start();
            var repository = container.Resolve<IEzlaRepository>();
            var data = new EzlaData();
            // As EzlaService stores a certificate read from a CSV line (its import step names WPF types).
            repository.SaveEzlaData(data, "ZY,1234567", EzlaEntityType.ez_zla_csv);
            // Links the certificate's id to event 42, and the preview finds the certificate
            // through that event.
            repository.SaveEzlaIdEventId(new EzlaIdEventId(data.Id, 42));
            var service = container.Resolve<IEzlaService>();

            var preview = ViewModelSource.Create(() => new EzlaDataPreviewViewModel(service) { EzlaOriginalData = service.GetEzlaOriginalDataForEvent(42) });

            Assert.Equal("ZY,1234567", preview.EzlaOriginalData.OriginalData);
            // Both headers start visible. Hiding the CSV header also hides the text-block header,
            // so the text-block header follows the CSV one.
            Assert.True(preview.IsCheckHeaderVisible);
            Assert.True(preview.IsTextblockHeaderVisible);
            preview.IsCsvHeaderVisible = false;
            Assert.False(preview.IsTextblockHeaderVisible);
            // An event with no linked certificate gives null.
            Assert.Null(service.GetEzlaOriginalDataForEvent(43));
        }

        [Fact]
        public void GraphicPreviewShowsTheFieldsOfTheEventsCertificate()
        {
            var container = EzlaTestStart.Start();
            var repository = container.Resolve<IEzlaRepository>();
            var service = container.Resolve<IEzlaService>();
            // The XML source is stored under another entity type, and the graphic preview renders
            // its fields as HTML table cells.
            repository.SaveEzlaData(new EzlaData(), "<dokumentyEzla><daneUbezpieczonego><identyfikator><typ>PESEL</typ><wartosc>80010112345</wartosc></identyfikator>"
                + "<imie>Anna</imie><nazwisko>Nowak</nazwisko></daneUbezpieczonego><daneDokumentu><seria>ZY</seria><numer>1234567</numer><status>Wystawione</status>"
                + "<okresZwolnienia><dataOd>2026-03-02</dataOd><dataDo>2026-03-06</dataDo></okresZwolnienia><okresWSzpitalu/><kodChorobyB>B</kodChorobyB></daneDokumentu></dokumentyEzla>",
                EzlaEntityType.ez_zla_odebraneWyszukanieWExe);
            // The literal 1 relies on this being the first certificate saved in a fresh
            // repository.
            repository.SaveEzlaIdEventId(new EzlaIdEventId(1, 42));

            var html = ViewModelSource.Create(() => new EzlaGraphicPreviewViewModel(service, container.Resolve<IEzlaUIService>(), container.Resolve<IHelpOnline>())).UpdateAndGetViewEZLA(42);

            // Series and number are joined with a space, and so are first and last name. The
            // period is shown as "start - end".
            foreach (var cell in new[] { "<td>ZY 1234567</td>", "<td>Anna Nowak</td>", "<th>PESEL</th>", "<td>80010112345</td>", "<td>2026-03-02 - 2026-03-06</td>", "<td>B</td>" })
            {
                Assert.Contains(cell, html);
            }
        }

        [Fact]
        public void SkipAllFollowsTheRowsAndACommonPasswordGoesToEveryRow()
        {
            // Two rows, neither of them skipped, each with its own password.
            var rows = new List<IZusReportPassword> { new ZusReportPassword(new ZusReport(), "a", false), new ZusReportPassword(new ZusReport(), "b", false) };
            var dialog = ViewModelSource.Create(() => new EzlaPasswordDialogViewModel(rows, null));

            // IsSkipAll is pushed down to every row. Unskipping one row clears it, and it comes
            // back once all rows skip again.
            dialog.IsSkipAll = true;
            Assert.All(rows, r => Assert.True(r.SkipProcessing));
            rows[0].SkipProcessing = false;
            Assert.False(dialog.IsSkipAll);
            Assert.True(rows[1].SkipProcessing);
            rows[0].SkipProcessing = true;
            Assert.True(dialog.IsSkipAll);

            // On CloseWindow the common password is copied into every row and DialogResult becomes
            // true.
            dialog.IsCommonPassword = true;
            dialog.CommonPassword = "wspolne";
            dialog.CloseWindow();
            Assert.All(rows, r => Assert.Equal("wspolne", r.Password));
            Assert.True(dialog.DialogResult);
        }
    }
}
