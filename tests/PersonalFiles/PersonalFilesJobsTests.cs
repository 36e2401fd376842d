/*
 * Runs the payroll personal-files managers, settings and view models against a documents server
 * started in process, and checks both what the calls return and what ends up in the server's
 * lists. Each test instance seeds that server with a firm, one user, five sections, two document
 * types, two statuses, two localizations and one employment status, then refreshes the shared
 * caches so they read this data. It then registers the host services, initializes the payroll
 * module, sets session id 5, logs the payroll user on and saves the administrator connection to
 * the server. Dispose stops the server and refreshes the caches again, so the next test's caches
 * do not keep this server's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm.POCO;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.Client;
using PrilaDex.Administration.Interfaces;
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Notifications.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Events;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;
using Cache = PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using Group = PersonalFilesApi.BusinessModel.Group;

namespace PrilaDex.Tests.PersonalFiles
{
    /// <summary>
    /// The personal-files jobs through the payroll start's registrations, against a documents
    /// server (stand-in) started per test. One class: the caches are process-wide.
    /// </summary>
    public class PersonalFilesJobsTests : IDisposable
    {
        /// <summary>
        /// Payroll-side id of the seeded server user; the same id is passed to LogOn and used for
        /// the password mapping calls.
        /// </summary>
        private const int PayrollUserId = 3;
        private const long FirmId = 7;
        /// <summary>
        /// A fresh path per instance, and xUnit makes one instance per test, so each test gets its
        /// own server and Dispose stops only that one.
        /// </summary>
        private readonly string url = "http://127.0.0.1:5000/efolder/" + Guid.NewGuid().ToString("N");
        private readonly PersonalFilesServer server;
        private readonly IUnityContainer container = new UnityContainer();

        public PersonalFilesJobsTests()
        {
            server = PersonalFilesServer.Start(url);
            // The dashed NIP is stored as is; NipMatchesWhateverTheSeparators compares it with the
            // digits alone.
            server.Firm = new Firm { Id = FirmId, NIP = "123-456-32-18", Name = "Firma" };
            server.AddUser("kadry", "Start1!", PayrollUserId, "Admin");
            // The index gives the ids, so "A" gets Id 1 and "E" gets Id 5; the types' SectionId
            // values below refer to these ids.
            server.Sections.AddRange(new[] { "A", "B", "C", "D", "E" }.Select((name, i) => new Section { Id = i + 1, Name = name }));
            server.DocumentTypes.AddRange(new[]
            {
                new DocumentType { Id = 10, Name = "Kwestionariusz", ShortName = "KW", SectionId = 1, IsActive = true },
                new DocumentType { Id = 11, Name = "Umowa o pracę", ShortName = "UP", SectionId = 2, IsActive = true },
            });
            // Both statuses and both localizations are needed by the tests that expect the one
            // with Id 2 to be the default.
            server.DocumentStatuses.AddRange(new[] { new DocumentStatus { Id = 1, Name = "Archiwalny" }, new DocumentStatus { Id = 2, Name = "Aktualny" } });
            server.Localizations.AddRange(new[] { new Localization { Id = 1, Name = "Archiwum" }, new Localization { Id = 2, Name = "W firmie" } });
            server.EmploymentStatuses.Add(new EmploymentStatus { Id = 4, Name = "Kandydat" });
            // The caches are process-wide, so they are refreshed only after the server data is
            // complete.
            Cache.Manager.Refresh();

            HostServices.Register(container);
            new PayrollModule(container).Initialize();
            ((SettingsSafe)container.Resolve<ISettingsSafe>()).SetValue(0, SettingsType.PersonalFiles, 1);
            ((SessionData)container.Resolve<ISessionData>()).SessionId = 5;
            ((CMNLibsRunParams)container.Resolve<ICMNLibsRunParams>()).SessionId = 5;
            // The session handed in reports id 5, matching the ids set on the session data and run
            // parameters just above.
            FCommonServer.OpenSession(new Session());
            ((LoginService)container.Resolve<ILoginService>()).LogOn(new PrilaDex.Users.Interfaces.DTO.User { Id = PayrollUserId });
            ((AdministrationStateManager)container.Resolve<IAdministrationStateManager>()).RaiseShowMainFrame();
            // The login here is "Kadry" while the server user is "kadry";
            // SavedSettingsConnectTheAdministratorAndTheCurrentUser expects "kadry" back from the
            // connection.
            container.Resolve<IPersonalFilesSettings>().SetAdminConnectionData(false, url, "Kadry", "Start1!", FirmId);
        }

        public void Dispose()
        {
            // Stops the server by the same unique URL it was started with.
            PersonalFilesServer.Stop(url);
            Cache.Manager.Refresh();
        }

        /// <summary>
        /// Every employee built here has the same name and PESEL and differs only in the id, which
        /// the server gets as its ExternalId.
        /// </summary>
        private static EmplData Employee(int id)
        {
            return new EmplData { id = id, Name1 = "Jan", Surname = "Nowak", Pesel = "80010112345" };
        }

        [Fact]
        public void SavedSettingsConnectTheAdministratorAndTheCurrentUser()
        {
            var connection = container.Resolve<IConnectionManager>();

            Assert.True(connection.IsConnectionActive(true));
            Assert.True(connection.IsConnectionActive());
            Assert.Equal("kadry", connection.GetConnectionLogin());
            // Users[0] is the user seeded in the constructor, so the current payroll user must be
            // mapped to that server user.
            Assert.Equal(server.Users[0].Id, container.Resolve<IUserSettingSynchronization>().GetCurrentUserIdPersonalFiles());
        }

        [Fact]
        public void WrongPasswordIsReportedWithTheServersMessage()
        {
            // "zle" is not the seeded password, so the test fails and the message comes back
            // through the out parameter.
            Assert.False(container.Resolve<IConnectionManager>().TestConnection(out var message, url, "kadry", "zle", FirmId));
            Assert.Equal("Login lub hasło jest nieprawidłowe!", message);
        }

        /// <summary>
        /// An old configuration entry of a type that no longer binds, with a property that
        /// ServiceConnectionData lacks between the login and the address.
        /// </summary>
        [Fact]
        public void OldAdminEntryWithAnUnknownPropertyIsMigratedWhole()
        {
            ((SettingsSafe)container.Resolve<ISettingsSafe>()).SetValue(0, SettingsType.PersonalFiles, 0);
            // The entry holds a Note property between LoginName and ConnectionURL; migration must
            // still carry the URL over, and the "/stare" suffix shows that the value read back
            // came from this entry.
            Lorvomex.Common.DAL.FConfig.DefineEntity("a0636d15-0eca-42cf-8a7c-fca45dcaac8f", new OldConnectionData { LoginName = "kadry", Note = "x", ConnectionURL = url + "/stare" }, Lorvomex.Common.DAL.ConfigEntryScope.WholeApplication);

            container.Resolve<IPersonalFilesSettings>().MigrateConnectionSettings();

            Assert.Equal(url + "/stare", container.Resolve<IPersonalFilesRepository>().ReadAdminConnection().ConnectionURL);
        }

        /// <summary>
        /// Same shape as the old entry: Note is the property that the current connection data type
        /// lacks.
        /// </summary>
        private class OldConnectionData
        {
            public string LoginName { get; set; }
            public string Note { get; set; }
            public string ConnectionURL { get; set; }
        }

        [Fact]
        public void DocumentOfANewEmployeeSynchronizesHimAndTakesTheDefaultStateAndPlace()
        {
            var documents = container.Resolve<IDocumentManager>();
            var employee = Employee(21);
            ((CppEmployeeMgr)container.Resolve<ICppEmployeeMgr>()).Employees.Add(employee);

            // The employee is neither on the server nor flagged yet, so sending a document must
            // first create him there; no status or localization is given, so the defaults apply.
            var sent = documents.SendAndReturnDocument(employee, null, null, new DateTime(2026, 1, 5), 10, null, description: "Kwestionariusz osobowy");
            var found = documents.GetDocuments(new DocumentFilters(employee));

            // The payroll id 21 becomes the server employee's ExternalId, and the employee's Flags
            // are set to the synchronized value.
            Assert.Equal(21, server.Employees.Single().ExternalId);
            Assert.Equal((int)EmployeeFlag.SynchronizedwithDms, employee.Flags);
            Assert.Equal(sent.Id, found.Single().Id);
            // "Aktualny" and "W firmie" both have Id 2; type 10 has SectionId 1, which is section
            // "A".
            Assert.Equal("Aktualny", found.Single().DocumentStatus.Name);
            Assert.Equal("W firmie", found.Single().Localization.Name);
            Assert.Equal("A", found.Single().DocumentType.Section.Name);
        }

        [Fact]
        public void SectionFilterFindsOnlyDocumentsOfItsTypes()
        {
            var documents = container.Resolve<IDocumentManager>();
            var employee = Employee(22);
            // Flagged as synchronized and already on the server, so the two sends below only add
            // documents.
            employee.Flags = (int)EmployeeFlag.SynchronizedwithDms;
            server.Employees.Add(new PersonalFilesApi.BusinessModel.Employee { Id = Guid.NewGuid(), ExternalId = 22 });
            documents.SendDocument(employee, null, null, 10, null);
            documents.SendDocument(employee, null, null, 11, null);

            // Section Id 2 is "B", which holds only type 11, so just the second document matches.
            var filters = new DocumentFilters(employee) { Sections = new List<Section> { new Section { Id = 2 } } };

            Assert.Equal(11, documents.GetDocuments(filters).Single().DocumentTypeId);
        }

        [Fact]
        public void NewDocumentTypeIsFoundByItsShortName()
        {
            var types = container.Resolve<IDocumentTypeManager>();

            Assert.True(types.AddUpdateDocumentType(new DocumentType { Name = "Świadectwo pracy", ShortName = "U_SP", SectionId = 3 }));
            // Reusing the short name "U_SP" is refused, even with a different name.
            Assert.False(types.AddUpdateDocumentType(new DocumentType { Name = "Inne", ShortName = "U_SP" }));

            Assert.Equal(server.DocumentTypes.Single(t => t.ShortName == "U_SP").Id, types.GetDocumetTypeId("U_SP"));
            // An empty short name finds no type.
            Assert.Null(types.GetDocumetTypeId(string.Empty));
        }

        [Fact]
        public void NewServerGetsTheBuiltInTypeOfEachSection()
        {
            // Every type other than the two seeded ones came from the setup, one per section.
            var builtIn = server.DocumentTypes.Where(t => t.Id != 10 && t.Id != 11).ToList();

            // The built-in types must come in section order, A through E.
            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, builtIn.Select(t => server.Sections.Single(s => s.Id == t.SectionId).Name));
            Assert.All(builtIn, t => Assert.True(t.IsActive && t.DocumentTypeDefinition == DocumentTypeDefinition.System));
            // builtIn[2] is the built-in type of section "C".
            Assert.Equal("Dokumenty związane z ustaniem zatrudnienia", builtIn[2].Name);
        }

        [Fact]
        public void TypesGetTheirSectionAndTheDefaultStateIsTheCurrentOne()
        {
            // Type 11 has SectionId 2, so the cached type resolves to section "B".
            Assert.Equal("B", Cache.DocumentTypesCache.Get(container).Single(t => t.Id == 11).Section.Name);
            // Id 2 is picked while it exists; removing it makes Id 1 the default, and with no
            // statuses left the result is 0.
            Assert.Equal(2, Cache.DocumentStatusCache.GetDefaultDocumentStatusId(container));

            server.DocumentStatuses.RemoveAll(s => s.Id == 2);
            // Without a refresh the cache would still return the removed status.
            Cache.Manager.Refresh();
            Assert.Equal(1, Cache.DocumentStatusCache.GetDefaultDocumentStatusId(container));

            server.DocumentStatuses.Clear();
            Cache.Manager.Refresh();
            Assert.Equal(0, Cache.DocumentStatusCache.GetDefaultDocumentStatusId(container));
        }

        [Fact]
        public void SectionChosenInTheFilterDialogReachesTheList()
        {
            // Points the service locator at this container, so code that resolves through it
            // reaches the same registrations.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            var filters = new DocumentFilters();
            // The list and the dialog share one filters object, which is how the dialog's choice
            // reaches the list.
            var list = ViewModelSource.Create(() => new DocumentsListViewModel(filters));
            var dialog = ViewModelSource.Create(() => new DocumentsListFiltersViewModel(container, filters));
            dialog.Loaded();
            // Waits up to five seconds for the dialog to finish loading; SpinUntil returns false
            // on timeout and the test fails.
            Assert.True(SpinWait.SpinUntil(() => !dialog.WaitShow, 5000));

            // Sections[1] is section "B".
            dialog.SelectedSections = new List<object> { server.Sections[1] };
            dialog.CloseWindow();

            Assert.Equal("Filtrowanie po: teczkach", list.DisplayedFilters);
        }

        [Fact]
        public void ConfigurationChecksTheEMailAsItIsTyped()
        {
            var shown = new List<bool>();
            var configuration = ViewModelSource.Create(() => new PersonalFilesConfigurationViewModel(container));
            configuration.SetParameters("Firma", "1234563218", url);
            // Each call to ForceShowErrors adds its argument to the list, so the two email changes
            // below should record true twice.
            configuration.ForceShowErrors = shown.Add;

            // An address ending at "@" is rejected.
            configuration.Email = "kadry@";
            Assert.Equal("Błędny adres e-mail.", configuration.EmailError);

            configuration.Email = "kadry@firma.pl";
            Assert.Equal(string.Empty, configuration.EmailError);
            Assert.Equal(new[] { true, true }, shown);
        }

        [Fact]
        public void CurrentUserChangesHisPassword()
        {
            var viewModel = ViewModelSource.Create(() => new ChangePasswordControlViewModel(container));
            viewModel.OldPassword = "Start1!";
            viewModel.NewPassword1 = viewModel.NewPassword2 = "Nowe2@";

            // The new password must reach the server, the current user's stored password and the
            // administrator connection data.
            Assert.True(viewModel.Save());

            Assert.True(server.CheckPassword(server.Users[0].Id, "Nowe2@"));
            Assert.Equal("Nowe2@", container.Resolve<IUserSettingSynchronization>().GetCurrentUserPasswordPersonalFiles());
            Assert.Equal("Nowe2@", container.Resolve<IPersonalFilesSettings>().GetAdminConnectionData().GetPassword());
        }

        [Fact]
        public void WrongOldPasswordChangesNothing()
        {
            // Stores "Start1!" as the current password first, so "inne" below is a mismatch and
            // the save is refused.
            container.Resolve<IUserSettingSynchronization>().SetNewPasswordForUser(PayrollUserId, "Start1!".ConvertToSecureString(), false);
            var viewModel = ViewModelSource.Create(() => new ChangePasswordControlViewModel(container));
            viewModel.OldPassword = "inne";
            viewModel.NewPassword1 = viewModel.NewPassword2 = "Nowe2@";

            Assert.False(viewModel.Save());

            Assert.True(server.CheckPassword(server.Users[0].Id, "Start1!"));
            // The refusal is shown through the message service, which keeps every message text.
            Assert.Contains("Stare hasło nieprawidłowe.", ((MessageService)container.Resolve<IShowMessage>()).Messages);
        }

        [Fact]
        public void ResetPasswordMustBeChangedAtFirstUse()
        {
            var users = container.Resolve<IUserSettingSynchronization>();

            // Passing true marks the password as one that must be changed at first use.
            users.SetNewPasswordForUser(PayrollUserId, "Reset9#".ConvertToSecureString(), true);

            Assert.True(users.IsFirstPassword());
            Assert.Equal("Reset9#", users.GetCurrentUserPasswordPersonalFiles());
        }

        [Fact]
        public void NipMatchesWhateverTheSeparators()
        {
            var company = container.Resolve<ICompanyManager>();

            // The firm's NIP is "123-456-32-18"; with the dashes ignored it equals "1234563218",
            // while a changed last digit does not match.
            Assert.True(company.IsNipOk(url, "kadry", "Start1!", FirmId, "1234563218"));
            Assert.False(company.IsNipOk(url, "kadry", "Start1!", FirmId, "1234563219"));
        }

        [Fact]
        public void OnlyConnectionSettingChangesAreForwarded()
        {
            var forwarded = new List<INotificationData>();
            // Collects everything the plugin forwards as a connection-data event.
            container.Resolve<IEventAggregator>().GetEvent<ModifyServiceConnectionDataEvent>().Subscribe(forwarded.Add);
            var plugin = container.Resolve<INotificationPlugin>("PersonalFilesSettings");

            // An Other operation on connection data and an Update of another type must both be
            // dropped, leaving only the third notification.
            plugin.PublishNotificationInfo(new NotificationData { Operation = OperationType.Other, TypeOfObject = typeof(IServiceConnectionData) });
            plugin.PublishNotificationInfo(new NotificationData { Operation = OperationType.Update, TypeOfObject = typeof(IDocumentManager) });
            plugin.PublishNotificationInfo(new NotificationData { Operation = OperationType.Update, TypeOfObject = typeof(IServiceConnectionData) });

            Assert.Equal(OperationType.Update, forwarded.Single().Operation);
        }

        [Fact]
        public void NewGroupIsAddedAndRemovedWithItsDocuments()
        {
            var groups = container.Resolve<IDocumentGroups>();
            var employee = Employee(23);
            // A new group with no Id; sending the document with it stores both on the server.
            var group = new Group { Name = "Umowy", ExternalEmployeeId = 23, SectionId = 2 };
            container.Resolve<IDocumentManager>().SendDocument(employee, group, null, null, 11, null);

            // Reads back the group of employee 23, which now carries its server id.
            var saved = groups.GetAllLocalizations(new PersonalFilesApi.BusinessModel.Filters.GroupFilter { EmployeeExternalId = new List<int> { 23 } }).Single();
            Assert.True(groups.RemoveGroupAndAllDocumentsAssigned(saved));

            Assert.Empty(server.Documents);
            // The group is already gone, so removing it again returns false.
            Assert.False(groups.RemoveGroup(saved));
        }

        [Fact]
        public void AdministratorGivesAPayrollUserAnAccount()
        {
            // Creates a server account for payroll user 9; the mapping records its id and marks
            // its password as a first one.
            var account = container.Resolve<IUserManager>().AddUpdateUser(9, "Anna");

            var mapping = container.Resolve<IUserSettingSynchronization>().GetMapingDataForUser(9);
            Assert.Equal(account.Id, mapping.IdPersonalFiles);
            Assert.True(mapping.IsFirst);
            // The account's login is "anna", lower case, and the generated password from the
            // mapping lets it connect.
            Assert.True(container.Resolve<IConnectionManager>().TestConnection(out _, url, "anna", mapping.PasswordPersonalFiles.ConvertToUnsecureString(), FirmId));
        }

        [Fact]
        public void AccountGivenForAnExistingLoginTakesTheStoredPassword()
        {
            // The login already exists on the server with "Anna1!" as its password.
            server.AddUser("anna", "Anna1!");

            container.Resolve<IUserManager>().AddUpdateUser(9, "Anna");

            var mapping = container.Resolve<IUserSettingSynchronization>().GetMapingDataForUser(9);
            // The password stored in the mapping must still open the existing account.
            Assert.True(container.Resolve<IConnectionManager>().TestConnection(out _, url, "anna", mapping.PasswordPersonalFiles.ConvertToUnsecureString(), FirmId));
        }

        /// <summary>
        /// The shape of a user mapping entry that the current code cannot read.
        /// </summary>
        private class OldUserMapping
        {
            public int IdKiP { get; set; }

            public string PasswordPersonalFiles { get; set; }
        }

        [Fact]
        public void OldUserMappingsThatCannotBeReadAreKept()
        {
            var entry = new Guid("F43394D4-30BB-4BEE-AF19-9F0CEC63D639").ToString();
            // The key is used as written here; the list stored under it is of the type above.
            FConfig.SetEntityValue(entry, new List<OldUserMapping> { new OldUserMapping { IdKiP = 9, PasswordPersonalFiles = "Anna1!" } }, ConfigEntryScope.Global);

            container.Resolve<IUserSettingSynchronization>().MigrateSettingsUsers();

            // The result is taken before the entry is cleared, so the cleanup does not change what
            // is asserted and leaves nothing for other tests.
            FConfig.EntityExists(entry, ConfigEntryScope.Global, out var kept);
            FConfig.SetEntityValue(entry, null, ConfigEntryScope.Global);
            Assert.True(kept);
        }

        [Fact]
        public void OnlyAnAdministratorGivesAccounts()
        {
            // The seeded user's single permission is lowered, so the account request must fail.
            server.Permissions.Single().Permission = "ReadWrite";

            var error = Assert.Throws<Exception>(() => container.Resolve<IUserManager>().AddUpdateUser(9, "Anna"));

            Assert.Equal("Użytkownik nie posiada praw administracyjnych e-Teczki", error.Message);
            // The only user is still the seeded one, so the failed request created no account.
            Assert.Single(server.Users);
        }

        [Fact]
        public void AnonymizedEmployeeLosesHisDocumentsAndData()
        {
            var employee = Employee(24);
            Assert.True(container.Resolve<IDocumentManager>().SendDocument(employee, null, null, 10, null));
            Assert.Single(server.Documents);

            // Anonymizing removes the employee's documents and rewrites his data on the server.
            Assert.True(container.Resolve<IEmployeeManager>().AnonymizeEmployee(24));

            var stored = server.Employees.Single();
            Assert.Empty(server.Documents);
            // Each name keeps its first letter and the rest becomes "xx": "Jan" gives "Jxx",
            // "Nowak" gives "Nxx".
            Assert.Equal("Jxx Nxx", stored.Name + " " + stored.SurName);
            Assert.Null(stored.PESEL);
            Assert.False(stored.IsActive);
        }

        [Fact]
        public void DocumentMovedToANewGroupCreatesTheGroupFirst()
        {
            var documents = container.Resolve<IDocumentManager>();
            // Sent without a group, so the server has no group until the update.
            var document = documents.SendAndReturnDocument(Employee(25), null, null, null, 11, null);
            document.Group = new Group { Name = "Aneksy", ExternalEmployeeId = 25, SectionId = 2 };

            // The new group has no Id, so the update must create it on the server before moving
            // the document.
            Assert.True(documents.UpdateDocument(document));

            Assert.Equal(server.Groups.Single().Id, server.Documents.Single().GroupId);
            // The local document object also gets the new group's id.
            Assert.Equal(server.Groups.Single().Id, document.GroupId);
        }

        /// <summary>
        /// The type's editor and the add-document dialog, as their controls create them; the
        /// list re-reads the types after the save.
        /// </summary>
        [Fact]
        public void TypeMovedToSectionDNeedsAGroupInTheAddDocumentDialog()
        {
            // A real file is needed because the dialog adds files from disk.
            var employee = Employee(26);
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            System.IO.File.WriteAllText(file, "umowa");
            // The built-in type of section C (SectionId 3).
            var typeC = Cache.DocumentTypesCache.Get(container).Single(t => t.SectionId == 3 && t.DocumentTypeDefinition == DocumentTypeDefinition.System);
            var editor = ViewModelSource.Create(() => new AddDocumentTypeViewModel(container, typeC));
            ((DevExpress.Mvvm.ISupportServices)editor).ServiceContainer.RegisterService(new PrilaDex.Tests.eZLA.RecordingMessageBox());
            // The editor fills its sections list only once loaded.
            editor.UserControlLoaded(null);
            editor.SectionsSelected = editor.SectionsList.Single(x => x.Name == "D");
            editor.SaveButton();
            Assert.True(editor.DialogResult);
            // The dialog reads types through the cache, so without a refresh it would still show
            // section C.
            Cache.DocumentTypesCache.RefreshCache();

            var dialog = ViewModelSource.Create(() => new ImportFilesPropertiesViewModel(container, employee));
            dialog.AddSelectedFiles(new[] { file });
            dialog.SelectedDocumentType = dialog.DocumentTypes.Single(t => t.Id == typeC.Id);

            Assert.Equal("D", dialog.SelectedDocumentType.Section.Name);
            // With the type now in section "D", sending stays disabled until a group is chosen.
            Assert.False(dialog.SendButtonIsEnabled);
            dialog.SelectedGroupType = new Group { Name = "Świadectwa" };
            Assert.True(dialog.SendButtonIsEnabled);
            System.IO.File.Delete(file);
        }

        [Fact]
        public void EmployeeChosenAgainInTheAddDocumentDialogGetsHisOwnGroups()
        {
            // Gives employee 27 one group, "Umowy", in section 2.
            container.Resolve<IDocumentManager>().SendDocument(Employee(27), new Group { Name = "Umowy", ExternalEmployeeId = 27, SectionId = 2 }, null, null, 11, null);
            // The employee picker returns whatever is in this list.
            var picked = ((CppEmployeeMgr)container.Resolve<ICppEmployeeMgr>()).Picked;
            picked.Add(Employee(27));
            var dialog = ViewModelSource.Create(() => new ImportFilesPropertiesViewModel(container));
            dialog.EmployeeSelection();
            dialog.SelectedDocumentType = dialog.DocumentTypes.Single(t => t.Id == 11);
            // The second choice is another type of section 2, whose group list holds employee 27's
            // group.
            dialog.SelectedDocumentType = dialog.DocumentTypes.First(t => t.SectionId == 2 && t.Id != 11);
            Assert.Equal("Umowy", dialog.GroupsList.Single().Name);

            // Employee 28 has no groups, so choosing him again must empty the list.
            picked[0] = Employee(28);
            dialog.EmployeeSelection();

            Assert.Empty(dialog.GroupsList);
        }

        /// <summary>
        /// Session with the same id 5 as the session data set in the constructor.
        /// </summary>
        private class Session : ISession
        {
            public int SessionId => 5;
        }
    }
}
