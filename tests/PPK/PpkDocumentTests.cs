/*
 * Tests PPK document building, saving and sending through PrepareDateToSend and the payments view
 * models, over a PpkHost or a full test container. Helpers serialize documents with XmlSerializer
 * the way PpkFile.FileXml holds them, build participants and construct PrepareDateToSend from host
 * services. ViewServices is registered into each view model's service container: it runs
 * dispatcher work at once, answers the save dialog with a fixed path, and records every message
 * box text in a list that tests assert on. The cases cover resaving a historical file, an API
 * rejection, writing a month's contributions with their transfer, transfer payments, missing
 * employer data and documents with no positive contribution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;
using PpkDocument = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Tests.PPK
{
    public class PpkDocumentTests
    {
        private readonly PpkHost host = new PpkHost();
        /// <summary>
        /// Receives every message box text shown through ViewServices; an empty list means the flow
        /// showed nothing.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// Produces the XML text that a stored PpkFile keeps in FileXml.
        /// </summary>
        private static string Xml(PpkDocument document)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(PpkDocument)).Serialize(writer, document);
            return writer.ToString();
        }

        /// <summary>
        /// The employee's basic amount goes into UCZ_WAR_POD; 0 gives a participant with no
        /// positive contribution.
        /// </summary>
        private static UCZESTNIK Participant(string id, double employeeBasic)
        {
            return new UCZESTNIK { ID_KADRY = id, IMIE = "Anna", NAZWISKO = "Nowak", OBYW = "PL", NR_PESEL = "90010112345", SKLADKA = new SKLADKA { UCZ_WAR_POD = employeeBasic } };
        }

        /// <summary>
        /// A new instance on each call, built over this test's host; the null arguments are
        /// services these tests do not reach.
        /// </summary>
        private PrepareDateToSend Prepare()
        {
            return new PrepareDateToSend(host.Sql, host.Get<IPpkParticipantRepository>(), host.Get<IPpkRecivedDataRepository>(), host.Get<IPpkFileRepository>(),
                host.Get<IPpkContributionRepository>(), host.Get<IPPKParticipantDateRepository>(), null, host.Settings, host.SettingsService, null, null, null,
                host.Get<ILoginService>(), host.Get<IEmployeeMgr>(), host.Get<ICppEmployeeMgr>(), host.Hr, host.Get<IEventMgr>(), host.ApiPlugins);
        }

        [Fact]
        public void HistoricalDocumentIsSavedAgainAsXmlWithoutItsEmptyContributions()
        {
            // The NIP is given with dashes; the saved file is expected to hold only its digits.
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "123-456-32-18" });
            foreach (var id in new[] { 7, 8 })
            {
                // Both employees need a participant record for the historical view model to list
                // them.
                host.Get<IPpkParticipantRepository>().SavePpkParticipant(new PpkParticipant(), id);
            }

            var file = new PpkDocument { DANE_UCZESTNIKA = new List<UCZESTNIK> { Participant("7", 12.5), Participant("8", 0) } };
            int documentId = host.Get<IPpkFileRepository>().SavePpkFile(new PpkFile { DateOfDocument = new DateTime(2024, 3, 10), FileXml = Xml(file) });
            // A unique temporary path per run, so repeated runs do not read an old file.
            string path = Path.Combine(Path.GetTempPath(), "ppk-" + Guid.NewGuid().ToString("N") + ".xml");

            var vm = ViewModelSource.Create(() => new GenerateHistoricalPaymentsViewModel(documentId, Prepare(), host.Sql, host.Get<ILoginService>(),
                host.Get<IEmployeeMgr>(), host.Get<ICppEmployeeMgr>(), host.Hr, host.Get<IEventMgr>(), host.Get<IPpkParticipantRepository>(), null,
                host.Get<IPpkRecivedDataRepository>(), host.Settings, host.SettingsService, host.ApiPlugins, false));
            // ViewModelSource proxies implement ISupportServices; the view model looks up its
            // dialog, dispatcher, grid and message services in this container.
            var services = ((ISupportServices)vm).ServiceContainer;
            services.RegisterService(new ViewServices(path, messages));
            vm.Loaded();
            // SpinUntil returns false after 10 seconds without throwing, so a load that never
            // finishes shows up in the assertions.
            SpinWait.SpinUntil(() => !vm.WaitShow, 10000);
            vm.SaveFile();

            // Both employees are displayed, although only employee 7, whose amount is positive,
            // reaches the saved file.
            Assert.Equal(new[] { 7, 8 }, vm.ContributionsToDisplay.Select(x => x.ID_KADRY));
            Assert.True(vm.DialogResult);
            var saved = (PpkDocument)new XmlSerializer(typeof(PpkDocument)).Deserialize(new StringReader(File.ReadAllText(path)));
            // "123-456-32-18" has become "1234563218".
            Assert.Equal("1234563218", saved.PRACODAWCA.NIP);
            Assert.Equal("7", saved.DANE_UCZESTNIKA.Single().ID_KADRY);
            Assert.Empty(messages);
        }

        /// <summary>
        /// The document re-sent through the institution's connection, which rejects its
        /// contributions with an error naming no employee.
        /// </summary>
        [Fact]
        public void HistoricalDocumentResentWithItsContributionsRejectedShowsTheRejection()
        {
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "1234563218" });
            host.Get<IPpkParticipantRepository>().SavePpkParticipant(new PpkParticipant(), 7);
            var file = new PpkDocument { DANE_UCZESTNIKA = new List<UCZESTNIK> { Participant("7", 12.5) } };
            int documentId = host.Get<IPpkFileRepository>().SavePpkFile(new PpkFile { DateOfDocument = new DateTime(2024, 3, 10), FileXml = Xml(file) });

            var vm = ViewModelSource.Create(() => new GenerateHistoricalPaymentsViewModel(documentId, Prepare(), host.Sql, host.Get<ILoginService>(),
                host.Get<IEmployeeMgr>(), host.Get<ICppEmployeeMgr>(), host.Hr, host.Get<IEventMgr>(), host.Get<IPpkParticipantRepository>(), null,
                host.Get<IPpkRecivedDataRepository>(), host.Settings, host.SettingsService, new PpkSettingsTests.ChosenPlugin(host.Container, new RejectingConnection()), true));
            ((ISupportServices)vm).ServiceContainer.RegisterService(new ViewServices(null, messages) { Answer = MessageResult.Yes });
            vm.Loaded();
            SpinWait.SpinUntil(() => !vm.WaitShow, 10000);
            vm.SaveFile();
            // SaveFile sets WaitShow again while the connection is called, so a second wait is
            // needed before checking the outcome.
            SpinWait.SpinUntil(() => !vm.WaitShow, 10000);

            // The last text shown is the message of the ErrorModel thrown by RejectingConnection.
            Assert.Equal("Wpłata odrzucona", messages.Last());
            Assert.False(vm.DialogResult);
        }

        /// <summary>
        /// Its SendContributions throws a ValidationException with code "400" and one error that
        /// names no employee; every other call keeps the base connection's behavior.
        /// </summary>
        private class RejectingConnection : PpkSettingsTests.Connection
        {
            public override string SendContributions(ContributionsList contributions) =>
                throw new ValidationException("400", new List<ErrorModel> { new ErrorModel { Message = "Wpłata odrzucona" } });
        }

        [Fact]
        public void MonthsContributionsAreWrittenToTheFileAndSavedWithTheirTransfer()
        {
            // A full container from the eZLA test start, instead of PpkHost, so the view model's
            // many dependencies can be resolved.
            var container = PrilaDex.Tests.eZLA.EzlaTestStart.Start();
            // Under Mono the container cannot build the plug-in service (its signature names a WPF type).
            container.RegisterInstance(new ApiPluginService(container));
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new PrilaDex.Users.Interfaces.DTO.User { Login = "kadry" });
            // Cast to the concrete class so result rows can be registered by procedure name.
            var sql = (StoredProcedureManager)container.Resolve<PrilaDex.Payroll.Interfaces.IStoredProcedureManager>();
            sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "1234563218" });
            // One row for employee 7 with employee 20 and employer 15.
            sql.Register("[KD].[kd_PPK_GetContributions]", new SKLADKA { ID_KIP = 7, IdOkresu = 1, UCZ_WAR_POD = 20, FIR_WAR_POD = 15 });
            var writer = new StringWriter();
            new XmlSerializer(typeof(UCZESTNIK)).Serialize(writer, Participant("7", 0));
            // A registered participant whose stored XML has a zero amount; the document's amount
            // comes from the contribution rows above.
            container.Resolve<IPpkParticipantRepository>().SavePpkParticipant(new PpkParticipant { Status = ParticipantStatusType.Register, ParticipantXml = writer.ToString() }, 7);
            var prepare = container.Resolve<IPrepareDateToSend>();
            var month = new DateTime(2024, 3, 1);
            var employees = new List<int> { 7 };
            // Prepares the month's document for period 1 and employee 7. The rows it returns
            // through the out parameter are handed to the view model together with the document.
            var document = ((PrepareDateToSend)prepare).ContributionToSend(out _, out _, out var rows, month, new List<int> { 1 }, employees, employees);
            string path = Path.Combine(Path.GetTempPath(), "ppk-" + Guid.NewGuid().ToString("N") + ".xml");

            // The view model as the generate-payments view creates it with what the UI service is handed.
            var vm = ViewModelSource.Create(() => new GeneratePaymentsViewModel(sql, prepare, null, rows, document, month, employees,
                container.Resolve<IPpkFileRepository>(), container.Resolve<IPpkParticipantRepository>(),
                container.Resolve<IPPKParticipantDateRepository>(), container.Resolve<IPpkContributionRepository>(),
                container.Resolve<IPpkContributionTransferRepository>(), container.Resolve<IPpkContributionCorrectionRepository>(),
                container.Resolve<IPpkContributionCorrectionSentRepository>(), container.Resolve<IPpkContributionCorrectionAccountRepository>(),
                container.Resolve<IPpkRecivedDataRepository>(), container.Resolve<ApiPluginService>(), container.Resolve<IRefundToDisplay>(),
                container.Resolve<PrilaDex.Payroll.Interfaces.ISettingsSafe>(), container.Resolve<IPpkSettingsService>(),
                container.Resolve<ICppEmployeeMgr>(), container.Resolve<PrilaDex.LockService.Interfaces.ILockService>(),
                container.Resolve<ILoginService>(), container.Resolve<IHRMgr>(), container.Resolve<IEventMgr>(), container.Resolve<IPeriodMgr>(),
                container.Resolve<IEmployeeMgr>(), () => false, container.Resolve<PrilaDex.App.Interfaces.IApplicationInfo>(),
                container.Resolve<PrilaDex.Payroll.Interfaces.IKDApplicationInfo>(), false, new PrilaDex.Payroll.Common.BusinessLayer.PPK.ContributionParametr(), null, null));
            ((ISupportServices)vm).ServiceContainer.RegisterService(new ViewServices(path, messages));
            vm.Loaded();
            // No waits are used here, unlike the historical tests; the assertions follow right
            // after SaveFile.
            vm.SaveFile();

            Assert.True(vm.DialogResult);
            Assert.Equal(7, vm.ContributionsToDisplay.Single().ID_KADRY);
            var sent = (PpkDocument)new XmlSerializer(typeof(PpkDocument)).Deserialize(new StringReader(File.ReadAllText(path)));
            // The written file carries the employee basic 20 from the contribution row.
            Assert.Equal(20, sent.DANE_UCZESTNIKA.Single().SKLADKA.UCZ_WAR_POD);
            var file = (PpkFile)((PpkFileRepository)container.Resolve<IPpkFileRepository>()).Rows.Single();
            Assert.Equal(FileStatusType.Generated, file.Status);
            // The monthly payment is 20 + 15 = 35, stored on the contribution row linked to the
            // generated file.
            Assert.Equal(35, ((PpkContributionRepository)container.Resolve<IPpkContributionRepository>()).Rows.Single(x => x.IdDocument == file.Id).WplataMiesieczna);
            var transfer = ((PpkContributionTransferRepository)container.Resolve<IPpkContributionTransferRepository>()).Rows.Single();
            // One transfer of the same 35, tied to the same file.
            Assert.Equal(35, transfer.Amount);
            Assert.Equal(file.Id, transfer.DocumentId);
            Assert.Empty(messages);
        }

        [Fact]
        public void TransferPaymentsAreGeneratedForTheParticipantWithTheInvalidOnesReported()
        {
            ((LoginService)host.Get<ILoginService>()).LogOn(new PrilaDex.Users.Interfaces.DTO.User { Login = "kadry" });
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "1234563218" });
            var writer = new StringWriter();
            new XmlSerializer(typeof(UCZESTNIK)).Serialize(writer, Participant("7", 0));
            host.Get<IPpkParticipantRepository>().SavePpkParticipant(new PpkParticipant { Status = ParticipantStatusType.Register, ParticipantXml = writer.ToString() }, 7);
            // Two transfers for employee 7; the second has no paying fund NIP.
            host.Sql.Register("[KD].[kd_PPK_GetTransferPayment]",
                new TRANSFER { ID_KIP = 7, ROW_ID = 1, NUMER_RACHUNKU_PPK_Z = "11112222", PZIF_WYPLACAJACA_NAZWA = "Fundusz", PZIF_WYPLACAJACA_NIP = "5261040828" },
                new TRANSFER { ID_KIP = 7, ROW_ID = 2, NUMER_RACHUNKU_PPK_Z = "33334444", PZIF_WYPLACAJACA_NAZWA = "Fundusz" });

            // Builds only transfer-payment data for employee 7 and returns the document itself.
            var document = (PpkDocument)Prepare().SaveDokumentPPKAsXmlFileOrSendToAPI(new DateTime(2024, 3, 1), out var exportMessages, out var general,
                TypeOfGeneratedData.TransferPayment, new List<int> { 7 });

            // Only the transfer with ROW_ID 1 enters the document; the invalid one is left out.
            Assert.Equal(1, document.DANE_UCZESTNIKA.Single().LISTA_TRANSFEROW.Single().ROW_ID);
            // The left-out transfer is reported as an error about the empty financial-institution
            // NIP.
            Assert.Contains(exportMessages, m => m.Error && m.Details.Contains("NIP instytucji finansowej nie może być pusty!"));
            Assert.Contains(exportMessages, m => ((PrilaDex.Payroll.Common.ApplicationLayer.PPK.ExportMessage)m).TransferPayment);
        }

        [Fact]
        public void NoDocumentIsPreparedWithoutTheEmployersIdentifiers()
        {
            // An employer record with no identifiers filled in.
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA());

            var document = Prepare().SaveDokumentPPKAsXmlFileOrSendToAPI(new DateTime(2024, 3, 1), out _, out var general, TypeOfGeneratedData.FullData);

            // No document is produced, and the general message says why.
            Assert.Null(document);
            Assert.Equal("Nie wszystkie wymagane dane firmy są uzupełnione.", general);
        }

        [Fact]
        public void DocumentWithoutAnyPositiveContributionIsNotWritten()
        {
            var file = new PpkDocument { DANE_UCZESTNIKA = new List<UCZESTNIK> { Participant("8", 0) } };

            // With employee 8's only amount at 0, nothing remains and the result is null.
            Assert.Null(Prepare().RemoveEmptyContribution(file));
        }
    }

    /// <summary>
    /// The services the historical payments view hands its view model: the dispatcher runs at
    /// once, the grid is not redrawn, the save dialog answers the test's path.
    /// </summary>
    public class ViewServices : IDispatcherService, IGridControlSafeUpdateService, ISaveFileDialogService, IMessageBoxService
    {
        /// <summary>
        /// Used for both GetFullFileName and OpenFile; null when the test expects no file to be
        /// written.
        /// </summary>
        private readonly string path;
        /// <summary>
        /// The caller's list, shared so the test can read what was shown.
        /// </summary>
        private readonly List<string> messages;

        public ViewServices(string path, List<string> messages)
        {
            this.path = path;
            this.messages = messages;
        }

        /// <summary>
        /// The dialog settings are kept, but nothing reads them back.
        /// </summary>
        public string DefaultExt { get; set; }

        public string DefaultFileName { get; set; }

        public string Filter { get; set; }

        public int FilterIndex { get; set; }

        /// <summary>
        /// The answer to every question (OK unless the test sets another).
        /// </summary>
        public MessageResult Answer { get; set; } = MessageResult.OK;

        /// <summary>
        /// Runs the action synchronously on the calling thread and returns a completed task, so
        /// work the view model dispatches is finished before BeginInvoke returns.
        /// </summary>
        public System.Threading.Tasks.Task BeginInvoke(Action action)
        {
            action();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Both update calls do nothing, because there is no grid to redraw.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        /// <summary>
        /// Always reports that the dialog was confirmed.
        /// </summary>
        public bool ShowDialog()
        {
            return true;
        }

        public string GetFullFileName()
        {
            return path;
        }

        /// <summary>
        /// File.Create creates or overwrites the file at path, and the caller owns the returned
        /// stream. A null path makes File.Create throw ArgumentNullException.
        /// </summary>
        public Stream OpenFile()
        {
            return File.Create(path);
        }

        /// <summary>
        /// Records the text and returns Answer whatever buttons or default are asked for.
        /// </summary>
        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            messages.Add(messageBoxText);
            return Answer;
        }
    }
}
