/*
 * Sends the contents of a parsed XML document to an external service through aPIService and trims
 * the document down to what the service accepted. SendDocumentToApi first walks every UCZESTNIK
 * entry and builds one request list per kind of data. It then sends the lists in a fixed order:
 * registrations, declarations, contributions, corrections, changed employee data, transfers. A
 * failed item is removed from the document, and a per-employee message is added through
 * AddErrorExportMessage, while authorization-type failures abort the whole call with a general
 * message. A final pass drops entries left with nothing to report and attaches status sections to
 * the messages list.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using static Lorvomex.Common.Defs.Tracing.FTrace;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using Lorvomex.Common.Defs.Tracing;
using PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Common.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Attributes;
using API = PrilaDex.Payroll.Common.BusinessLayer.PPK.API;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// Stateless apart from its injected collaborators, so one instance can run SendDocumentToApi
    /// repeatedly; each call keeps its working lists in locals.
    /// </summary>
    public class ApiSendData
    {
        /// <summary>
        /// Used only to fetch ParticipantIDPPK records for the employees in the document, which
        /// AddErrorExportMessage later uses to map an account number back to an employee id.
        /// </summary>
        private ActualDataFromSQL actualDataFromSQL;
        /// <summary>
        /// This and the other fields down to apiPluginService, except employeeMgr, are read only to
        /// build the ImportPpkService that stores numbers returned at registration.
        /// </summary>
        private IStoredProcedureManager storedProcedureManager;
        /// <summary>
        /// Read by AddErrorExportMessage to load the employee's name before a per-employee error
        /// message is created.
        /// </summary>
        private IEmployeeMgr employeeMgr;
        private ICppEmployeeMgr cppEmployeeMgr;
        private ILoginService loginService;
        private IHRMgr hrMgr;
        private IPpkParticipantRepository ppkParticipantRepository;
        private IPpkRecivedDataRepository ppkRecivedDataRepository;
        /// <summary>
        /// Records a successful contribution batch and returns the id handed back through
        /// contributionsTransferId.
        /// </summary>
        private IPpkContributionTransferRepository ppkContributionTransferRepository;
        private ISettingsSafe iSettingsSafe;
        private IPpkSettingsService ppkSettingsService;
        private ApiPluginService apiPluginService;
        /// <summary>
        /// Every outbound call (status probe, registration, lookup, declarations, contributions,
        /// corrections, data changes, transfers) goes through this service.
        /// </summary>
        private APIService aPIService;
        private IEventMgr eventMgr;

        /// <summary>
        /// Only stores the references; nothing is checked for null, and SendDocumentToApi
        /// dereferences aPIService, actualDataFromSQL and the repositories without guards.
        /// </summary>
        public ApiSendData(ActualDataFromSQL actualDataFromSQL, IStoredProcedureManager storedProcedureManager, IEmployeeMgr employeeMgr,
            ICppEmployeeMgr cppEmployeeMgr, ILoginService loginService, IHRMgr hrMgr, IEventMgr eventMgr, IPpkParticipantRepository ppkParticipantRepository, IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkRecivedDataRepository ppkRecivedDataRepository, ISettingsSafe iSettingsSafe, IPpkSettingsService ppkSettingsService, ApiPluginService apiPluginService, APIService aPIService)
        {
            this.actualDataFromSQL = actualDataFromSQL;
            this.storedProcedureManager = storedProcedureManager;
            this.employeeMgr = employeeMgr;
            this.cppEmployeeMgr = cppEmployeeMgr;
            this.loginService = loginService;
            this.hrMgr = hrMgr;
            this.eventMgr = eventMgr;
            this.ppkParticipantRepository = ppkParticipantRepository;
            this.ppkContributionTransferRepository = ppkContributionTransferRepository;
            this.ppkRecivedDataRepository = ppkRecivedDataRepository;
            this.iSettingsSafe = iSettingsSafe;
            this.ppkSettingsService = ppkSettingsService;
            this.apiPluginService = apiPluginService;
            this.aPIService = aPIService;
        }

        /// <summary>
        /// Returns the same document object, modified in place, when entries remain after sending
        /// or when onlyDeclarationsData is set; returns null when doc is not the XML PPK type, when
        /// a fatal service error aborts the run, or when nothing is left. generalMessage is set
        /// only on an abort, and contributionsTransferId stays 0 unless contributions were sent and
        /// saveDataToRepository is true.
        /// </summary>
        public PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK SendDocumentToApi(object doc, DateTime onMonth, bool onlyDeclarationsData, List<IExportMessage> messages, out string generalMessage, out int contributionsTransferId, bool saveDataToRepository = true)
        {
            // Reused as the out target of TRANSFER.Validate in the final cleanup pass.
            string errorMessage = null;
            // A null list is replaced by a new local one, so messages gathered in that case stay
            // inside this call and are not visible to the caller.
            if (messages == null)
            {
                messages = new List<IExportMessage>();
            }
            // Out parameters get their defaults up front, so every early return below leaves 0 and
            // null unless a later step has already set them.
            contributionsTransferId = 0;
            generalMessage = null;
            // Running total of the four contribution amounts over all contributions queued for
            // sending. For example, two entries each with 40 employee basic and 30 employer basic
            // give 140, which is stored with the transfer record.
            double updatedDepositAmount = 0;
            // Any other type of doc skips all work and reaches the final return null.
            if (doc is PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK)
            {
                PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK ppkDoc = doc as PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;
                List<ParticipantIDPPK> participantIDPPKs = null;
                DateTime date;
                // One list per kind of request; each is filled in the first pass and sent in its
                // own block later, so a kind with no items makes no service call.
                List<API.EmployeeRegistrationData> employeeRegistrationDataList = new List<API.EmployeeRegistrationData>();
                List<API.Declaration> declarationList = new List<API.Declaration>();
                API.ContributionsList contributionsMonth = new API.ContributionsList();
                List<Contribution> contributionsList = new List<Contribution>();
                List<Correction> correctionsList = new List<Correction>();
                List<ChangedEmployeeData> employeeChangeDataList = new List<ChangedEmployeeData>();
                List<TransferPaymentData> transferPaymentDataList = new List<TransferPaymentData>();
                // With no UCZESTNIK list every request list stays empty, nothing is sent, and the
                // method ends returning the document only if onlyDeclarationsData is set.
                if (ppkDoc.DANE_UCZESTNIKA != null)
                {
                    // Collects ID_KIP values so the matching ParticipantIDPPK rows can be read in
                    // one query, taken as of the current time.
                    List<int> empployeeIDList = new List<int>();
                    foreach (UCZESTNIK participant in ppkDoc.DANE_UCZESTNIKA)
                    {
                        empployeeIDList.Add(participant.ID_KIP);
                    }
                    participantIDPPKs = actualDataFromSQL.GetIDPPKs(empployeeIDList, DateTime.Now);
                    foreach (UCZESTNIK uczestnik in ppkDoc.DANE_UCZESTNIKA)
                    {
                        // A registration request is built from the whole entry, not just its
                        // REJESTRACJA part.
                        if (uczestnik.REJESTRACJA != null)
                        {
                            API.EmployeeRegistrationData registrationData = new API.EmployeeRegistrationData(uczestnik);
                            employeeRegistrationDataList.Add(registrationData);
                        }
                        if (uczestnik.DANE_DEKLARACJI != null)
                        {
                            foreach (DEKLARACJA declarationData in uczestnik.DANE_DEKLARACJI)
                            {
                                // Declarations whose mapped DeclarationType comes out empty are
                                // never sent, but they stay in the entry's DANE_DEKLARACJI and
                                // still count in the status pass.
                                API.Declaration declaration = new API.Declaration(declarationData, uczestnik);
                                if (!string.IsNullOrEmpty(declaration?.DeclarationType))
                                {
                                    declarationList.Add(declaration);
                                }
                            }
                        }
                        if (uczestnik.SKLADKA != null)
                        {
                            // A contribution is queued only if at least one of the four amounts is
                            // positive; an SKLADKA with all amounts zero or below is not sent but
                            // remains on the entry.
                            if (uczestnik.SKLADKA.UCZ_WAR_POD > 0 || uczestnik.SKLADKA.FIR_WAR_POD > 0 || uczestnik.SKLADKA.UCZ_WAR_DOD > 0 || uczestnik.SKLADKA.FIR_WAR_DOD > 0)
                            {
                                // The period of the whole batch comes from the first qualifying
                                // SKLADKA whose SKL_ZA_OKRES parses as a date; later entries are
                                // not compared against it. If none parse, Year and Month keep the
                                // values the new ContributionsList started with.
                                if (contributionsMonth.Year == 0 || contributionsMonth.Month == 0)
                                {
                                    if (DateTime.TryParse(uczestnik.SKLADKA.SKL_ZA_OKRES, out date))
                                    {
                                        contributionsMonth.Year = date.Year;
                                        contributionsMonth.Month = date.Month;
                                    }
                                }
                                Contribution contribution = new Contribution(uczestnik);
                                // The total uses the amounts as read by the Contribution object,
                                // so it matches what goes into the batch.
                                updatedDepositAmount += contribution.BasicContributionEmployee + contribution.ExtraContributionEmployee + contribution.BasicContributionEmployer + contribution.ExtraContributionEmployer;
                                contributionsList.Add(contribution);
                            }
                        }
                        // Each KOREKTA becomes its own Correction here; they are regrouped per
                        // employee before sending.
                        if (uczestnik.DANE_KOREKT?.Count() > 0)
                        {
                            foreach (KOREKTA correctionData in uczestnik.DANE_KOREKT)
                            {
                                Correction correction = new Correction(uczestnik, correctionData);

                                correctionsList.Add(correction);
                            }
                        }
                        // The prepared change object is sent as-is; this pass does not look at
                        // UCZESTNIK_ZMIANA or DANE_ZMIANA.
                        if (uczestnik.ChangedEmployeeDataAPI != null)
                        {
                            employeeChangeDataList.Add(uczestnik.ChangedEmployeeDataAPI);
                        }
                        if (uczestnik.LISTA_TRANSFEROW != null)
                        {
                            foreach (TRANSFER transfer in uczestnik.LISTA_TRANSFEROW)
                            {
                                // Each TRANSFER keeps its ROW_ID in the request, which is how a
                                // failed one is found and removed from the entry later.
                                TransferPaymentData transferPayment = new TransferPaymentData(uczestnik, transfer);
                                transferPaymentDataList.Add(transferPayment);
                            }
                        }
                    }
                }
                // The outer try catches anything the per-item handlers let through, such as a
                // failure while building ImportPpkService or reading the transfer attribute, and
                // turns it into the same abort as the inner generic handlers.
                try
                {
                    if (employeeRegistrationDataList?.Count > 0)
                    {
                        // Created only when there is something to register, and used to save the
                        // identifier the service returns for each employee.
                        IImportPpkService importPkkService = new ImportPpkService(storedProcedureManager, cppEmployeeMgr, iSettingsSafe, null, loginService, hrMgr, eventMgr, ppkParticipantRepository, ppkRecivedDataRepository, apiPluginService, ppkSettingsService);
                        // The status probe only sets ServiceNotImplemented:
                        // NotImplementedException marks a service without a status call, while any
                        // other failure is logged and ignored, so registration still goes ahead.
                        bool ServiceNotImplemented = false;
                        try
                        {
                            aPIService.GetStatus(null);
                        }
                        catch (NotImplementedException nex)
                        {
                            ServiceNotImplemented = true;
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), nex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), nex.Message);
                        }
                        catch (Exception ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                        }
                        //ważne - rejestruj pracownika jako pierwszego
                        foreach (API.EmployeeRegistrationData item in employeeRegistrationDataList)
                        {
                            // The unmodified value is kept because the second lookup below retries
                            // with the number exactly as it was in the document, spaces included.
                            var numberPesel = item.IdentityDocumentNumber;
                            bool numerRecived = false;
                            try
                            {
                                // Spaces are stripped in place on the request object, so the
                                // registration and the first lookup both see the compacted number.
                                item.IdentityDocumentNumber = numberPesel?.Replace(" ", "");
                                API.EmployeeIDs employeeIDs = aPIService.RegisterEmployee(item);
                                API.EmployeeIDs employeeIDs_Find = new API.EmployeeIDs();
                                API.EmployeeFindData employeeFindData = new API.EmployeeFindData(item);
                                // When the service reports the employee as already present, their
                                // identifiers are fetched instead. A failed lookup is only logged,
                                // and the registration result is kept.
                                if (employeeIDs.FoundTheSameEmployee)
                                {
                                    try
                                    {
                                        employeeIDs = aPIService.FindEmployee(employeeFindData);
                                    }
                                    catch (Exception ex)
                                    {
                                        FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                        FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    }
                                }
                                // The registration counts as done when an IFId came back or when
                                // the service does not return one at all (ReturnIFiId false). The
                                // IFId is stored only when it exists and EmployeeNumberKIP parses
                                // as an int.
                                if (!string.IsNullOrEmpty(employeeIDs.IFId) || !employeeIDs.ReturnIFiId)
                                {
                                    if (int.TryParse(item.EmployeeNumberKIP, out int idPrac) && !string.IsNullOrEmpty(employeeIDs.IFId))
                                    {
                                        importPkkService.NumerPpkProces(idPrac, item.Name, item.SecondName, item.Surname, null, employeeIDs.IFId);
                                    }
                                    numerRecived = true;
                                }
                                else if (employeeIDs.ReturnIFiId)
                                {
                                    employeeFindData.IdentityDocumentNumber = numberPesel;
                                    employeeIDs = aPIService.FindEmployee(employeeFindData);
                                    if (!string.IsNullOrEmpty(employeeIDs.IFId))
                                    {
                                        if (int.TryParse(item.EmployeeNumberKIP, out int idPrac))
                                        {
                                            importPkkService.NumerPpkProces(idPrac, item.Name, item.SecondName, item.Surname, null, employeeIDs.IFId);
                                        }

                                        numerRecived = true;
                                    }
                                }

                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                string validationMessage = string.Empty;
                                if (ex != null)
                                {
                                    if (ex.Errors?.Count > 0)
                                    {
                                        foreach (ErrorModel errorModel in ex.Errors)
                                        {
                                            if (!string.IsNullOrEmpty(validationMessage))
                                            {
                                                validationMessage += ", ";
                                            }
                                            validationMessage += errorModel.Message;
                                        }
                                    }
                                }
                                if (int.TryParse(item.EmployeeNumberKIP, out int employeeIdTryParse))
                                {
                                    AddErrorExportMessage(messages, employeeIdTryParse, null, validationMessage, null);
                                }
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                    "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.EmployerNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                if (int.TryParse(item.EmployeeNumberKIP, out int employeeNumberKIP))
                                {
                                    string employeeExportMessage = "Uczestnik nie został odnaleziony w instytucji finasowej. Przejdź na stronę instytucji finasowej i sprawdź poprawność danych uczestnika.";
                                    AddErrorExportMessage(messages, employeeNumberKIP, null, employeeExportMessage, null);
                                }
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (Exception ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = ex.Message;
                                doc = false;
                                return null;
                            }
                            // The entry is matched by comparing EmployeeNumberKIP with ID_KADRY,
                            // ignoring case; if no match is found, Remove gets null and the list
                            // is unchanged. This entry's declarations, contributions and other
                            // items were already copied into the request lists, so they are still
                            // sent below.
                            if (!numerRecived)
                            {
                                ppkDoc.DANE_UCZESTNIKA?.Remove(ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => item.EmployeeNumberKIP.Equals(x.ID_KADRY, StringComparison.InvariantCultureIgnoreCase)));
                            }
                            else if (ServiceNotImplemented)
                            {
                                UCZESTNIK registeredParticipant = ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => item.EmployeeNumberKIP.Equals(x.ID_KADRY, StringComparison.InvariantCultureIgnoreCase));
                                if (registeredParticipant != null)
                                {
                                    registeredParticipant.REJESTRACJA.Processed = true;
                                }
                            }

                        }
                    }
                    // Declarations are sent one at a time, so a rejected one only affects its own
                    // DEKLARACJA.
                    if (declarationList?.Count > 0)
                    {
                        foreach (API.Declaration item in declarationList)
                        {
                            bool successfulySentDeclaration = false;
                            try
                            {
                                aPIService.SendDeclarations(item);
                                successfulySentDeclaration = true;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.DeclarationNotSupportedException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                successfulySentDeclaration = true;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                if (ex != null)
                                {
                                    if (ex.Errors?.Count > 0)
                                    {
                                        foreach (ErrorModel errorModel in ex.Errors)
                                        {
                                            AddErrorExportMessage(messages, item.ID_KADRY, errorModel?.FailingValue, errorModel.Message, participantIDPPKs);
                                        }
                                    }
                                }
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ContractNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                AddErrorExportMessage(messages, item.ID_KADRY, null, ex.Message, null);
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                    "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (Exception ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = ex.Message;
                                doc = false;
                                return null;
                            }
                            // After a failure, the entry is found by parsing its ID_KADRY to int.
                            // Only the first DEKLARACJA whose TYP_DEKLARACJI equals the mapped
                            // type is dropped, by rebuilding the array without it.
                            if (!successfulySentDeclaration)
                            {
                                int idTryParse = 0;
                                UCZESTNIK declarationParticipant = ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out idTryParse) && item.ID_KADRY == idTryParse);
                                if (declarationParticipant != null)
                                {
                                    DEKLARACJA dEKLARACJA = declarationParticipant.DANE_DEKLARACJI?.FirstOrDefault(x => x.TYP_DEKLARACJI == GetDeclarationTypeFromApiType(item.DeclarationType));
                                    if (dEKLARACJA != null)
                                    {
                                        declarationParticipant.DANE_DEKLARACJI = declarationParticipant.DANE_DEKLARACJI.Where(x => x != dEKLARACJA).ToArray();
                                    }
                                }
                            }
                        }
                    }
                    // All contributions go out in one batch call, so validation errors on any
                    // employee reject the whole batch.
                    if (contributionsList?.Count > 0)
                    {
                        contributionsMonth.Contributions = contributionsList.ToArray();
                        bool successfulSentCintributions = false;
                        try
                        {
                            // The transfer id returned by the service is saved only when
                            // saveDataToRepository is true, and the repository's id becomes
                            // contributionsTransferId; otherwise it stays 0.
                            string transferId = aPIService.SendContributions(contributionsMonth);
                            if (saveDataToRepository)
                            {
                                contributionsTransferId = ppkContributionTransferRepository.AddContributionTransfer(contributionsMonth.Month, contributionsMonth.Year, transferId, updatedDepositAmount);
                            }
                            successfulSentCintributions = true;
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            if (ex != null)
                            {
                                if (ex.Errors?.Count > 0)
                                {
                                    foreach (ErrorModel errorModel in ex.Errors)
                                    {
                                        AddErrorExportMessage(messages, errorModel.EmployeeNumberKIP, errorModel?.FailingValue, errorModel.Message, participantIDPPKs);
                                    }
                                }
                            }
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                            doc = false;
                            return null;
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                            doc = false;
                            return null;
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                            doc = false;
                            return null;
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                            doc = false;
                            return null;
                        }
                        catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                            doc = false;
                            return null;
                        }
                        catch (Exception ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                            generalMessage = ex.Message;
                            doc = false;
                            return null;
                        }
                        // A rejected batch clears SKLADKA on every entry, not only on those named
                        // in the errors, so no contribution is reported as sent.
                        if (!successfulSentCintributions)
                        {
                            foreach (var uczestnik in ppkDoc?.DANE_UCZESTNIKA)
                            {
                                uczestnik.SKLADKA = null;
                            }
                        }
                    }
                    if (correctionsList?.Count > 0)
                    {
                        // Corrections are grouped by employee id, so each employee's corrections
                        // go out in one call; for example, three corrections for id 5 and one for
                        // id 8 make two calls.
                        IEnumerable<IGrouping<int, Correction>> correctionsGroup = correctionsList.GroupBy(x => x.ID_KADRY);
                        if (correctionsGroup != null && correctionsGroup.Count() > 0)
                        {
                            foreach (IEnumerable<Correction> item in correctionsGroup)
                            {
                                bool successfulySentCorrection = false;
                                int employeeId = 0;
                                // The group key could be used directly; the id is taken from the
                                // first correction, and it equals that key.
                                Correction correction = item.FirstOrDefault();
                                if (correction != null)
                                {
                                    employeeId = correction.ID_KADRY;
                                }
                                try
                                {
                                    aPIService.RegisterContributionCorection(item);
                                    successfulySentCorrection = true;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    if (ex != null)
                                    {
                                        if (ex.Errors?.Count > 0)
                                        {
                                            foreach (ErrorModel errorModel in ex.Errors)
                                            {
                                                // Every error in the group is reported against the
                                                // same employeeId, since the whole group was sent
                                                // together.
                                                AddErrorExportMessage(messages, employeeId, errorModel?.FailingValue, errorModel.Message, participantIDPPKs);
                                            }
                                        }
                                    }
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                        "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (Exception ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = ex.Message;
                                    doc = false;
                                    return null;
                                }
                                // One failure drops all of that employee's DANE_KOREKT, matching
                                // the all-or-nothing call per group.
                                if (!successfulySentCorrection)
                                {
                                    int idTryParse = 0;
                                    UCZESTNIK correctionParticipant = ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out idTryParse) && employeeId == idTryParse);
                                    if (correctionParticipant != null)
                                    {
                                        correctionParticipant.DANE_KOREKT = null;
                                    }
                                }
                            }
                        }
                    }
                    // Each change request is sent on its own, and its employee is identified
                    // through Data.EmployeeNumber.
                    if (employeeChangeDataList?.Count > 0)
                    {
                        foreach (ChangedEmployeeData item in employeeChangeDataList)
                        {
                            bool successfulySentEmployeeChange = false;
                            try
                            {
                                aPIService.ChangeEmployeeData(item);
                                successfulySentEmployeeChange = true;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                if (ex != null)
                                {
                                    if (ex.Errors?.Count > 0)
                                    {
                                        foreach (ErrorModel errorModel in ex.Errors)
                                        {
                                            if (int.TryParse(item.Data?.EmployeeNumber, out int employeeNumber))
                                            {
                                                AddErrorExportMessage(messages, employeeNumber, errorModel?.FailingValue, errorModel.Message, participantIDPPKs);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.EmployerNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                string employeeExportMessage = "Uczestnik nie został odnaleziony w instytucji finasowej.\nPrzejdź na stronę instytucji finasowej i sprawdź poprawność danych uczestnika.";
                                if (int.TryParse(item.Data?.EmployeeNumber, out int employeeNumber))
                                {
                                    AddErrorExportMessage(messages, employeeNumber, null, employeeExportMessage, participantIDPPKs);
                                }
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                    "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                doc = false;
                                return null;
                            }
                            catch (Exception ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                generalMessage = ex.Message;
                                doc = false;
                                return null;
                            }
                            // Any failure adds this general message as well, so a validation
                            // failure leaves both the specific errors and this text in the
                            // employee's Details.
                            if (!successfulySentEmployeeChange)
                            {
                                string employeeExportMessage = "Dane uczestnika w instytucji finansowej nie zostały przetworzone lub zaimportowane do programu.";
                                if (int.TryParse(item.Data?.EmployeeNumber, out int employeeNumber))
                                {
                                    AddErrorExportMessage(messages, employeeNumber, null, employeeExportMessage, participantIDPPKs);
                                }
                            }
                            if (!successfulySentEmployeeChange)
                            {
                                int idTryParse = 0;
                                // Here the entry is matched on ID_KIP, not ID_KADRY. All three
                                // change fields are cleared, so the status pass no longer reports
                                // a data change for it.
                                UCZESTNIK uczestnik = ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => int.TryParse(item.Data?.EmployeeNumber, out idTryParse) && x.ID_KIP == idTryParse);
                                if (uczestnik != null)
                                {
                                    uczestnik.UCZESTNIK_ZMIANA = null;
                                    uczestnik.DANE_ZMIANA = null;
                                    uczestnik.ChangedEmployeeDataAPI = null;
                                }
                            }
                        }
                    }
                    // Transfers are sent only when the service method has no
                    // NotImplementedMethodAttribute; with the attribute, the run stops before any
                    // transfer is sent.
                    if (transferPaymentDataList?.Count > 0)
                    {
                        NotImplementedMethodAttribute notImplementedMethodAttribute = aPIService.GetAttributeFromSendtransferPaymentMethod();
                        if (notImplementedMethodAttribute == null)
                        {
                            foreach (var item in transferPaymentDataList)
                            {
                                bool successfulySentTransferPayment = false;
                                try
                                {
                                    aPIService.SendTransferPayment(item);
                                    successfulySentTransferPayment = true;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ValidationException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    if (ex != null)
                                    {
                                        if (ex.Errors?.Count > 0)
                                        {
                                            foreach (ErrorModel errorModel in ex.Errors)
                                            {
                                                AddErrorExportMessage(messages, item.ID_KADRY, errorModel?.FailingValue, errorModel.Message, participantIDPPKs);
                                            }
                                        }
                                    }
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ContractNotFoundException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    AddErrorExportMessage(messages, item.ID_KADRY, null, ex.Message, null);
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.NotAuthorizedException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Brak autoryzacji. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.UnknownErrorException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Nieznany błąd. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.BadAuthorizationException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Autoryzacja się nie powiodła. Sprawdź czy działa połączenie internetowe oraz czy wprowadzono poprawne danych do autoryzacji. Aby potwierdzić poprawność tych danych, skontaktuj się z instytucją finansową." +
                                        "\nJeśli to nie rozwiąże problemu, skontaktuj się z pomocą techniczną Lorvomex.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.ForbiddenException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Zabroniony dostęp. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions.SubdomainNotFoundException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = "Nie znaleziono subdomeny. Spróbuj ponownie lub skontaktuj się z instytucją finansową.";
                                    doc = false;
                                    return null;
                                }
                                catch (Exception ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                                    generalMessage = ex.Message;
                                    doc = false;
                                    return null;
                                }
                                // Only the one TRANSFER with the same ROW_ID is removed from the
                                // entry's LISTA_TRANSFEROW; the employee's other transfers stay.
                                if (!successfulySentTransferPayment)
                                {
                                    int idTryParse = 0;
                                    UCZESTNIK transferParticipant = ppkDoc?.DANE_UCZESTNIKA?.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out idTryParse) && item.ID_KADRY == idTryParse);
                                    if (transferParticipant != null)
                                    {
                                        TRANSFER tRANSFER = transferParticipant.LISTA_TRANSFEROW?.FirstOrDefault(x => item.ROW_ID == x.ROW_ID);
                                        if (tRANSFER != null)
                                        {
                                            transferParticipant.LISTA_TRANSFEROW = transferParticipant.LISTA_TRANSFEROW.Where(x => x != tRANSFER).ToArray();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Logged under the name of the unsupported service method, with the
                            // attribute's description and error text; the error text is also shown
                            // to the user.
                            TraceEvent(SCTTraceEventType.Error, nameof(aPIService.SendTransferPayment), notImplementedMethodAttribute.Description + " - " + notImplementedMethodAttribute.ErrorMessage);
                            generalMessage = notImplementedMethodAttribute.ErrorMessage;
                            doc = false;
                            return null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Error, nameof(SendDocumentToApi), ex.Message);
                    generalMessage = ex.Message;
                    doc = false;
                    return null;
                }

                //Czyszczenie pliku z tego, co nie powinno być przsyłane do FI

                List<UCZESTNIK> itemsToDelete = new List<UCZESTNIK>();
                if (ppkDoc?.DANE_UCZESTNIKA != null)
                {
                    foreach (UCZESTNIK item in ppkDoc?.DANE_UCZESTNIKA)
                    {
                        //Oczyszczenie części uczestników, którzy mają obecnie tylko aktualizację pracodawcy
                        if (item.REJESTRACJA == null && item.UCZESTNIK_ZMIANA == null && item.DANE_ZMIANA == null && item.SKLADKA == null && item.DANE_KOREKT == null)
                        {
                            // An entry is dropped when none of its sections hold data. ZWOLNIENIE
                            // is not sent by this method, yet it is enough to keep the entry.
                            if ((item.DANE_DEKLARACJI == null || item.DANE_DEKLARACJI.Count() == 0) && item.ZWOLNIENIE == null && item.ChangedEmployeeDataAPI == null && item.LISTA_TRANSFEROW == null)
                            {
                                itemsToDelete.Add(item);
                                continue;
                            }
                        }
                        // Sections are listed in the order checked below. An entry with both
                        // ChangedEmployeeDataAPI and DANE_ZMIANA adds EmployeeChangeData twice.
                        List<ExportStatusType> exportStatusTypes = new List<ExportStatusType>();
                        //Grupowanie danych uczestnika do wyświetlenia w raporcie ich statusu
                        if (item.REJESTRACJA != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.Registration);
                        }
                        if (item.ChangedEmployeeDataAPI != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.EmployeeChangeData);
                        }
                        if (item.DANE_ZMIANA != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.EmployeeChangeData);
                        }
                        if (item.SKLADKA != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.Contribution);
                        }
                        if (item.DANE_KOREKT != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.Correction);
                        }
                        // A resignation adds its own section in addition to the general
                        // Declaration section.
                        if (item.DANE_DEKLARACJI?.Count() > 0)
                        {
                            if (item.DANE_DEKLARACJI?.Where(x => x.TYP_DEKLARACJI == DeclarationType.Resignation).FirstOrDefault() != null)
                            {
                                exportStatusTypes.Add(ExportStatusType.DeclarationResignation);
                            }
                            exportStatusTypes.Add(ExportStatusType.Declaration);
                        }
                        if (item.ZWOLNIENIE != null)
                        {
                            exportStatusTypes.Add(ExportStatusType.TransferBlocking);
                        }
                        // Transfers are checked locally with Validate. Invalid ones are removed
                        // and their errors joined with "\n " into one Error message, with employee
                        // id 0 if ID_KADRY does not parse.
                        if (item.LISTA_TRANSFEROW != null)
                        {
                            List<TRANSFER> transferList = new List<TRANSFER>();
                            string error = string.Empty;
                            int.TryParse(item.ID_KADRY, out int employeeIdTry);
                            foreach (var transferItem in item.LISTA_TRANSFEROW)
                            {
                                if (transferItem.Validate(out errorMessage))
                                {
                                    transferList.Add(transferItem);
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        error += "\n ";
                                    }
                                    error += errorMessage;
                                }
                            }
                            if (!string.IsNullOrEmpty(error))
                            {
                                IExportMessage exportMessage = new ExportMessage(employeeIdTry, item.IMIE, item.NAZWISKO, ExportStatusType.Error, error);
                                messages.Add(exportMessage);
                            }
                            // If no transfer passes validation, the whole entry is removed,
                            // including any other sections it still had.
                            if (transferList?.Count > 0)
                            {
                                item.LISTA_TRANSFEROW = transferList.ToArray();

                                exportStatusTypes.Add(ExportStatusType.Transfer);
                            }
                            else
                            {
                                itemsToDelete.Add(item);
                            }

                        }
                        // An entry whose only section is Contribution gets no status message here.
                        if (exportStatusTypes.Any(x => x != ExportStatusType.Contribution))
                        {
                            int idPrac = item.ID_KIP;
                            // The id comes from ID_KIP, or from parsed ID_KADRY when ID_KIP is not
                            // positive. If neither gives a value, no status is recorded.
                            if (idPrac > 0 || int.TryParse(item.ID_KADRY, out idPrac))
                            {
                                IExportMessage exportMessage = messages.FirstOrDefault(x => x.EmployeeId == idPrac);
                                if (exportMessage != null)
                                {
                                    exportMessage.SetSections(exportStatusTypes); //dodaj nowe sekcje, które zostały przetworzone dla danego pracownika
                                    // The four amounts are summed and formatted with N2 using the
                                    // current culture; for example, 30.5 and 40 give 70.50. The
                                    // result is appended after any error text already in Details.
                                    if (item.SKLADKA != null)
                                    {
                                        string employeeContributionMessage = $"Suma wpłat: {(item.SKLADKA.FIR_WAR_DOD + item.SKLADKA.FIR_WAR_POD + item.SKLADKA.UCZ_WAR_DOD + item.SKLADKA.UCZ_WAR_POD):N2}";
                                        if (string.IsNullOrEmpty(exportMessage.Details))
                                        {
                                            exportMessage.Details = employeeContributionMessage;
                                        }
                                        else
                                        {
                                            exportMessage.Details += ", " + employeeContributionMessage;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no earlier message for this employee, a new one is
                                    // built from the sections and the SKLADKA.
                                    messages.Add(new ExportMessage(idPrac, item.IMIE, item.NAZWISKO, exportStatusTypes, item.SKLADKA));
                                }
                            }
                        }
                    }
                }
                // The list is replaced by a new one without the collected entries, using Except
                // with the UCZESTNIK type's equality.
                if (itemsToDelete?.Count > 0)
                {
                    if (ppkDoc?.DANE_UCZESTNIKA != null)
                    {
                        ppkDoc.DANE_UCZESTNIKA = ppkDoc?.DANE_UCZESTNIKA.Except(itemsToDelete).ToList();
                    }
                }
                if (ppkDoc?.DANE_UCZESTNIKA?.Count > 0)
                {
                    return ppkDoc;
                }
                // With onlyDeclarationsData, the document is returned even when no entries are
                // left.
                if (onlyDeclarationsData)
                {
                    return ppkDoc;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds or merges one error for an employee into messages. If idKIP is not positive, the
        /// employee is looked up by account number (employeeRachPPK) in participantIDPPKs. For
        /// example, idKIP 0 with a matching row whose ID_KADRY is 17 reports against employee 17.
        /// </summary>
        private void AddErrorExportMessage(List<IExportMessage> messages, int idKIP, string employeeRachPPK, string message, List<ParticipantIDPPK> participantIDPPKs)
        {
            if (idKIP <= 0)
            {
                ParticipantIDPPK participant = participantIDPPKs != null ? participantIDPPKs.FirstOrDefault(x => x.PZIF_RACH_PPK == employeeRachPPK) : null;
                if (participant != null)
                {
                    idKIP = participant.ID_KADRY;
                }
            }
            // A positive id is reported only if employeeMgr returns that employee; otherwise the
            // message is silently dropped.
            if (idKIP > 0)
            {
                IList<IEmplData> emplData = employeeMgr.GetEmployess(new List<int>() { idKIP });
                if (emplData?.Count > 0)
                {
                    IEmplData employe = emplData.FirstOrDefault(x => x.id == idKIP);
                    if (employe != null)
                    {
                        // At most one message per employee: an existing one is switched to the
                        // error section and gets the new text appended after ", ".
                        IExportMessage exportMessage = messages.FirstOrDefault(x => x.EmployeeId == idKIP);
                        if (exportMessage != null)
                        {
                            exportMessage.SetErrorSection();
                            if (string.IsNullOrEmpty(exportMessage.Details))
                            {
                                exportMessage.Details = message;
                            }
                            else
                            {
                                exportMessage.Details = exportMessage.Details + ", " + message;
                            }
                        }
                        else
                        {
                            // A new error message takes the name from the loaded employee record,
                            // not from the document.
                            IExportMessage errorMessage = new ExportMessage(employe.id, employe.Name1, employe.Surname, ExportStatusType.Error, message);
                            messages.Add(errorMessage);
                        }
                    }
                }
            }
            else
            {
                IExportMessage exportMessage = messages.FirstOrDefault(x => x.EmployeeId == 0);
                if (exportMessage != null)
                {
                    // The shared entry is flagged through Error directly rather than
                    // SetErrorSection.
                    exportMessage.Error = true;
                    if (string.IsNullOrEmpty(exportMessage.Details))
                    {
                        exportMessage.Details = message;
                    }
                    else
                    {
                        exportMessage.Details = exportMessage.Details + ", " + message;
                    }
                }
                else
                {
                    IExportMessage errorMessage = new ExportMessage(0, "Firma", null, ExportStatusType.Error, message);
                    messages.Add(errorMessage);
                }
            }
        }
        /// <summary>
        /// Maps the service's declaration type string back to the document's DeclarationType,
        /// ignoring case, so "resume" gives Inclusion. A null or unknown string gives null, and
        /// then no DEKLARACJA is removed after a failed send unless its TYP_DEKLARACJI compares
        /// equal to null.
        /// </summary>
        private DeclarationType? GetDeclarationTypeFromApiType(string declarationType)
        {
            if ("RESIGNATION".Equals(declarationType, StringComparison.InvariantCultureIgnoreCase))
            {
                return DeclarationType.Resignation;
            }
            else if ("RESUME".Equals(declarationType, StringComparison.InvariantCultureIgnoreCase))
            {
                return DeclarationType.Inclusion;
            }
            else if ("AUTOMATIC_RESUME".Equals(declarationType, StringComparison.InvariantCultureIgnoreCase))
            {
                return DeclarationType.Except;
            }
            else if ("BASIC_CONTRIBUTION_CHANGE".Equals(declarationType, StringComparison.InvariantCultureIgnoreCase))
            {
                return DeclarationType.ChangeContributions;
            }
            else if ("EXTRA_CONTRIBUTION_CHANGE".Equals(declarationType, StringComparison.InvariantCultureIgnoreCase))
            {
                return DeclarationType.ChangeExtraContributions;
            }
            return null;
        }
    }
}
