/*
 * Builds PIT-11 and PIT-8C tax declaration objects for export and for printing. On export,
 * GetREPXReport has Initialize check the e-declaration permission and read the form code and
 * variant from the XSL. It then transforms each payroll XML into the matching declaration type and
 * either registers it in the document store (AddDeclaration, with ValidateDeclaration settling
 * name clashes) or writes it to a folder (SaveEDeclarationToFiles). The "apply to all" choices
 * live in fields that Initialize resets, so they last for one export run. For printing,
 * GetRexpDataFromRDF saves the print options in fields and rebuilds declarations from stored
 * documents; SetAdditionalData reads those fields, and AddDeclarationToReturn groups the results
 * by report layout name.
 */
using DevExpress.Data.Helpers;
using DevExpress.Mvvm.Native;
using Microsoft.Practices.Prism;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools.Various;
using PrilaDex.CommonDocuments.Client;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Internal.Tools.Extensions;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.PIT;
using PrilaDex.PIT.BusinessLayer.Entities;
using PrilaDex.PIT.Interfaces;
using PrilaDex.PIT.Interfaces.CPP;
using PrilaDex.PIT.Interfaces.Enums;
using PrilaDex.Reports.Interfaces;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Users;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Statuses = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses;

namespace PrilaDex.PIT.ApplicationLayer
{
    /// <summary>
    /// Instances are stateful: export decisions, the export folder and print options sit in fields
    /// between calls, so one instance should serve one run at a time.
    /// </summary>
    public class ReportPIT : IReportPIT
    {
        /// <summary>
        /// Read once in the constructor; SetAdditionalData prints its ShortName as the firm name on
        /// declarations rebuilt from stored documents.
        /// </summary>
        private CompanyData CompanyData { get; set; }
        /// <summary>
        /// Resolved at the start of GetRexpDataFromRDF; SetAdditionalData needs it for the tax
        /// office address lookup, so it must not run before that method.
        /// </summary>
        private IStoredProcedureParallelManager procedureManager;
        /// <summary>
        /// Resolved inside ValidateDeclaration, and only when a status dialog has to be shown.
        /// </summary>
        private IPITService iReportPITParameters;
        private IShowEDeclarationCPP showEDeclarationCPP;
        /// <summary>
        /// Folder used by SaveEDeclarationToFiles and GetFileName; when it is empty, both give up
        /// (false or an empty name).
        /// </summary>
        protected String localisationFilesExport = string.Empty;
        /// <summary>
        /// Remembered action for clashes with existing declarations that are not signed, sent or
        /// confirmed; Initialize resets it to SettingDisable, which replaces the existing ones.
        /// </summary>
        protected DeclarationEventEnum declarationEventEnumExported;
        /// <summary>
        /// When true, ValidateDeclaration reuses declarationEventEnumExported for unsent clashes
        /// without showing the dialog again.
        /// </summary>
        protected bool setForAllDeclarationExported;
        /// <summary>
        /// Remembered action for clashes with declarations that are already signed, sent or
        /// confirmed; Initialize resets it to SettingAbortOperation.
        /// </summary>
        protected DeclarationEventEnum declarationEventEnumSent;
        /// <summary>
        /// When true, clashes with signed, sent or confirmed declarations reuse
        /// declarationEventEnumSent without a dialog.
        /// </summary>
        protected bool setForAllDeclarationSent;
        /// <summary>
        /// Chosen by Initialize: true sends items to the document store, false writes XML files to
        /// localisationFilesExport.
        /// </summary>
        protected bool generateEDeclaration = false;
        /// <summary>
        /// Name of the first declaration added to the store in the current export; GetREPXReport
        /// opens it in the viewer afterwards.
        /// </summary>
        private String eDeclarationFrist = String.Empty;
        /// <summary>
        /// Dictionary passed to GetElementName to turn country codes into country names.
        /// </summary>
        private Guid countryGuid = new Guid("B4B8932DE1DC415096046DA76F492970");
        /// <summary>
        /// Dictionary passed to GetElementName to turn foreign identifier type codes into names.
        /// </summary>
        private Guid foreginDocument = new Guid("723ECC3A4448453BB292852148B42BA8");
        private IUnityContainer container;
        private IEmployeeMgr employeeMgr;
        /// <summary>
        /// Form code and variant read from the XSL by Initialize; if the XSL path is empty they
        /// keep the values from an earlier call.
        /// </summary>
        private string codeForm;
        private string variantOfTheForm;
        /// <summary>
        /// Print options saved by GetRexpDataFromRDF and applied to each rebuilt declaration by
        /// SetAdditionalData.
        /// </summary>
        private bool printExplanations = false;
        private bool printNameAndSurname = false;
        private bool printDualSide = false;
        private bool printUSAddress = false;
        private string footer = null;

        /// <summary>
        /// Company data is fetched once here, so later changes to it are not seen by this instance.
        /// </summary>
        public ReportPIT(IUnityContainer container, ICompanyDataService companyDataService)
        {
            this.container = container;
            CompanyData = companyDataService.GetCompanyData();
        }


