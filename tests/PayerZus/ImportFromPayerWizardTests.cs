/*
 * Drives the pages of the import wizard for the payer database: file access, SQL server, payer
 * list and employee list. It puts them inside a minimal WizardViewModel and shares one
 * ImportFromPayerData model between them. PayerDatabase holds rows per table name and records each
 * query text with its parameters. PayerConnectionOnRows sends the queries of the connection
 * service to those rows after the base class has made its connection. The tests check three
 * things: validation errors that keep the wizard on its page, which payer is chosen, and how the
 * employee import builds its queries, counts persons and reports duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Services;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PayerZus.BusinessLayer;
using PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson;
using PrilaDex.Payroll.PayerZus.BusinessLayer.Models;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using Stubs.Host;
using Xunit;
using AdminResources = PrilaDex.Administration.ApplicationLayer.Properties.Resources;

namespace PrilaDex.Tests.PayerZus
{
    public class ImportFromPayerWizardTests
    {
        /// <summary>
        /// This company data matches payer B's name, NIP and REGON in the payer test; one test sets
        /// it to null.
        /// </summary>
        private readonly CompanyDataService company = new CompanyDataService { CompanyData = new CompanyData { Name = "Firma", Nip = "5260001246", Regon = "012345678" } };
        /// <summary>
        /// The manager's Employees list receives the imported persons; a test adds a person to it
        /// beforehand to cause a duplicate.
        /// </summary>
        private readonly ImportFromPayerZusManager manager = new ImportFromPayerZusManager();
        /// <summary>
        /// Queries records each query as text (Item1) and parameters (Item2); the tests count them
        /// and check the first parameter.
        /// </summary>
        private readonly PayerDatabase database = new PayerDatabase();
        private readonly PayerConnectionOnRows service;
        private readonly ImportFromPayerData model = new ImportFromPayerData { IsMSSQLEngine = true, MSSQLConnectionData = new MSSQLConnectionData { ServerName = "127.0.0.1", DatabaseName = "Platnik", IntegratedLogging = true } };

        public ImportFromPayerWizardTests()
        {
            // The service is built here because a field initializer cannot use another instance
            // field such as database.
            service = new PayerConnectionOnRows(database);
        }

        [Fact]
        public void AccessPageRefusesAMissingFileAndOneThatDoesNotOpen()
        {
            var access = ViewModelSource.Create(() => new ServerAccessDataPayerViewModel(null, model));
            access.IsVisible = true;
            // The wizard starts on the access page, with the employees page as the next step.
            var wizard = new PagesWizard(access, CreateEmployeesPage());

            // A random name in the temp folder gives a path that does not exist, which is refused
            // with DatabaseAccessNotFound.
            access.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
            Assert.False(wizard.Next());
            Assert.Equal(PayerResource.DatabaseAccessNotFound, access.FilePathError);

            // GetTempFileName creates an empty file: it exists but does not open, so the error
            // changes to AccessConnectionError.
            access.FilePath = Path.GetTempFileName();
            Assert.False(wizard.Next());
            Assert.Same(access, wizard.CurrentPage);
            Assert.Equal(PayerResource.AccessConnectionError, access.FilePathError);
            // The path is still copied into the model even though the step is refused.
            Assert.Equal(access.FilePath, model.AccessConnectionData.FilePath);
        }

        [Fact]
        public void ServerThatDoesNotAnswerKeepsTheUserOnTheServerPage()
        {
            var server = ViewModelSource.Create(() => new ServerMSSQLDataPayerViewModel(null, new DBAdmin(), model));
            server.IsVisible = true;
            var wizard = new PagesWizard(server, CreateEmployeesPage());

            // The test expects no server to answer on this address, so Next must fail.
            server.ServerName = "127.0.0.1";
            Assert.False(wizard.Next());

            Assert.Same(server, wizard.CurrentPage);
            Assert.Equal(AdminResources.ServerConnectionError, server.ServerNameError);
        }

        [Fact]
        public void PayerOfTheCompanyIsChosenAndItsInsuredPersonsComeBySurname()
        {
            database.Add("Platnik", new FirmPayerData { ID_Platnik = 1, ShortName = "A", Name = "Inna", NIP = "1", PayerType = "P" },
                new FirmPayerData { ID_Platnik = 2, ShortName = "B", Name = "Firma", NIP = "5260001246", REGON = "012345678", PayerType = "P" });
            database.Add("Ubezpieczony", new InsuredPersonIdentData { ID_InsuredPerson = 5, Surname = "Zawada" }, new InsuredPersonIdentData { ID_InsuredPerson = 6, Surname = "Adamski" });
            var payers = CreatePayerPage();
            // Building the wizard is enough for the payer page to pick its payer; Next is never
            // called.
            new PagesWizard(payers, CreateEmployeesPage());

            Assert.Equal("B", payers.SelectedPayer.ShortName);
            Assert.Equal("Firma", payers.PayerName);
            Assert.Equal("Platnik", model.MSSQLConnectionData.DatabaseName);

            // The page's next step asks a WPF message box, which Mono can't load: its query is run here.
            Assert.Equal(new[] { "Adamski", "Zawada" }, service.GetInsuredPersonIdentsData(payers.SelectedPayer.ID_Platnik).Select(p => p.Surname));
            // The query for insured persons has a single parameter: the chosen payer's ID_Platnik,
            // 2.
            Assert.Equal(2, database.Queries.Last().Item2.Single().Value);
        }

        [Fact]
        public void WithoutCompanyDataTheFirstPayerIsChosen()
        {
            company.CompanyData = null;
            // Payer A is expected although it comes second in the table rows, so the "first" payer
            // chosen is not simply the first row.
            database.Add("Platnik", new FirmPayerData { ID_Platnik = 1, ShortName = "B", PayerType = "P" }, new FirmPayerData { ID_Platnik = 2, ShortName = "A", PayerType = "F" });
            var payers = CreatePayerPage();
            new PagesWizard(payers, CreateEmployeesPage());

            Assert.Equal("A", payers.SelectedPayer.ShortName);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SelectedInsuredPersonsAreImportedAsEmployeesAndDuplicatesReported(bool sqlServer)
        {
            // Person 5 has a row in every table; person 6 has only its base row.
            database.Add("Ubezpieczony", new InsuredPersonBase { ID = 5 }, new InsuredPersonBase { ID = 6 });
            database.Add("Ubezpieczony", new InsuredPersonAdditionalData { ID_InsuredPerson = 5 });
            database.Add("Adres", new InsuredPersonAddress { ID_InsuredPerson = 5, HouseNumber = "12" });
            database.Add("Ubezpieczenie", new InsuredPersonInsure { ID_InsuredPerson = 5 });
            database.Add("KodPracy", new InsuredPersonWorkCode { ID_InsuredPerson = 5 });
            database.Add("Rodzina", new InsuredPersonFamilyPerson { ID_InsuredPerson = 5 });
            // This existing employee has person 6's PESEL, so person 6 must be reported as a
            // duplicate.
            manager.Employees.Add(new InsuredPerson { InsuredPersonIdentData = new InsuredPersonIdentData { Pesel = "75020254321" } });
            // Payer 2 is the value expected as the first parameter of every query.
            model.ListDatabaseAndPayer.PayersZus = new FirmPayerData { ID_Platnik = 2 };
            model.InsuredPersonsIdentData.Add(new InsuredPersonIdentData { ID_InsuredPerson = 5, Surname = "Zawada", Pesel = "80010112345" });
            model.InsuredPersonsIdentData.Add(new InsuredPersonIdentData { ID_InsuredPerson = 6, Surname = "Adamski", Pesel = "75020254321" });
            // The theory runs once over SQL Server and once over Access; both paths end with
            // queries on the same rows.
            if (sqlServer)
            {
                service.CreateConnection(model.MSSQLConnectionData);
            }
            else
            {
                service.CreateConnection(new AccessConnectionData { FilePath = "Platnik.mdb" });
            }
            var employees = CreateEmployeesPage();
            // Insurance and family data are switched on so those tables are read as well.
            employees.InsuranceData = employees.FamilyData = true;
            var wizard = new PagesWizard(employees);

            // Both persons from the model's list start out selected.
            Assert.Equal(2, employees.SelectedEmpolyees.Count);
            Assert.True(wizard.Next());

            // Person 5 is the only one imported, so it is the last employee in the list.
            var saved = manager.Employees.Last();
            Assert.Equal("12", saved.ListInsuredPersonAddress.Cast<InsuredPersonAddress>().Single().HouseNumber);
            Assert.NotNull(saved.InsuredPersonAdditionalData);
            Assert.NotNull(saved.InsuredPersonInsure);
            Assert.NotNull(saved.InsuredPersonWorkCode);
            Assert.Single(saved.ListInsuredPersonFamilyPerson);
            // Six queries in all, each with payer 2 as its first parameter.
            Assert.Equal(6, database.Queries.Count);
            Assert.All(database.Queries, q => Assert.Equal(2, q.Item2[0].Value));
            // SQL Server passes the chosen ids through a #SelectedPeyersIds table, while Access
            // writes them inline as IN (5, 6).
            Assert.All(database.Queries, q => Assert.Contains(sqlServer ? "#SelectedPeyersIds" : "IN (5, 6)", q.Item1));
            Assert.Equal(1, model.ImportedInsuredPersonsCount);
            Assert.Equal(1, model.NotImportedInsuredPersonsCount);
            Assert.Equal(6, model.NotImportedInsuredPersonsIdentData.Single().ID_InsuredPerson);
            Assert.Equal(StatusCodes.DuplicatedEmployee, model.NotImportedInsuredPersonsIdentData.Single().StatusDescription);
        }

        [Fact]
        public void HundredPersonsFromAccessAreImportedInOnePack()
        {
            var ids = Enumerable.Range(1, 100).ToList();
            database.Add("Ubezpieczony", ids.Select(id => new InsuredPersonBase { ID = id }).ToArray());
            model.ListDatabaseAndPayer.PayersZus = new FirmPayerData { ID_Platnik = 2 };
            // "80010" plus the id padded to six digits gives each person a unique 11-digit PESEL,
            // for example id 7 gives "80010000007", so none counts as a duplicate.
            ids.ForEach(id => model.InsuredPersonsIdentData.Add(new InsuredPersonIdentData { ID_InsuredPerson = id, Pesel = "80010" + id.ToString("D6") }));
            service.CreateConnection(new AccessConnectionData { FilePath = "Platnik.mdb" });
            var employees = CreateEmployeesPage();

            Assert.True(new PagesWizard(employees).Next());

            Assert.Equal(100, model.ImportedInsuredPersonsCount);
            Assert.Equal(0, model.NotImportedInsuredPersonsCount);
            // None of the queries may contain an empty id list.
            Assert.DoesNotContain(database.Queries, q => q.Item1.Contains("IN ()"));
        }

        [Fact]
        public void WithoutPayerTheWizardStays()
        {
            // No payer rows are added, so the page has no payer to choose.
            var payers = CreatePayerPage();
            var wizard = new PagesWizard(payers, CreateEmployeesPage());

            Assert.False(wizard.Next());

            Assert.Same(payers, wizard.CurrentPage);
            Assert.Equal(PayerResource.PayerNotSet, payers.SelectedPayerError);
        }

        [Fact]
        public void TrialImportReadsOnlyBaseDataAndLeavesTheDocumentOut()
        {
            service.CreateConnection(model.MSSQLConnectionData);
            database.Add("Ubezpieczony", new InsuredPersonBase { ID = 5 }, new InsuredPersonBase { ID = 7 });
            database.Add("Adres", new InsuredPersonAddress { ID_InsuredPerson = 5 });
            var ident = new InsuredPersonIdentData { ID_InsuredPerson = 5, Pesel = "80010112345", TypeOfDocument = "1", SeriesNumberOfDocument = "ABC123456" };

            // The ident list names only person 5, while the base table also has person 7.
            var persons = service.GetInsuredPersons(new List<IInsuredPersonIdentData> { ident }, 1, true, true, true, true);

            // Only the base table is read; the address row of person 5 is never queried.
            Assert.Single(database.Queries);
            Assert.Equal(2, persons.Count);
            // The returned person gets a copy of the ident data, and the document series is not
            // carried into it.
            Assert.NotSame(ident, persons[0].InsuredPersonIdentData);
            Assert.Null(persons[0].InsuredPersonIdentData.SeriesNumberOfDocument);
            Assert.Empty(persons[0].ListInsuredPersonAddress);
            // Person 7 has base data but is not in the ident list, so its ident data is null.
            Assert.Null(persons[1].InsuredPersonIdentData);
        }

        private PayerListViewModel CreatePayerPage()
        {
            // The page is given a single database name, "Platnik", which the payer test expects to
            // stay in the connection data.
            model.ListDatabaseAndPayer.ListDatabases = new List<string> { "Platnik" };
            var page = ViewModelSource.Create(() => new PayerListViewModel(null, model, service, company));
            page.IsVisible = true;
            return page;
        }

        private EmployeesListViewModel CreateEmployeesPage()
        {
            // Each call creates a new page over the shared model, manager and service.
            return ViewModelSource.Create(() => new EmployeesListViewModel(null, model, manager, service, new LicencingManager()));
        }

        /// <summary>
        /// The connection service on the rows of the payer database stand-in.
        /// </summary>
        private class PayerConnectionOnRows : PayerConnectionService, IPayerConnectionService
        {
            private readonly IDbConnectionService rows;

            public PayerConnectionOnRows(IDbConnectionService rows)
            {
                this.rows = rows;
            }

            /// <summary>
            /// Hiding with new only applies through this type or through the
            /// IPayerConnectionService that the class lists again; the base class makes its
            /// connection first, and then the queries are sent to the rows.
            /// </summary>
            public new void CreateConnection(IMSSQLConnectionData connectionData)
            {
                base.CreateConnection(connectionData);
                DbConnectionService = rows;
            }

            public new void CreateConnection(IAccessConnectionData connectionData)
            {
                base.CreateConnection(connectionData);
                DbConnectionService = rows;
            }
        }

        /// <summary>
        /// A wizard of the given pages.
        /// </summary>
        private class PagesWizard : WizardViewModel
        {
            /// <summary>
            /// The pages run in the order given, and Init is called only after they are set.
            /// </summary>
            public PagesWizard(params WizardPageViewModel[] pages)
                : base(null)
            {
                Pages = new ObservableCollection<WizardPageViewModel>(pages);
                Init();
            }

            /// <summary>
            /// The wizard is never shown, so an empty product name and version are enough.
            /// </summary>
            public override string ProductName => string.Empty;

            public override string ProductVersion => string.Empty;
        }
    }
}
