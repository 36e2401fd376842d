/*
 * Exercises the PIT reporting service against the stub host in three ways: exporting payroll data
 * into PIT-11 variant 27 declarations, sending them to the document register when the user holds
 * the e-declaration right, and reading registered declarations back for print. Start builds a
 * fresh container with HostServices and the payroll module, and empties the static ClientFacade
 * declaration and document lists. Export writes an XSL stylesheet made from a serialized
 * declaration into a temporary folder and runs GetREPXReport on one payroll record. The
 * right-granting helper sets the static login, permission and element tables and clears them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Users;
using PrilaDex.App.Interfaces;
using PrilaDex.Documents.Services;
using PrilaDex.CommonDocuments.Client;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Documents;
using PrilaDex.Documents.PredefinedResources.Dictionaries;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.PIT.ApplicationLayer;
using PrilaDex.PIT.ApplicationLayer.ViewModels;
using PrilaDex.PIT.BusinessLayer.Entities;
using PrilaDex.PIT.Interfaces;
using PrilaDex.PIT.Interfaces.CPP;
using PrilaDex.PIT.Interfaces.Enums;
using PrilaDex.PIT.ViewLayer.Services;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.PIT
{
    /// <summary>
    /// The register and dictionaries are the shell library's static ones, so these tests run one at a time.
    /// </summary>
    [Collection("Documents register")]
    public class ReportPitTests
    {
        /// <summary>
        /// Minimal IAttachment with a content type and a stream; the print test fills it with the
        /// declaration XML.
        /// </summary>
        private class Attachment : IAttachment
        {
            public DictionaryElement ContentType { get; set; }

            public Stream Content { get; set; }
        }

        /// <summary>
        /// Minimal IDocumentSubject that pairs an identifier with a role.
        /// </summary>
        private class Subject : IDocumentSubject
        {
            public CIdentifier Id { get; set; }

            public DictionaryElement Role { get; set; }
        }

        /// <summary>
        /// Wraps an IDocument as the IClientDocument that ClientFacade.Documents stores.
        /// </summary>
        private class ClientDocument : IClientDocument
        {
            public IDocument Document { get; set; }
        }

        private static IUnityContainer Start()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            ((CompanyDataService)container.Resolve<ICompanyDataService>()).CompanyData = new CompanyData { ShortName = "Firma" };
            // PayrollModule is initialised with HostServices already registered and the company
            // short name set; the print test later reads that name back as FirmShortName.
            new PayrollModule(container).Initialize();
            // These lists are static, so each test clears them to start without entries left by
            // another test.
            ClientFacade.Declarations.Clear();
            ClientFacade.Documents.Clear();
            return container;
        }

        /// <summary>
        /// A PIT-11 (27) of Jan Nowak, employee 7, for 2021 with 1234.56 of income.
        /// </summary>
        private static string DeclarationXml()
        {
            var declaration = new PIT11_27Declaration
            {
                Naglowek = new DeclarationHeader
                {
                    KodFormularza = new FormCode { FormCodeValue = "PIT-11", KodSystemowy = "PIT-11 (27)" },
                    WariantFormularza = 27,
                    CelZlozenia = new ValueWithPosition<int> { Value = 1, Position = "P_7" },
                    Rok = 2021,
                    KodUrzedu = "1206",
                },
                Subject1 = new AnySubjectWithoutAddress2 { OsobaNiefizyczna = new IdentifierOfNonPhysicalPerson { NIP = "6762000000", PelnaNazwa = "Firma Sp. z o.o." } },
                Subject2 = new PIT11_27Declaration.IdentifierOfPhysicalPersonWithResidenceAddress
                {
                    OsobaFizyczna = new IdentifierOfPhysicalPerson1 { PESEL = "80010100000", ImiePierwsze = "Jan", Nazwisko = "Nowak" },
                    AdresZamieszkania = new PolishAddress { KodKraju = new ValueWithPosition<string> { Value = "PL", Position = "P_15" }, Miejscowosc = new ValueWithPosition<string> { Value = "Kraków", Position = "P_20" } },
                },
                PozycjeSzczegolowe = new PIT11_27DetailedItems { P_5 = 3, P_10 = 1, P_29 = 1234.56m },
            };
            var writer = new StringWriter();
            // A StringWriter gives the text a UTF-16 header, which the print test rewrites to
            // utf-8 before encoding the text as UTF-8 bytes.
            new XmlSerializer(typeof(PIT11_27Declaration), declaration.GetOverridesAttributes()).Serialize(writer, declaration);
            return writer.ToString();
        }

        /// <summary>
        /// Exports the payroll data of employee 7 (surname Kowalski) through a stylesheet that writes
        /// the declaration with the payroll's surname, asking for the register.
        /// </summary>
        private static object Export(IUnityContainer container, string folder)
        {
            // IndexOf plus the two characters of ?> cuts off the XML declaration, and the surname
            // text node becomes an xsl:value-of of //Nazwisko, so the output takes the surname
            // from the payroll record.
            var body = DeclarationXml().Substring(DeclarationXml().IndexOf("?>") + 2).Replace(">Nowak<", "><xsl:value-of select=\"//Nazwisko\"/><");
            var stylesheet = Path.Combine(folder, "PIT11_27.xsl");
            // The whole body sits in one template that matches the root, so the output is the
            // serialized declaration with only the surname taken from the input.
            File.WriteAllText(stylesheet, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/\">" + body + "</xsl:template></xsl:stylesheet>");
            // There is one payroll record, for employee 7. GenerateEDeclaration and
            // ShowEDeclarationAfterExport ask for the register and for showing, and the tests find
            // Footer again on each declaration.
            var parameters = new RaportParameters
            {
                ListOfXml = new List<string> { "<Pracownik><IdPracownika>7</IdPracownika><Nazwisko>Kowalski</Nazwisko></Pracownik>" },
                VersionXSL = stylesheet,
                LocalisationFilesExport = folder,
                Footer = "Stopka",
                GenerateEDeclaration = true,
                ShowEDeclarationAfterExport = true,
            };

            // The list comes back as object through the out parameter, and callers cast it to a
            // list of variant 27 declarations.
            container.Resolve<IPITService>().GetREPXReport(parameters, out object list);
            return list;
        }

        private static string NewFolder()
        {
            // The folder is named by a new GUID under the temp path, so each call gets a folder of
            // its own.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void PayrollDataIsExportedAsDeclarationFiles()
        {
            var folder = NewFolder();

            var list = Export(Start(), folder);

            // The single declaration carries the payroll surname and the footer passed in the
            // parameters.
            var declaration = Assert.Single((List<PIT11_27Declaration>)list);
            Assert.Equal("Kowalski", declaration.GetSurName());
            Assert.Equal("Stopka", declaration.Footer);
            // No e-declaration right for the user, so the declaration goes to the folder, not the register.
            Assert.Empty(ClientFacade.Declarations);
            // The file name is built from the info number, the surname, the first name, the
            // employee id and the year; reading the file back keeps the surname and P_29.
            var file = Assert.Single(Directory.GetFiles(folder, "*.xml"));
            Assert.Equal("PIT-11_03 Kowalski Jan 7 2021.xml", Path.GetFileName(file));
            var written = PIT11_27Declaration.CreateDeclaration(File.ReadAllText(file));
            Assert.Equal("Kowalski", written.GetSurName());
            Assert.Equal(1234.56m, written.PozycjeSzczegolowe.P_29);
        }

        /// <summary>
        /// Exports as user 5, who holds the e-declaration right and has a user element (500).
        /// </summary>
        private static void ExportWithTheEDeclarationRight(IUnityContainer container, string folder)
        {
            // Signs in user 5 and grants it ModuleRight_EDX, registers the users element kind with
            // id 40, and adds element 500, whose title is the e-declaration users prefix followed
            // by 5.
            var users = new CIdentifier(40);
            FLoginService.CurrentUserId = new CIdentifier(5);
            FOPermissions.Granted[5] = new HashSet<string> { PermissionData.ModuleRight_EDX };
            FElementKind.ElementKinds[KDFConstant.ElementKindUzytkownicyGuid] = new CElementKind(users);
            var elements = Guid.NewGuid();
            FElements.Elements[elements] = new List<CElement> { new CElement { Id = new CIdentifier(500), Title = KDFConstant.ElementsUzytkkownicyPrzedrostekEDEGuid + "5", ElementKind = users } };
            try
            {
                // The export must still return a list with the right granted; the finally block
                // then clears the login, the permission and the added elements, even when this
                // fails.
                Assert.NotNull(Export(container, folder));
            }
            finally
            {
                FLoginService.CurrentUserId = null;
                FOPermissions.Granted.Remove(5);
                FElements.Elements.Remove(elements);
            }
        }

        [Fact]
        public void WithTheEDeclarationRightTheDeclarationGoesToTheRegisterForTheUser()
        {
            var container = Start();
            var folder = NewFolder();

            ExportWithTheEDeclarationRight(container, folder);

            // With the right, the declaration is registered under the file name without its
            // extension, element 500 is its only accessor, no file reaches the folder, and the
            // registered name is shown.
            var registered = Assert.Single(ClientFacade.Declarations);
            Assert.Equal("PIT-11_03 Kowalski Jan 7 2021", registered.Name);
            Assert.Equal("Kowalski", PIT11_27Declaration.CreateDeclaration(registered.Xml).GetSurName());
            Assert.Equal(new[] { 500 }, FDocuments.Accessors[registered.Id]);
            Assert.Empty(Directory.GetFiles(folder, "*.xml"));
            Assert.Equal(new[] { registered.Name }, ((ShowEDeclarationCPP)container.Resolve<IShowEDeclarationCPP>()).Shown);
        }

        /// <summary>
        /// The status dialog as the user leaves it: its preset answer, confirmed with OK.
        /// </summary>
        private class PresetAnswer : PITService, IPITService
        {
            /// <summary>
            /// Passes every dependency straight to PITService.
            /// </summary>
            public PresetAnswer(IUnityContainer container, IShellNavigator shellNavigator, IApplicationInfo appInfo, IReportPIT iReportPIT)
                : base(container, shellNavigator, appInfo, iReportPIT)
            {
            }

            /// <summary>
            /// Because the class lists IPITService again, interface calls map to this new method,
            /// which confirms the status model with OK instead of showing a dialog.
            /// </summary>
            public new bool ShowDeclarationStatus(string title, bool isKorekta, bool isSent, out DeclarationEventEnum declarationEventEnum, out bool setForAllDeclaration)
            {
                var model = ShowDeclarationStatusViewModel.Create(container, title, isKorekta, isSent);
                model.OkButton();
                declarationEventEnum = model.DeclarationEventRadioButton;
                setForAllDeclaration = model.SetForAllDeclaration;
                // Returns true only when OK set DialogResult to true; the radio choice and the
                // apply-to-all flag are passed out as the model left them.
                return model.DialogResult == true;
            }
        }

        [Fact]
        public void ExportedAgainWithThePresetAnswerTheDeclarationReplacesTheRegisteredOne()
        {
            var container = Start();
            // The export resolves PresetAnswer for IPITService, so the status question is answered
            // without a dialog.
            container.RegisterType<IPITService, PresetAnswer>();
            // A valid declaration with the same name is already registered; after the export there
            // is still exactly one, and it now holds XML.
            ClientFacade.Declarations.Add(new RegisteredDeclaration { Id = 1, Name = "PIT-11_03 Kowalski Jan 7 2021", Status = Statuses.Elements.Valid.Guid });

            ExportWithTheEDeclarationRight(container, NewFolder());

            var registered = Assert.Single(ClientFacade.Declarations);
            Assert.Equal("PIT-11_03 Kowalski Jan 7 2021", registered.Name);
            Assert.NotNull(registered.Xml);
            Assert.Equal(new[] { registered.Name }, ((ShowEDeclarationCPP)container.Resolve<IShowEDeclarationCPP>()).Shown);
        }

        [Fact]
        public void RegisteredDeclarationIsReadForPrintWithItsOfficeCountryAndReferenceNumber()
        {
            var container = Start();
            var taxPayer = Guid.NewGuid();
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).Employees.Add(new EmplData { id = 7, DisplayName = "Nowak Jan" });
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).SubjectGuids[taxPayer] = 7;
            // The document holds the declaration as its data attachment, and its tax payer subject
            // uses a GUID that SubjectGuids maps to employee 7.
            var document = new TaxDeclaration();
            // The header is changed to utf-8 so that it agrees with the UTF-8 bytes of the stream.
            document.Attachments.Add(new Attachment { ContentType = AttachmentContentTypes.Elements.DocumentData, Content = new MemoryStream(Encoding.UTF8.GetBytes(DeclarationXml().Replace("utf-16", "utf-8"))) });
            document.Subjects.Add(new Subject { Id = new CIdentifier(0, taxPayer), Role = SubjectRoles.Elements.TaxPayer });
            ClientFacade.Documents[1] = new ClientDocument { Document = document };
            // The registered declaration is confirmed and carries the reference number that the
            // print copy must take over.
            ClientFacade.Declarations.Add(new RegisteredDeclaration { Id = 1, Name = "PIT-11_03 Nowak Jan 7 2021", Status = Statuses.Elements.Confirmed.Guid, ReferenceNumber = "UPO-1" });
            var countries = new Guid("B4B8932DE1DC415096046DA76F492970");
            var dict = new CDict();
            // The countries dictionary gets a Kod kraju attribute and one element whose code is
            // PL, so the address country code is printed as that element's title.
            dict.ExtendedAttributes.Add(new CExtendedAttribute { Name = "Kod kraju" });
            FDicts.Dicts[countries] = dict;
            FElements.Elements[countries] = new List<CElement> { new CElement { Title = "Polska", ExtendedAttributes = { new CExtendedAttribute { Name = "Kod kraju", Value = "PL" } } } };
            ((StoredProcedureParallelManager)container.Resolve<IStoredProcedureParallelManager>()).Answers["[KD].[kd_PIT_GetUSAddress]"] =
                p => p[0].Value.Equals("1206") ? new object[] { new SqlResultIntString { Id = 1206, Value = "Urząd Skarbowy Kraków-Krowodrza" } } : new object[0];

            // The stored-procedure stub answers only office code 1206, which gives the office name
            // printed in the header.
            container.Resolve<IReportPIT>().GetRexpDataFromRDF(new List<IIdentifier> { new CIdentifier(1) }, out var list, true, false, false, true, "Stopka");

            var print = Assert.Single(list);
            // One print item comes back: the variant 27 repx, a title made of the form code and
            // the employee's display name, employee 7, and the declaration with its reference
            // number, office, country title and company short name filled in.
            Assert.Equal("PIT-11_27.repx", print.RepxName);
            Assert.Equal("PIT-11 Nowak Jan", print.Title);
            Assert.Equal(new List<int> { 7 }, print.IdsEmployeeList);
            var declaration = (PIT11_27Declaration)Assert.Single(print.PitObject);
            Assert.Equal("UPO-1", declaration.ReferenceNumber);
            Assert.Equal("Urząd Skarbowy Kraków-Krowodrza", declaration.Naglowek.TaxOfficePrinting);
            Assert.Equal("Polska", declaration.Subject2.AdresZamieszkania.CountryCodeStringPrinting);
            Assert.Equal("Firma", declaration.FirmShortName);
        }

        [Theory]
        [InlineData(true, DeclarationEventEnum.DeclarationConfirmed, "Zastosuj dla wszystkich ze statusem podpisana, wysłana lub potwierdzona")]
        [InlineData(false, DeclarationEventEnum.DeclarationExported, "Zastosuj dla wszystkich ze statusem wyeksportowana")]
        public void StatusDialogStartsFromTheDeclarationsState(bool isSent, DeclarationEventEnum choice, string footer)
        {
            // With isKorekta false, OK keeps the preset choice: confirmed with its footer when the
            // declaration was sent, exported with its footer otherwise; DialogResult turns true
            // and raises a change notification.
            var model = ShowDeclarationStatusViewModel.Create(Start(), "Pracownik Nowak Jan", false, isSent);
            var changed = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            model.OkButton();

            Assert.Equal(choice, model.DeclarationEventRadioButton);
            Assert.Equal(footer, model.Footer);
            Assert.True(model.DialogResult);
            Assert.Contains("DialogResult", changed);
        }
    

        [Fact]
        public void TabbedPreviewIsOfferedOnlyForThePrintPreview()
        {
            var container = Start();
            // Created with true as the second argument: the selection starts on value 0, where
            // tabbed preview is offered, and choosing value 3 hides it.
            var model = ShowDeclarationPrintSettingsRDFViewModel.Create(container.Resolve<IReportPIT>(), true);

            Assert.Equal(0, model.PrintTypesSelected.Value);
            Assert.True(model.TabbedPreviewVisibility);
            model.PrintTypesSelected = model.PrintTypes.First(t => t.Value == 3);
            Assert.False(model.TabbedPreviewVisibility);
        }
    }
}