        #region Eksport
        /// <summary>
        /// Returns the built declarations as a boxed List&lt;T&gt; through listDeclaration; on any
        /// failure listDeclaration stays null.
        /// </summary>
        public void GetREPXReport(IRaportParameters raportParameters, out object listDeclaration)
        {
            bool isSuccess = false;
            listDeclaration = null;
            // Missing parameters or XML list: nothing is initialised and the output is null.
            if (raportParameters == null || raportParameters.ListOfXml == null)
            {
                return;
            }
            // Must run before the form dispatch, because it sets codeForm, variantOfTheForm and
            // the store-or-file mode that the preparation uses.
            Initialize(raportParameters.GenerateEDeclaration, raportParameters.VersionXSL);

            //Ustawić aby właściwe pliki EDeklaracyjne mogły się przypisać
            localisationFilesExport = raportParameters.LocalisationFilesExport;
            // Cleared so that only a declaration added in this run can be shown afterwards.
            eDeclarationFrist = string.Empty;

            // deklaraca PIT-11 23
            if (String.Equals(codeForm, "PIT-11"))
            {
                // The variant picks the concrete declaration type; for example code "PIT-11" with
                // variant "25" builds PIT11_25Declaration, and an unknown variant leaves isSuccess
                // false.
                switch (variantOfTheForm)
                {
                    case "23":
                        {
                            isSuccess = PrepareEdeclarationList<PIT11_23Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    case "24":
                        {
                            isSuccess = PrepareEdeclarationList<PIT11_24Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    case "25":
                        {
                            isSuccess = PrepareEdeclarationList<PIT11_25Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    case "26":
                        {
                            isSuccess = PrepareEdeclarationList<PIT11_26Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    case "27":
                        {
                            isSuccess = PrepareEdeclarationList<PIT11_27Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    default:
                        {
                            isSuccess = false;
                            break;
                        }
                }
            }
            // deklaracja PIT-8C 9
            if (String.Equals(codeForm, "PIT-8C"))
            {
                switch (variantOfTheForm)
                {
                    case "9":

                        break;

                    case "8":
                        {
                            isSuccess = PrepareEdeclarationList<PIT8C_8Declaration>(raportParameters, out listDeclaration);
                            break;
                        }
                    default:
                        {
                            isSuccess = false;
                            break;
                        }
                }
            }
            // On failure no viewer is opened, and the caller gets a null list.
            if (!isSuccess)
            {
                return;
            }
            //Tutaj wyświelanie nowych e-deklaracji wygenerowanych
            if (container.IsRegistered(typeof(IShowEDeclarationCPP)) && !string.IsNullOrEmpty(eDeclarationFrist) && raportParameters.ShowEDeclarationAfterExport)
            {
                showEDeclarationCPP = container.Resolve<IShowEDeclarationCPP>();
                showEDeclarationCPP.ShowDeclaration(eDeclarationFrist);
            }
        }

        /// <summary>
        /// The XSL transform runs first; if storing or saving then fails, the transformed objects
        /// are thrown away and the output stays null.
        /// </summary>
        private bool PrepareEdeclarationList<T>(IRaportParameters raportParameters, out object listDeclaration) where T : Declaration<T>, new()
        {
            listDeclaration = null;
            List<DeclarationItem<T>> listDeclarationPIT = TransformXSL<T>(raportParameters);
            if (!GenerateEdeclaration(listDeclarationPIT))
            {
                return false;
            }
            List<T> list = new List<T>();
            foreach (DeclarationItem<T> item in listDeclarationPIT)
            {
                list.Add(item.pitObject);
            }
            listDeclaration = list;
            return true;
        }

        /// <summary>
        /// Uses the mode that Initialize chose: the document store when the user asked for
        /// e-declarations and has the right, otherwise files in the export folder.
        /// </summary>
        private bool GenerateEdeclaration<T>(List<DeclarationItem<T>> listDeclarationPIT) where T : Declaration<T>, new()
        {
            bool isCorrect;
            if (generateEDeclaration)
            {
                isCorrect = AddDeclaration(listDeclarationPIT);
            }
            else
            {
                isCorrect = SaveEDeclarationToFiles(listDeclarationPIT);
            }
            return isCorrect;
        }

        /// <summary>
        /// Resets the per-run clash decisions, sets the output mode from the caller's request and
        /// the user's permission, then reads the form identity from the XSL file.
        /// </summary>
        private void Initialize(bool needToExportToEDK, string versionXSL)
        {
            // With both "for all" flags false, the first clash of each kind (sent or not) shows
            // the dialog.
            declarationEventEnumExported = DeclarationEventEnum.SettingDisable;
            declarationEventEnumSent = DeclarationEventEnum.SettingAbortOperation;
            setForAllDeclarationSent = false;
            setForAllDeclarationExported = false;

            //Uprawnienia do e-doklarowania tylko dla użytkownika operatora
            IOperation typeOperation;
            FEKOperations.GetOperation(PermissionData.ModuleRight_EDX, out typeOperation);
            IIdentifier userId;
            FLoginService.GetCurrentUserId(out userId);
            // With no logged-in user id, or an id of 0, access stays false and the run falls back
            // to writing files even if e-declarations were requested.
            bool haveAccess = false;
            if (userId != null && userId.IntId != 0)
            {
                FOPermissions.VerifyAccess(userId, new List<IOperation> { typeOperation }, out haveAccess);
            }
            if (needToExportToEDK && haveAccess)
            {
                generateEDeclaration = true;
            }
            else
            {
                generateEDeclaration = false;
            }

            // With no XSL path the form code and variant are not refreshed, so the dispatch in
            // GetREPXReport uses whatever an earlier call left.
            if (string.IsNullOrEmpty(versionXSL))
            {
                return;
            }
            // The XSL is loaded as plain XML, and the first KodFormularza and WariantFormularza
            // elements anywhere in it (for example "PIT-11" and "27") name the form being
            // produced.
            XmlDocument xslDoc = new XmlDocument();
            xslDoc.Load(versionXSL);
            XmlNodeList nodeList = xslDoc.DocumentElement.GetElementsByTagName("KodFormularza");
            if (nodeList != null && nodeList.Count > 0)
            {
                codeForm = nodeList.Item(0).InnerText;
            }
            nodeList = xslDoc.DocumentElement.GetElementsByTagName("WariantFormularza");
            if (nodeList != null && nodeList.Count > 0)
            {
                variantOfTheForm = nodeList.Item(0).InnerText;
            }
        }

        /// <summary>
        /// Builds one declaration item per input XML: it reads the employee id from the source,
        /// transforms the source with the XSL, parses the output into T, and applies print data
        /// from the source XML and from the parameters.
        /// </summary>
        private List<DeclarationItem<T>> TransformXSL<T>(IRaportParameters raportParameters) where T : Declaration<T>, new()
        {
            List<DeclarationItem<T>> listReturn = new List<DeclarationItem<T>>();
            foreach (string xmlString in raportParameters.ListOfXml)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                int idEmployee = 0;

                XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("IdPracownika");
                if (nodeList != null && nodeList.Count > 0)
                {
                    // A missing IdPracownika leaves the id at 0, which then appears in the file or
                    // declaration names; text that is not an integer makes int.Parse throw, and
                    // nothing in this call chain catches that.
                    idEmployee = int.Parse(nodeList.Item(0).InnerText);
                }

                // The compiled transform is loaded again for every input document.
                XslCompiledTransform xct = new XslCompiledTransform();
                xct.Load(raportParameters.VersionXSL);
                using (Stream outputStream = new MemoryStream())
                {
                    xct.Transform(xmlDoc, null, outputStream);
                    // The stream must be rewound after the transform, or ReadToEnd starts at the
                    // end and returns an empty string.
                    outputStream.Position = 0;
                    StreamReader sr = new StreamReader(outputStream);
                    string XmlString = sr.ReadToEnd();
                    // The transformed text is both parsed into T and kept as xmlDeclaration, which
                    // is the content later saved to file or added to the store.
                    T declarationObject = Declaration<T>.CreateDeclaration(XmlString);
                    DeclarationItem<T> decObj = new DeclarationItem<T>();
                    decObj.idEmployee = idEmployee;
                    decObj.xmlDeclaration = XmlString;
                    // These lookups read the source payroll XML, not the transformed output, and
                    // each takes the first element with that tag anywhere in the document.
                    nodeList = xmlDoc.DocumentElement.GetElementsByTagName("KrajNazwa");
                    if (nodeList != null && nodeList.Count > 0)
                    {
                        declarationObject.SetCountryToPrint(nodeList.Item(0).InnerText);
                    }
                    nodeList = xmlDoc.DocumentElement.GetElementsByTagName("USAdres");
                    if (nodeList != null && nodeList.Count > 0)
                    {
                        declarationObject.SetUSAdressToPrint(nodeList.Item(0).InnerText);
                    }
                    nodeList = xmlDoc.DocumentElement.GetElementsByTagName("RodzajIdentyfikatoraZagranicznego");
                    if (nodeList != null && nodeList.Count > 0)
                    {
                        declarationObject.SetForeginID(nodeList.Item(0).InnerText);
                    }
                    nodeList = xmlDoc.DocumentElement.GetElementsByTagName("KrajIdentyfikatoraZagranicznego");
                    if (nodeList != null && nodeList.Count > 0)
                    {
                        declarationObject.SetCountryOfForeginID(nodeList.Item(0).InnerText);
                    }
                    nodeList = xmlDoc.DocumentElement.GetElementsByTagName("Nazwa");
                    if (nodeList != null && nodeList.Count > 0)
                    {
                        declarationObject.SetFirmShortName(nodeList.Item(0).InnerText);
                    }
                    // The remaining settings come straight from the caller's parameters, whatever
                    // the XML contains.
                    declarationObject.SetFooter(raportParameters.Footer);
                    if(raportParameters.PrintExtraEmployeeData)
                    {
                        declarationObject.PrintExtraEmplyeeData();
                    }
                    declarationObject.SetPrintingDualSide(raportParameters.PrintDualSide);
                    declarationObject.SetPrintExplanations(raportParameters.PrintExplanations);
                    declarationObject.SetStatementOfPayerFirstName(raportParameters.StatementOfPayerFirstName);
                    declarationObject.SetStatementOfPayerLastName(raportParameters.StatementOfPayerLastName);
                    declarationObject.SetStatementOfPayerWorkPosition(raportParameters.StatementOfPayerWorkPosition);
                    declarationObject.SetAuthorizedPersonFirstName(raportParameters.AuthorizedPersonFirstName);
                    declarationObject.SetAuthorizedPersonLastName(raportParameters.AuthorizedPersonLastName);
                    declarationObject.SetAuthorizedWorkPosition(raportParameters.AuthorizedWorkPosition);
                    declarationObject.CheckNipValue();
                    decObj.pitObject = declarationObject;
                    listReturn.Add(decObj);
                }
            }
            return listReturn;
        }

        /// <summary>
        /// Rebuilds a declaration from stored XML for printing; a null result is skipped. The
        /// layout name joins code and variant, so "PIT-11" and "27" give "PIT-11_27.repx", which
        /// AddDeclarationToReturn uses as its grouping key.
        /// </summary>
        private void PrepareEdeclarationRDF<T>(string xml, string referenceNumber, XmlDocument xmlDocument, string statementOfPayerFirstName, string statementOfPayerLastName, string codeFormRDF, string variantOfTheFormRDF, List<IRaportParametersRDF> returnList, IEmplData employeeData) where T : Declaration<T>, new()
        {
            T declarationObject = Declaration<T>.CreateDeclaration(xml);
            if (declarationObject != null)
            {
                SetAdditionalData(declarationObject, referenceNumber, xmlDocument, statementOfPayerFirstName, statementOfPayerLastName);
                string repxName = codeFormRDF + "_" + variantOfTheFormRDF + ".repx";
                AddDeclarationToReturn(repxName, declarationObject, returnList, employeeData, declarationObject.GetFormCode());
            }
        }

        /// <summary>
        /// Returns false without writing if the list or folder setting is missing or the folder
        /// does not exist. Non-correction files keep a fixed name, so saving a second time
        /// overwrites them.
        /// </summary>
        protected bool SaveEDeclarationToFiles<T>(List<DeclarationItem<T>> listDeclarationPIT) where T : Declaration<T>, new()
        {
            if (listDeclarationPIT == null || string.IsNullOrEmpty(localisationFilesExport))
            {
                return false;
            }
            DirectoryInfo directory = new System.IO.DirectoryInfo(Path.GetFullPath(localisationFilesExport));
            if (!directory.Exists)
            {
                return false;
            }
            foreach (DeclarationItem<T> item in listDeclarationPIT)
            {
                XmlDocument newDocument = new XmlDocument();
                // The stored transform output is parsed again before saving; malformed XML throws
                // out of this method.
                newDocument.LoadXml(item.xmlDeclaration);
                String fileName = GetFileName(item.idEmployee, item.pitObject);
                newDocument.Save(Path.Combine(localisationFilesExport, fileName));
            }
            return true;
        }

        /// <summary>
        /// Returns true with the name to store under, false to skip this item, or null when the
        /// user cancels the dialog, which makes AddDeclaration stop the whole run. With no existing
        /// declaration, the base name from GetNameForNewDeclartion is used as it is.
        /// </summary>
        protected bool? ValidateDeclaration<T>(int idEmployee, T pitObject, out String fileDeclarationName) where T : Declaration<T>, new()
        {
            fileDeclarationName = String.Empty;
            List<IIdentifier> declarations;
            String fileNameDeclarationToSave = GetNameForNewDeclartion(idEmployee, pitObject, out declarations);
            // For a correction the list holds every existing numbered correction (_korekta_0,
            // _korekta_1, …) in order, and the status of the last one decides what happens.
            if (declarations.Count > 0)
            {
                DeclarationEventEnum declarationEventEnum = default(DeclarationEventEnum);
                DeclarationStatus declarationStatus = GetDeclarationStatus(declarations[declarations.Count - 1]);
                if (declarationStatus == DeclarationStatus.Error)
                {
                    return false;
                }
                bool isCorrection = pitObject.IsCorrection();
                // Signed, sent and confirmed count as sent; this chooses which of the two
                // remembered decisions and "for all" flags applies.
                bool declarationSent = false;
                if (declarationStatus == DeclarationStatus.Signed ||
                    declarationStatus == DeclarationStatus.Sent ||
                    declarationStatus == DeclarationStatus.Confirmed)
                {
                    declarationSent = true;
                }
                // The dialog appears only if the group this clash belongs to has no "for all"
                // decision yet. For example, ticking "for all" on the first sent clash lets later
                // sent clashes reuse declarationEventEnumSent silently, while unsent clashes still
                // ask.
                if ((!setForAllDeclarationSent &&
                    (declarationStatus == DeclarationStatus.Signed ||
                    declarationStatus == DeclarationStatus.Sent ||
                    declarationStatus == DeclarationStatus.Confirmed))
                    ||
                    (!setForAllDeclarationExported &&
                    (declarationStatus != DeclarationStatus.Signed &&
                    declarationStatus != DeclarationStatus.Sent &&
                    declarationStatus != DeclarationStatus.Confirmed)))
                {
                    // zapytaj o zastosowanie wariantu dla wszystkich deklaracji
                    iReportPITParameters = container.Resolve<IPITService>();
                    String messageToDesplay = GetTitleNameToDialogOfDeclarationStatus(idEmployee, pitObject, declarationStatus);
                    bool isSetVariant = false;

                    // The choice and its "for all" flag are stored before the result is checked,
                    // so a cancelled dialog still changes the remembered values for this run.
                    bool result = iReportPITParameters.ShowDeclarationStatus(messageToDesplay, isCorrection, declarationSent, out declarationEventEnum, out isSetVariant);
                    if (declarationSent)
                    {
                        setForAllDeclarationSent = isSetVariant;
                        declarationEventEnumSent = declarationEventEnum;
                    }
                    else
                    {
                        setForAllDeclarationExported = isSetVariant;
                        declarationEventEnumExported = declarationEventEnum;
                    }
                    if (!result)
                    {
                        return null;
                    }
                }
                //podejmij decyzję co robić obsługa eventa eksportu
                if ((declarationEventEnumExported == DeclarationEventEnum.SettingDisable && !declarationSent) ||
                    (declarationEventEnumSent == DeclarationEventEnum.SettingDisable & declarationSent))
                {
                    // DeleteDeclaration swallows errors, so replacement goes ahead even if a
                    // deletion failed.
                    DeleteDeclaration(declarations);
                    if (isCorrection)
                    {
                        fileDeclarationName = fileNameDeclarationToSave + 0;
                    }
                    else
                    {
                        fileDeclarationName = fileNameDeclarationToSave;
                    }
                    return true;
                }
                else if ((declarationEventEnumExported == DeclarationEventEnum.SettingAbortOperation && !declarationSent) ||
                    (declarationEventEnumSent == DeclarationEventEnum.SettingAbortOperation & declarationSent))
                {
                    return false;
                }
                else if ((declarationEventEnumExported == DeclarationEventEnum.SettingCreateDeclaration && !declarationSent) ||
                    (declarationEventEnumSent == DeclarationEventEnum.SettingCreateDeclaration & declarationSent))
                {
                    if (isCorrection)
                    {
                        fileDeclarationName = fileNameDeclarationToSave + declarations.Count;
                    }
                    else
                    {
                        fileDeclarationName = fileNameDeclarationToSave;
                    }
                    return true;
                }
            }
            else
            {
                // No clash: for a correction this name already ends in "_korekta_0", because
                // GetNameForNewDeclartion returns the numbered name when number 0 is free.
                fileDeclarationName = fileNameDeclarationToSave;
            }
            return true;
        }

        /// <summary>
        /// Metoda do sprawdzenia czy istnieje deklaracja o danej nazwie
        /// </summary>
        /// <param name="fileNameDeclaration"></param>
        /// <returns></returns>
        protected IIdentifier IsDeclarationExists(String fileNameDeclaration)
        {
            CResult result = new CResult("IsDeclarationExists");
            bool declarationExists = false;
            IIdentifier declarationId = null;
            if (!result.Check(ClientFacade.CheckDeclarationExists(fileNameDeclaration, ref declarationExists, ref declarationId)).Success)
            {
                return null;
            }
            if (declarationExists && declarationId != null)
            {
                return declarationId;
            }
            return null;
        }

        /// <summary>
        /// Usuwanie deklaracji na podstawie indentyfikatorów
        /// </summary>
        /// <param name="declarations"></param>
        protected void DeleteDeclaration(List<IIdentifier> declarations)
        {
            try
            {
                foreach (IIdentifier declaration in declarations)
                {
                    ClientFacade.DeleteDeclaration(declaration);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the store's status GUID to the local enum. A null identifier gives Error, a failed
        /// or unmatched lookup gives None, and Rejected and Canceled both map to Rejected.
        /// </summary>
        protected DeclarationStatus GetDeclarationStatus(IIdentifier declaration)
        {
            if (declaration == null)
            {
                return DeclarationStatus.Error;
            }
            Guid declarationStatus = Guid.Empty;
            CResult result = new CResult("GetDeclarationStatus");
            if (result.Check(ClientFacade.GetDeclarationStatus(declaration, ref declarationStatus)).Success)
            {
                // Guid.CompareTo returns 0 when equal, Convert.ToBoolean(0) is false, and the
                // negation therefore means "equals this status".
                if (!Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Valid.Guid)))
                {
                    return DeclarationStatus.Valid;
                }
                if (!Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Signed.Guid)))
                {
                    return DeclarationStatus.Signed;
                }
                if (!Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Sent.Guid)))
                {
                    return DeclarationStatus.Sent;
                }
                if (!Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Confirmed.Guid)))
                {
                    return DeclarationStatus.Confirmed;
                }
                if (!Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Rejected.Guid)) ||
                    !Convert.ToBoolean(declarationStatus.CompareTo(Statuses.Elements.Canceled.Guid)))
                {
                    return DeclarationStatus.Rejected;
                }
            }
            return DeclarationStatus.None;
        }

        /// <summary>
        /// Adds each item under the name ValidateDeclaration chose, then gives the system user and
        /// the current user access to it. Any failure or exception returns false, but items added
        /// before the failure stay in the store.
        /// </summary>
        protected bool AddDeclaration<T>(List<DeclarationItem<T>> listDeclarationPIT) where T : Declaration<T>, new()
        {
            if (listDeclarationPIT == null)
            {
                return false;
            }
            IIdentifier document = null;
            try
            {
                foreach (DeclarationItem<T> item in listDeclarationPIT)
                {
                    CResult result = new CResult("AddDeclartation");
                    String fileDeclarationName;
                    // false skips just this item; null (the dialog was cancelled) ends the whole
                    // run at once.
                    bool? result1 = ValidateDeclaration(item.idEmployee, item.pitObject, out fileDeclarationName);
                    if (!result1.HasValue)
                    {
                        return false;
                    }
                    if (!result1.HasValue || result1.Value == true)
                    {
                        // document receives the new declaration's identifier through ref and is
                        // reused for each item.
                        result.Add(ClientFacade.AddDeclaration(item.xmlDeclaration, fileDeclarationName, ref document));
                        if (!result.Success)
                        {
                            return false;
                        }
                        // Only the first declaration actually added in the run is remembered for
                        // the viewer.
                        if (String.IsNullOrEmpty(eDeclarationFrist))
                        {
                            eDeclarationFrist = fileDeclarationName;
                        }
                        List<IIdentifier> filteredSubjects = new List<IIdentifier>();
                        List<IIdentifier> filteredAccesors = new List<IIdentifier>();
                        filteredSubjects.Add(document);
                        IElementKind users;
                        // Without the users element kind nothing can be granted, so the run stops
                        // with false.
                        result.Add(FElementKind.GetElementKindByGuid(KDFConstant.ElementKindUzytkownicyGuid, out users));
                        if (result.Error || users == null)
                        {
                            return false;
                        }
                        IElement systemUser;
                        // Users are found by a shortcut made of a constant prefix and a number:
                        // "0" for the system user here, and the current user's IntId below (for
                        // example, prefix followed by "15"). A user element that is not found is
                        // simply left out of the grant.
                        result.Add(FElements.GetElementByShortcut(KDFConstant.ElementsUzytkkownicyPrzedrostekEDEGuid + "0", users.Id, false, out systemUser));
                        if (result.Error)
                        {
                            return false;
                        }
                        if (systemUser != null)
                        {
                            filteredAccesors.Add(systemUser.Id);
                        }
                        IIdentifier userId;
                        result.Add(FLoginService.GetCurrentUserId(out userId));
                        if (!result.Success)
                        {
                            return false;
                        }
                        IElement currentUser;
                        result.Add(FElements.GetElementByShortcut(KDFConstant.ElementsUzytkkownicyPrzedrostekEDEGuid + userId.IntId, users.Id, false, out currentUser));
                        if (result.Error)
                        {
                            return false;
                        }
                        if (currentUser != null)
                        {
                            filteredAccesors.Add(currentUser.Id);
                        }
                        // Grants access to the one new document for the users found; the accessor
                        // list can be empty if neither user exists.
                        result.Add(FDocuments.ChangeDocumentsSecurity(filteredSubjects.ToArray(), filteredAccesors.ToArray(), SecurityChangeKind.Add));
                        if (!result.Success)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the dialog caption in Polish, for example "Pracownik &lt;surname&gt; &lt;first
        /// name&gt; - deklaracja PIT-11  korekta  jest już wyeksportowana" for a correction that
        /// has not been sent yet; a null declaration gives an empty caption.
        /// </summary>
        protected string GetTitleNameToDialogOfDeclarationStatus<T>(int idEmployee, T pitObject, DeclarationStatus declarationStatus) where T : Declaration<T>, new()
        {
            String TitleName = String.Empty;
            if (pitObject == null)
            {
                return TitleName;
            }
            TitleName = "Pracownik " + pitObject.GetSurName() + " " + pitObject.GetFirstName() + " - deklaracja " + pitObject.GetFormCode() + " ";
            if (pitObject.IsCorrection())
            {
                TitleName += " korekta ";
            }
            if (declarationStatus == DeclarationStatus.Signed ||
                declarationStatus == DeclarationStatus.Sent ||
                declarationStatus == DeclarationStatus.Confirmed)
            {
                TitleName += " jest już podpisana, wysłana lub potwierdzona";
            }
            else
            {
                TitleName += " jest już wyeksportowana";
            }
            return TitleName;
        }

        /// <summary>
        /// Builds the store name "&lt;code&gt;&lt;number&gt; &lt;surname&gt; &lt;first name&gt;
        /// &lt;id&gt; &lt;year&gt;" and collects the existing declarations that use it. Corrections
        /// get a "_korekta_" suffix, and for variants 1 to 26 the information number is left out.
        /// </summary>
        protected string GetNameForNewDeclartion<T>(int idEmployee, T pitObject, out List<IIdentifier> declarations) where T : Declaration<T>, new()
        {
            string fileName = String.Empty;
            declarations = new List<IIdentifier>();
            if (pitObject == null)
            {
                return fileName;
            }
            string formCode = pitObject.GetFormCode();
            string surName = pitObject.GetSurName();
            string firstName = pitObject.GetFirstName();
            string year = pitObject.GetYear();
            string sequenceNumber = pitObject.GetInfoNumber();
            bool correction = pitObject.IsCorrection();
            var variantNumber = pitObject.GetVariantOfTheForm2();
            string fileNameTemp = String.Empty;
            if (correction)
            {
                if (variantNumber == 0 || variantNumber >= 27)
                {
                    fileName = String.Format("{0}{1} {2} {3} {4} {5}_korekta_", formCode, sequenceNumber, surName, firstName, idEmployee.ToString(), year);
                }
                else
                {
                    fileName = String.Format("{0} {1} {2} {3} {4}_korekta_", formCode, surName, firstName, idEmployee.ToString(), year);
                }
                // Probes _korekta_0, _korekta_1, … until a free number is found, collecting each
                // taken one. If 0 is free the numbered name is returned; otherwise the unnumbered
                // "…_korekta_" comes back and ValidateDeclaration appends the number.
                bool fileNameExist = false;
                int countCorrection = 0;
                while (!fileNameExist)
                {
                    fileNameTemp = fileName + countCorrection.ToString();
                    IIdentifier declarationIdFile = IsDeclarationExists(fileNameTemp);
                    if (declarationIdFile == null && countCorrection == 0)
                    {
                        fileNameExist = true;
                        fileName = fileNameTemp;
                    }
                    else if (declarationIdFile == null)
                    {
                        fileNameExist = true;
                    }
                    else
                    {
                        declarations.Add(declarationIdFile);
                        countCorrection++;
                    }
                }
            }
            else
            {
                // A non-correction has one fixed name, so at most one existing declaration is
                // found.
                fileName = String.Format("{0}{1} {2} {3} {4} {5}", formCode, sequenceNumber, surName, firstName, idEmployee.ToString(), year);
                IIdentifier declarationIdFile = IsDeclarationExists(fileName);
                if (declarationIdFile != null)
                {
                    declarations.Add(declarationIdFile);
                }
            }
            return fileName;
        }

        /// <summary>
        /// Builds the export file name the same way as GetNameForNewDeclartion but checks the
        /// folder on disk. Correction names come back with the folder already joined; other names
        /// come back without it.
        /// </summary>
        protected string GetFileName<T>(int idEmployee, T pitObject) where T : Declaration<T>, new()
        {
            string fileName = String.Empty;
            if (pitObject == null || String.IsNullOrEmpty(localisationFilesExport))
            {
                return fileName;
            }
            string formCode = pitObject.GetFormCode();
            string surName = pitObject.GetSurName();
            string firstName = pitObject.GetFirstName();
            string year = pitObject.GetYear();
            string sequenceNumber = pitObject.GetInfoNumber();
            bool correction = pitObject.IsCorrection();
            var variantNumber = pitObject.GetVariantOfTheForm2();
            string fileNameTemp = String.Empty;
            if (correction)
            {
                if (variantNumber == 0 || variantNumber >= 27)
                {
                    fileName = String.Format("{0}{1} {2} {3} {4} {5}_korekta_", formCode, sequenceNumber, surName, firstName, idEmployee.ToString(), year);
                }
                else
                {
                    fileName = String.Format("{0} {1} {2} {3} {4}_korekta_", formCode, surName, firstName, idEmployee.ToString(), year);
                }
                // Takes the first free index on disk; for example, if "…_korekta_0.xml" exists and
                // "…_korekta_1.xml" does not, the result ends in _korekta_1.xml.
                bool fileNameExist = false;
                int correctionIndex = 0;
                while (!fileNameExist)
                {
                    fileNameTemp = fileName +  correctionIndex.ToString() + ".xml";
                    fileNameTemp = Path.Combine(localisationFilesExport, fileNameTemp);
                    if (!File.Exists(fileNameTemp))
                    {
                        fileNameExist = true;
                    }
                    else
                    {
                        correctionIndex++;
                    }
                }
                fileName = fileNameTemp;
            }
            else
            {
                // A non-correction name is not probed, so an existing file with this name is
                // overwritten when saved.
                fileName = String.Format("{0}{1} {2} {3} {4} {5}.xml", formCode, sequenceNumber, surName, firstName, idEmployee.ToString(), year);
            }
           return fileName;
        }

        #endregion

        #region Raporty z Rejstru

        /// <summary>
        /// Rebuilds printable declarations from stored documents, grouped by layout. Print options
        /// go into fields first because SetAdditionalData reads them, and procedureManager is
        /// resolved here for the same reason.
        /// </summary>
        public void GetRexpDataFromRDF(List<IIdentifier> identifiersList, out List<IRaportParametersRDF> listDeclaration, bool printExplanations,
            bool printNameAndSurname, bool printDualSide, bool printUSAddress, string footer)
        {
            this.printExplanations = printExplanations;
            this.printNameAndSurname = printNameAndSurname;
            this.printDualSide = printDualSide;
            this.printUSAddress = printUSAddress;
            this.footer = footer;
            IClientDocument document = null;
            CResult result = new CResult("GetRexpDataFromRDF");
            List<IRaportParametersRDF> listReturn = new List<IRaportParametersRDF>();
            procedureManager = container.Resolve<IStoredProcedureParallelManager>();
            employeeMgr = container.Resolve<IEmployeeMgr>();
            foreach (IIdentifier declarationId in identifiersList)
            {
                result = new CResult("GetRexpDataFromRDF");
                // A new result per document keeps one failed document from marking the others as
                // failed.
                result.Add(ClientFacade.GetDocumentInfo(declarationId, ref document));
                if (document != null && result.Success)
                {
                    IDocument realDoc = document.Document;
                    if (realDoc.Attachments != null && realDoc.Attachments.Count > 0)
                    {
                        foreach (IAttachment attachment in realDoc.Attachments)
                        {
                            // Only DocumentData attachments are parsed; an attachment without
                            // KodFormularza or WariantFormularza is skipped.
                            if (attachment.ContentType.Symbol == PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Symbol)
                            {
                                XmlDocument xmlDoc = new XmlDocument();
                                xmlDoc.Load(attachment.Content);
                                XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("KodFormularza");
                                if (nodeList == null || nodeList.Count <= 0)
                                {
                                    continue;
                                }
                                String codeFormRDF = nodeList.Item(0).InnerText;
                                nodeList = xmlDoc.DocumentElement.GetElementsByTagName("WariantFormularza");
                                if (nodeList == null || nodeList.Count <= 0)
                                {
                                    continue;
                                }
                                String variantOfTheFormRDF = nodeList.Item(0).InnerText;
                                var isDeclarationSent = GetDeclarationStatus(declarationId);
                                String referenceNumber = String.Empty;
                                String statementOfPayerFirstName = String.Empty;
                                String statementOfPayerLastName = String.Empty;
                                // A reference number is fetched only for confirmed declarations;
                                // for every other status it stays empty.
                                if (isDeclarationSent == DeclarationStatus.Confirmed)
                                {
                                    ClientFacade.GetDeclarationReferenceNumber(declarationId, ref referenceNumber);
                                }
                                // Exact type match, so subclasses of TaxDeclaration get no payer
                                // names. Lookup errors are swallowed and the names stay empty.
                                if (realDoc.GetType() == typeof(TaxDeclaration))
                                {
                                    TaxDeclaration taxDeclaration = realDoc as TaxDeclaration;
                                    try
                                    {
                                        PrilaDex.Documents.Document declaration = taxDeclaration;
                                        Lorvomex.Common.Subjects.Persons.IPerson person;
                                        result.Add(Lorvomex.Common.Subjects.Persons.FPersons.GetPersonByUserId(declaration.IssuedById, out person));
                                        if (result.Success && person != null)
                                        {
                                            statementOfPayerFirstName = person.Firstname;
                                            statementOfPayerLastName = person.Surname;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                // Uses the first subject with the TaxPayer role; a document with
                                // none, or whose subject maps to no employee, adds nothing.
                                var taxPayerSubject = realDoc.Subjects.Where(s => s.Role.Symbol.Equals(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxPayer.Symbol)).FirstOrDefault();
                                if (taxPayerSubject != null)
                                {
                                    var employee = employeeMgr.GetEmployessByCMNGuid(taxPayerSubject.Id.GuidId);
                                    if (employee != null)
                                    {
                                        try
                                        {
                                            // continue inside the switch moves on to the next
                                            // attachment; a form or variant not listed falls
                                            // through with nothing added, and any exception during
                                            // preparation is swallowed for that attachment.
                                            if (String.Equals(codeFormRDF, "PIT-11"))
                                            {
                                                switch (variantOfTheFormRDF)
                                                {
                                                    case "23":
                                                        {
                                                            PrepareEdeclarationRDF<PIT11_23Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF, listReturn
                                                                , employee);
                                                            continue;
                                                        }
                                                    case "24":
                                                        {
                                                            PrepareEdeclarationRDF<PIT11_24Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF
                                                                , listReturn, employee);
                                                            continue;
                                                        }
                                                    case "25":
                                                        {
                                                            PrepareEdeclarationRDF<PIT11_25Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF
                                                                , listReturn, employee);
                                                            continue;
                                                        }
                                                    case "26":
                                                        {
                                                            PrepareEdeclarationRDF<PIT11_26Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF
                                                                , listReturn, employee);
                                                            continue;
                                                        }
                                                    case "27":
                                                        {
                                                            PrepareEdeclarationRDF<PIT11_27Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF
                                                                , listReturn, employee);
                                                            continue;
                                                        }
                                                }
                                            }
                                            if (String.Equals(codeFormRDF, "PIT-8C"))
                                            {
                                                switch (variantOfTheFormRDF)
                                                {
                                                    case "8":
                                                        {
                                                            PrepareEdeclarationRDF<PIT8C_8Declaration>(xmlDoc.OuterXml, referenceNumber, xmlDoc, statementOfPayerFirstName, statementOfPayerLastName, codeFormRDF, variantOfTheFormRDF
                                                                , listReturn, employee);
                                                            continue;
                                                        }
                                                    case "9":
                                                        break;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            listDeclaration = listReturn;
        }

        /// <summary>
        /// Adds the declaration to the group for its layout name, or starts a new group. A new
        /// group's title is "&lt;form code&gt; &lt;employee name&gt;", but each added member
        /// overwrites it with the bare form code, so a group with two employees ends up titled just
        /// "PIT-11".
        /// </summary>
        private void AddDeclarationToReturn(string repxName, Object declarationObject, List<IRaportParametersRDF> returnList, IEmplData employeeData, string formCodeOfDeclaration)
        {
            string title = string.Empty;
            // A null or empty list goes to the else branch, which starts the first group.
            if (returnList?.Count > 0)
            {
                var raportParametersRDF = returnList.FirstOrDefault(x => x.RepxName == repxName);
                if (raportParametersRDF != null)
                {
                    ((List<Object>)raportParametersRDF.PitObject).Add(declarationObject);
                    raportParametersRDF.DescriptionList.Add(employeeData.DisplayName);
                    raportParametersRDF.IdsEmployeeList.Add(employeeData.id);
                    raportParametersRDF.Title = formCodeOfDeclaration;
                }
                else
                {
                    List<Object> declarationList = new List<Object>();
                    declarationList.Add(declarationObject);
                    List<string> descriptionList = new List<string>();
                    descriptionList.Add(employeeData.DisplayName);
                    List<int> idsEmployee = new List<int>();
                    idsEmployee.Add(employeeData.id);
                    title = formCodeOfDeclaration + " " + employeeData.DisplayName;
                    returnList.Add(new RaportParametersRDF{ RepxName = repxName, 
                        DescriptionList = descriptionList, 
                        IdsEmployeeList = idsEmployee, 
                        PitObject = declarationList,
                        Title = title});
                }
            }
            else
            {
                List<Object> declarationList = new List<Object>();
                declarationList.Add(declarationObject);
                List<string> descriptionList = new List<string>();
                descriptionList.Add(employeeData.DisplayName);
                List<int> idsEmployee = new List<int>();
                idsEmployee.Add(employeeData.id);
                title = formCodeOfDeclaration + " " + employeeData.DisplayName;
                returnList.Add(new RaportParametersRDF
                {
                    RepxName = repxName,
                    DescriptionList = descriptionList,
                    IdsEmployeeList = idsEmployee,
                    PitObject = declarationList,
                    Title = title
                });
            }
        }

        /// <summary>
        /// Fills in print data that stored declarations lack: the reference number, the tax office
        /// address, the firm name, country and identifier names decoded through dictionaries, and
        /// the print options kept in fields.
        /// </summary>
        private void SetAdditionalData<T>(T declarationObject, string referenceNumber, XmlDocument xmlDocument, string statementOfPayerFirstName, string statementOfPayerLastName) where T : Declaration<T>, new()
        {
            if (declarationObject == null)
            {
                return;
            }
            declarationObject.SetReferenceNumber(referenceNumber);
            XmlNodeList nodeList = xmlDocument.DocumentElement.GetElementsByTagName("KodUrzedu");
            int idCodeFirmOffice;
            // The office address is looked up only when printUSAddress is set and KodUrzedu parses
            // as an integer; only the first row returned is used.
            if (nodeList != null && nodeList.Count > 0 && this.printUSAddress && Int32.TryParse(nodeList.Item(0).InnerText, out idCodeFirmOffice))
            {
                List<SqlResultIntString> list = procedureManager.RunProcedure<SqlResultIntString>("[KD].[kd_PIT_GetUSAddress]", new List<SqlParameter>()
                                                        {
                                                            new SqlParameter("codeId", idCodeFirmOffice.ToString())
                                                        }.ToArray());
                if (list?.Count > 0)
                {
                    SqlResultIntString firstFofCode = list.First();
                    declarationObject.SetUSAdressToPrint(firstFofCode.Value);
                }
            }
            //wzrzucone zostaje nazwa firmy do wydruków
            declarationObject.SetFirmShortName(CompanyData.ShortName);
            // The prefixed "etd:KodKraju" element is tried first, because the tag search matches
            // qualified names; the unprefixed KodKraju is the fallback.
            nodeList = xmlDocument.DocumentElement.GetElementsByTagName("etd:KodKraju");
            if (nodeList != null && nodeList.Count > 0)
            {
                string countryName = GetElementName(countryGuid, nodeList.Item(0).InnerText);
                declarationObject.SetCountryToPrint(countryName);
            }
            else
            {
                nodeList = xmlDocument.DocumentElement.GetElementsByTagName("KodKraju");
                if (nodeList != null && nodeList.Count > 0)
                {
                    string countryName = GetElementName(countryGuid, nodeList.Item(0).InnerText);
                    declarationObject.SetCountryToPrint(countryName);
                }
            }
            nodeList = xmlDocument.DocumentElement.GetElementsByTagName("KodKrajuWydania");
            if (nodeList != null && nodeList.Count > 0)
            {
                string countryName = GetElementName(countryGuid, nodeList.Item(0).InnerText);
                declarationObject.SetCountryOfForeginID(countryName);
            }
            nodeList = xmlDocument.DocumentElement.GetElementsByTagName("RodzajNrId");
            if (nodeList != null && nodeList.Count > 0)
            {
                string foreginName = GetElementName(this.foreginDocument, nodeList.Item(0).InnerText);
                declarationObject.SetForeginID(foreginName);
            }
            declarationObject.SetFooter(this.footer);
            if (printNameAndSurname)
            {
                declarationObject.PrintExtraEmplyeeData();
            }
            declarationObject.SetPrintingDualSide(this.printDualSide);
            declarationObject.SetPrintExplanations(this.printExplanations);
            declarationObject.SetStatementOfPayerFirstName(statementOfPayerFirstName);
            declarationObject.SetStatementOfPayerLastName(statementOfPayerLastName);
            declarationObject.CheckNipValue();
        }

        /// <summary>
        /// Translates a code into an element title from a dictionary. The code attribute is the
        /// first extended attribute whose upper-cased name is "KOD" or "KOD KRAJU" (its original
        /// spelling is kept for matching), and "KOD" is used when none is found.
        /// </summary>
        private string GetElementName(Guid dictGuid, string codeValue)
        {
            Lorvomex.Common.StructTree.Struct.IDict dict = null;
            CResult result = new CResult("Slowniki");

            Lorvomex.Common.StructTree.Struct.FDicts.GetDictByGuid(dictGuid, out dict);

            DREnumerable<Lorvomex.Common.StructTree.Struct.CElement> elements;
            String nameAttributeCode = "KOD";
            for (int i = 0; i < dict.ExtendedAttributes.Count(); i++)
            {
                //znajdź właściwy atrybut dla danego slownika
                string attrName = dict.ExtendedAttributes[i].Name;
                attrName = attrName.ToUpper();
                if (attrName.CompareTo("KOD") == 0 ||
                    attrName.CompareTo("KOD KRAJU") == 0)
                {
                    nameAttributeCode = dict.ExtendedAttributes[i].Name;
                    break;
                }
            }
            result.Add(Lorvomex.Common.StructTree.Struct.FElements.GetElements(new CIdentifier(dictGuid), out elements));
            if (result.Success)
            {
                // The using block disposes the enumeration even when a match returns early.
                using (elements)
                {
                    foreach (Lorvomex.Common.StructTree.Struct.CElement element in elements)
                    {
                        foreach (Lorvomex.Common.StructTree.Struct.IExAttribute attribute in element.ExtendedAttributes)
                        {
                            if (attribute.Name == nameAttributeCode)
                            {
                                // The code must match the attribute's string value exactly,
                                // including case; with no match or a failed fetch the result is an
                                // empty string, and callers set that empty name.
                                if (attribute.Value.ToString() == codeValue)
                                {
                                    return element.Title;
                                }
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        #endregion
    }
}
