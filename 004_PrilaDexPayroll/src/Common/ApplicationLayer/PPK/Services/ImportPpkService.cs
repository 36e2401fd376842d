/*
 * Imports PPK participant data into the HR database from an XML file (ProcessFromXml) or a plugin
 * API service (ProcessFromApi). The XML path rejects a file whose employer does not match the
 * company on record. It then identifies each participant as an employee and writes each section:
 * ID and account as dated HR rows via NumerPpkProces, and transfers, withdrawals and refunds as
 * serialized XML in the received-data repository. The API path either fetches transactions for a
 * stored date window ending yesterday and advances it, or looks up missing IDs and accounts and
 * then marks confirmed employees processed. Results come back as merged IImportMessage objects.
 */
using DevExpress.Mvvm.Native;
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PPK_Xml = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Defs.Tracing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// Apart from the injected services, the class keeps no per-import state. Each entry point
    /// builds its own message list, the API date windows are kept in iSettingsSafe, and hrMgr is
    /// reloaded for every employee write.
    /// </summary>
    public class ImportPpkService : Common.Interfaces.PPK.IImportPpkService
    {
        /// <summary>
        /// Read-side helper built in the constructor from the same dependencies. It serves the
        /// company data, the IDs and accounts on record, the participants' main data and the list
        /// of employees not yet marked processed.
        /// </summary>
        protected ActualDataFromSQL actualDataFromSQL;
        /// <summary>
        /// Taken once from the plugin that is selected at construction time, so a plugin selected
        /// later is not seen by this instance. It is null when there is no plugin service or no
        /// selected plugin. Calls through it in the API imports then throw and end up in their
        /// catch blocks. GetStatusForEmployee uses a null-conditional call instead and skips the
        /// employee.
        /// </summary>
        protected APIService aPIService;
        /// <summary>
        /// Used only by FindEmployeeId, to search for an employee by names, PESEL and document
        /// number.
        /// </summary>
        protected ICppEmployeeMgr cppEmployeeMgr;
        protected IStoredProcedureManager storedProcedureManager;
        /// <summary>
        /// Holds the end dates of the three API import windows under their own SettingsType keys.
        /// Every read and write passes 0 as the first argument.
        /// </summary>
        protected ISettingsSafe iSettingsSafe;
        /// <summary>
        /// Invoked only by ProcessFromXml and CheckCompanyIdMatch to show text to the user. The API
        /// path reports through trace events and the returned messages instead.
        /// </summary>
        private Action<string> ShowMessage;
        protected ILoginService loginService;
        /// <summary>
        /// Shared HR-value editor. NumerPpkProces and SetEmployeProcessStatus each start with
        /// FreeValues, select one employee and one component, edit rows and end with SaveValues.
        /// </summary>
        protected IHRMgr hrMgr;
        /// <summary>
        /// Used only by WyplataSrodkowProces, to add a calendar event on the withdrawal date.
        /// </summary>
        protected IEventMgr eventMgr;
        /// <summary>
        /// Supplies the participants whose ID or account still needs checking, each with a stored
        /// ParticipantXml that the API path deserializes to get names.
        /// </summary>
        protected IPpkParticipantRepository ppkParticipantRepository;
        /// <summary>
        /// Stores transfer, withdrawal and refund sections as serialized XML keyed by employee and
        /// ReceivedDataType. Its bool result decides between a Success and an Error message.
        /// </summary>
        protected IPpkRecivedDataRepository ppkRecivedDataRepository;
        /// <summary>
        /// Fallback start of the API date windows. It is passed as the default to
        /// iSettingsSafe.Get_Data for each of the three window settings until a run stores its own
        /// end date.
        /// </summary>
        protected DateTime dateObligationPPK = new DateTime(2019, 7, 1);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="storedProcedureManager"></param>
        /// <param name="cppEmployeeMgr"></param>
        /// <param name="iSettingsSafe"></param>
        /// <param name="showMessage"></param>
        /// <param name="loginService"></param>
        /// <param name="hrMgr"></param>
        /// <param name="eventMgr"></param>
        /// <param name="ppkParticipantRepository"></param>
        /// <param name="ppkRecivedDataRepository"></param>
        /// <param name="apiPluginService"></param>
        /// <param name="settingsService"></param>
        public ImportPpkService(IStoredProcedureManager storedProcedureManager, ICppEmployeeMgr cppEmployeeMgr,
            ISettingsSafe iSettingsSafe, Action<string> showMessage, ILoginService loginService, IHRMgr hrMgr, IEventMgr eventMgr,
            IPpkParticipantRepository ppkParticipantRepository, IPpkRecivedDataRepository ppkRecivedDataRepository, ApiPluginService apiPluginService, IPpkSettingsService settingsService)
        {
            // Only references are stored here and nothing is loaded. settingsService and
            // loginService reach only actualDataFromSQL, and apiPluginService is used only to
            // build that helper and to resolve aPIService below.
            this.loginService = loginService;
            this.iSettingsSafe = iSettingsSafe;
            this.storedProcedureManager = storedProcedureManager;
            actualDataFromSQL = new ActualDataFromSQL(storedProcedureManager, loginService, apiPluginService, iSettingsSafe, settingsService);
            this.cppEmployeeMgr = cppEmployeeMgr;
            ShowMessage = showMessage;
            this.hrMgr = hrMgr;
            this.eventMgr = eventMgr;
            this.ppkParticipantRepository = ppkParticipantRepository;
            this.ppkRecivedDataRepository = ppkRecivedDataRepository;
            aPIService = apiPluginService?.SelectedPlugin?.ApiService;
        }

        /// <summary>
        /// Wykonanie procesu importu danych z plku xml przekazanych przez PPK_SA.
        /// </summary>
        /// <param name="filePath">Ścieżka do pliku xml</param>
        /// <param name="employeeIds">Lista pracowników których poddano importowi</param>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        public IEnumerable<IImportMessage> ProcessFromXml(string filePath, List<int> employeeIds)
        {
            // A null list is replaced by a local one, so in that case the caller sees no IDs. A
            // caller's own list gets one entry per identified participant, so an employee listed
            // twice in the file is added twice.
            if (employeeIds == null)
            {
                employeeIds = new List<int>();
            }
            FileInfo fileInfo = null;
            PPK_Xml.PPK ppk = null;
            List<IImportMessage> messages = new List<IImportMessage>();

            // Reading and processing sit in separate try blocks, so the user message names the
            // stage that failed. Both stages return null, not an empty list.
            try
            {
                fileInfo = new FileInfo(filePath);
                using (XmlTextReader textReader = new XmlTextReader(fileInfo.FullName))
                {
                    // With XmlResolver set to null, the reader resolves no external DTDs or
                    // entities that the file refers to.
                    textReader.XmlResolver = null;
                    // The whole document must deserialize into PPK_Xml.PPK. Any mismatch with the
                    // serializer's expected shape throws and is reported below as a read error.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PPK_Xml.PPK));
                    ppk = (PPK_Xml.PPK)xmlSerializer.Deserialize(textReader);
                }
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromXml", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromXml", $"{error.Message}");
                // Shows the file name when the FileInfo was created, otherwise the raw path, for
                // example when the path itself could not be turned into a FileInfo.
                ShowMessage.Invoke("Błąd odczytu pliku: " + (fileInfo != null ? fileInfo.Name : filePath) + "\n" + error.Message);
                return null;
            }

            try
            {
                bool result = false;
                // A file without an employer section leaves result false and ends the import with
                // null and no message to the user. On every other failure CheckCompanyIdMatch has
                // already shown its own message.
                if (ppk.PRACODAWCA != null)
                {
                    result = CheckCompanyIdMatch(ppk.PRACODAWCA.NIP, ppk.PRACODAWCA.REGON, ppk.PRACODAWCA.DOK_TOZ_SYM, ppk.PRACODAWCA.DOK_TOZ_TYP);
                }

                if (!result)
                {
                    return null;
                }

                // Each participant is handled on its own: one that cannot be identified gets an
                // Employee error and is skipped, and the loop goes on. A null participant list
                // throws here, and the catch below turns that into a processing error.
                foreach (UCZESTNIK u in ppk.DANE_UCZESTNIKA)
                {
                    int employeeId = 0;
                    string details = string.Empty;
                    // FindEmployeeId gives an ID and an optional message, which lead to three
                    // cases. ID 0 with a message is a specific identification error. ID 0 without
                    // one happens, for example, when ID_KADRY is not numeric and the search finds
                    // nobody. A non-zero ID may come with or without a Success note saying the
                    // match used data other than ID_KADRY.
                    IImportMessage idMessage = FindEmployeeId(u, out employeeId);
                    if (idMessage != null && employeeId == 0)
                    {
                        AddIImportMessageToList(messages, idMessage);
                    }
                    else if (employeeId == 0)
                    {
                        details = "Nie udało się zidentyfikować uczestnika.";
                        AddIImportMessageToList(messages, new ImportMessage(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, ImportStatusType.Error, ImportElementType.Employee, details));
                    }

                    // The identification note is never added on its own. Each section below adds
                    // it just before its own message, and only when that section produced one.
                    // Repeated adds of the note are dropped by AddIImportMessageToList, because
                    // Employee entries are never merged.
                    if (employeeId != 0)
                    {
                        //Zapisz na listę              
                        employeeIds.Add(employeeId);

                        //jeżeli istnieje Otwarcie rachunku uczestnika PPK to spróbuj zapisać dane
                        if (u.NUMER_PPK != null)
                        {
                            // Either identifier alone is enough to call NumerPpkProces, which
                            // writes only the non-empty one. With both empty, the section is
                            // reported as a PPK error instead.
                            if ((u.NUMER_PPK.ID_PPK != null && !string.IsNullOrEmpty(u.NUMER_PPK.ID_PPK)) || (u.NUMER_PPK.PZIF_RACH_PPK != null && !string.IsNullOrEmpty(u.NUMER_PPK.PZIF_RACH_PPK)))
                            {
                                var idPpkMessage = NumerPpkProces(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, u.NUMER_PPK.ID_PPK, u.NUMER_PPK.PZIF_RACH_PPK);
                                if (idPpkMessage != null)
                                {
                                    if (idMessage != null)
                                    {
                                        AddIImportMessageToList(messages, idMessage);
                                    }
                                    AddIImportMessageToList(messages, idPpkMessage);
                                }
                            }
                            else
                            {
                                if (idMessage != null)
                                {
                                    AddIImportMessageToList(messages, idMessage);
                                }
                                details = "Próba zaimportowania numeru PPK nie powiodła się. Brak ‘IDPPK’ lub ‘Nr konta w instytucji’.";
                                AddIImportMessageToList(messages, new ImportMessage(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, ImportStatusType.Error, ImportElementType.PPK, details));
                            }
                        }


                        //jeżeli istnieje Wypłata transferowa to spróbuj zapisać dane
                        if (u.WYPLATA_TRANSFEROWA != null)
                        {
                            DateTime date = u.WYPLATA_TRANSFEROWA.DATA_WYPLATY;
                            IImportMessage transferMessage = WyplataTransferowaProces(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, u.WYPLATA_TRANSFEROWA);
                            if (transferMessage != null)
                            {
                                if (idMessage != null)
                                {
                                    AddIImportMessageToList(messages, idMessage);
                                }
                                AddIImportMessageToList(messages, transferMessage);
                            }
                        }

                        //jeżeli istnieje Wypłata środków to spróbuj zapisać dane
                        if (u.WYPLATA_SRODKOW != null)
                        {
                            // For a non-null section WyplataSrodkowProces returns a list: one
                            // message, or two after a successful save (the record and the calendar
                            // event result). Each is merged separately.
                            List<IImportMessage> withdrawalMessages = WyplataSrodkowProces(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, u.WYPLATA_SRODKOW);
                            if (withdrawalMessages != null)
                            {
                                if (idMessage != null)
                                {
                                    AddIImportMessageToList(messages, idMessage);
                                }
                                foreach (var withdrawalMessage in withdrawalMessages)
                                {
                                    AddIImportMessageToList(messages, withdrawalMessage);
                                }
                            }
                        }

                        //jeżeli istnieje Zwrot składki to spróbuj zapisać dane
                        if (u.ZWROT_SRODKOW != null)
                        {
                            // ZWROT_SRODKOW and ZWROT are separate sections, saved under
                            // RefundSubscription and Refund respectively, and a participant
                            // carrying both gets both records.
                            IImportMessage refundMessage = ZapiszZwrotSrodkow(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, u.ZWROT_SRODKOW);
                            if (refundMessage != null)
                            {
                                if (idMessage != null)
                                {
                                    AddIImportMessageToList(messages, idMessage);
                                }
                                AddIImportMessageToList(messages, refundMessage);
                            }
                        }

                        //jeżeli istnieje Zwrot to spróbuj zapisać dane
                        if (u.ZWROT != null)
                        {
                            IImportMessage refundMessagesNoContribute = ZapiszZwrot(employeeId, u.IMIE, u.IMIE_2, u.NAZWISKO, u.ZWROT);
                            if (refundMessagesNoContribute != null)
                            {
                                if (idMessage != null)
                                {
                                    AddIImportMessageToList(messages, idMessage);
                                }
                                AddIImportMessageToList(messages, refundMessagesNoContribute);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // A failure here discards every message gathered so far and returns null. This
                // method does not undo anything already passed to the repository or hrMgr for
                // earlier participants.
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromXml", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromXml", $"{error.Message}");
                ShowMessage.Invoke("Błąd przetwarzania pliku:\n" + error.Message);
                return null;
            }

            return messages;
        }

        /// <summary>
        /// Metoda zapisuje dane w programie kadrowym ze struktury ZWROT
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="zwrot"></param>
        private IImportMessage ZapiszZwrot(int employeeId, string iMIE, string iMIE_2, string nAZWISKO, PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.ZWROT zwrot)
        {
            // A null section returns null, which every caller in this class treats as nothing to
            // report. The serialize-then-AddRecivedData pattern below is repeated in
            // ZapiszZwrotSrodkow, WyplataTransferowaProces and WyplataSrodkowProces, with only the
            // serialized type and the ReceivedDataType changing.
            if (zwrot == null)
            {
                return null;
            }

            string serializeDataToXML = string.Empty;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.ZWROT));
                    xmlSerializer.Serialize(xmlWriter, zwrot);
                    serializeDataToXML = stringWriter.ToString();
                }
            }

            string details = string.Empty;
            // The repository's bool picks the message. An exception from serialization or from the
            // repository is not caught here and reaches the caller's catch block.
            if (ppkRecivedDataRepository.AddRecivedData(employeeId, ReceivedDataType.Refund, serializeDataToXML))
            {
                details = "W dokumencie PPK istnieje process zwrotu z datą: " + zwrot.DATA_WYPLATY.ToShortDateString();
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, iMIE, iMIE_2, nAZWISKO, ImportStatusType.Success, ImportElementType.Refund, details);
            }
            else
            {
                details = "Błąd podczas zapisywania zwrotu.";
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, iMIE, iMIE_2, nAZWISKO, ImportStatusType.Error, ImportElementType.Refund, details);
            }
        }


        /// <summary>
        /// Metoda zapisuje dane w programie kadrowym ze struktury ZWROT_SRODKOW 
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="zWROT_SRODKOW"></param>
        /// <returns></returns>
        private IImportMessage ZapiszZwrotSrodkow(int employeeId, string iMIE, string iMIE_2, string nAZWISKO, PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.ZWROT_SRODKOW zWROT_SRODKOW)
        {
            // Same flow as ZapiszZwrot, but the record is saved as RefundSubscription and the
            // success text names the period SKL_ZA_OKRES instead of a date.
            // ImportRefundFromCorrection fills that period as year-month text.
            if (zWROT_SRODKOW == null)
            {
                return null;
            }

            string serializeDataToXML = string.Empty;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.ZWROT_SRODKOW));
                    xmlSerializer.Serialize(xmlWriter, zWROT_SRODKOW);
                    serializeDataToXML = stringWriter.ToString();
                }
            }

            string details = string.Empty;
            if (ppkRecivedDataRepository.AddRecivedData(employeeId, ReceivedDataType.RefundSubscription, serializeDataToXML))
            {
                details = "Zapisano zwrot środków do bazy danych za okres: " + zWROT_SRODKOW.SKL_ZA_OKRES;
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, iMIE, iMIE_2, nAZWISKO, ImportStatusType.Success, ImportElementType.RefundSubscription, details);
            }
            else
            {
                details = "Błąd podczas zapisywania zwrotu środków.";
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, iMIE, iMIE_2, nAZWISKO, ImportStatusType.Error, ImportElementType.RefundSubscription, details);
            }
        }

        /// <summary>
        /// Metoda pomocnicza dodaje komunikat iImportMesage do listy jeżeli dla danego EmployeeId i elementu nie został dodanu innych komunikat.
        /// </summary>
        /// <param name="messages">Lista wiadomości</param>
        /// <param name="importMessage">Wiadomość do dodania</param>
        private void AddIImportMessageToList(List<IImportMessage> messages, IImportMessage importMessage)
        {
            // Two messages count as the same entry when employee ID, NameSurname (compared
            // case-insensitively in the current culture), status and element all match. A matching
            // non-Employee entry takes the new details, joined with "; ". A matching Employee
            // entry keeps its first text and the new message is dropped. Anything else is
            // appended.
            if (importMessage != null)
            {
                //Możliwa sutuacja gdyby komunikaty mogy wymagały utworzenia nowego obiektu
                if (messages == null)
                {
                    messages = new List<IImportMessage>();
                }

                var findMessage = messages.FirstOrDefault(x => x.EmployeeId == importMessage.EmployeeId && x.NameSurname.Equals(importMessage.NameSurname, StringComparison.CurrentCultureIgnoreCase) && x.Status == importMessage.Status && x.ImportElement == importMessage.ImportElement);
                if (findMessage != null)
                {
                    // Example: Success/PPK "A" followed by Success/PPK "B" for the same employee
                    // gives one entry "A; B". An Error/PPK "C" for that employee becomes a second
                    // entry, because the status differs.
                    if (findMessage.ImportElement != ImportElementType.Employee)
                    {
                        if (string.IsNullOrEmpty(findMessage.Details))
                        {
                            findMessage.Details = importMessage.Details;
                        }
                        else
                        {
                            findMessage.Details = findMessage.Details + "; " + importMessage.Details;
                        }
                    }
                }
                else
                {
                    messages.Add(importMessage);
                }
            }
        }

        /// <summary>
        /// Metoda włóżna. Porównuje jakie są dane ustawione na firmie i z danymi zaimportowanymi z xml
        /// Porównyje dane w następującej kolejności: 1. NIP (jeżeli jest wartość) 2. REGON (jeżeli jest wartość) 3. Typ i numer dokumentu tożsamości (jeżeli są ustawione)
        /// </summary>
        /// <param name="companyNIP">NIP z importu</param>
        /// <param name="companyREGON">REGON z importu</param>
        /// <param name="companyDokTozSym">Numer dokumentu tożsamości z importu</param>
        /// <param name="companyDokTozTyp">Typ dokumentu tożsamości z importu</param>
        /// <returns></returns>
        protected bool CheckCompanyIdMatch(string companyNIP, string companyREGON, string companyDokTozSym, string companyDokTozTyp)
        {
            // Only one identifier decides, picked by what is available. NIP wins if the file has
            // one. Otherwise REGON, if both sides have one. Otherwise the identity document symbol
            // and type, if all four values are present. A NIP mismatch is never rescued by a
            // matching REGON.
            bool result = false;
            PPK_Xml.PRACODAWCA companyDataXML = actualDataFromSQL.GetCompanyData();

            if (companyDataXML != null)
            {
                if (companyNIP != null && !string.IsNullOrEmpty(companyNIP))
                {
                    // Hyphens are stripped from both sides before comparing, so "111-222-33-44" in
                    // the file matches "1112223344" stored for the company. Other formatting, such
                    // as spaces, is not removed.
                    string nipComapnyDataXml = companyDataXML.NIP.Replace("-", "");
                    var nip = companyNIP.Replace("-", "");

                    result = nipComapnyDataXml.Equals(nip) && !string.IsNullOrEmpty(nip);
                    if (!result)
                    {
                        ShowMessage.Invoke("Nie można zaimportować danych. Niezgodny numer NIP firmy.");
                    }
                }
                else if (companyREGON != null && !string.IsNullOrEmpty(companyREGON) && companyDataXML.REGON != null && !string.IsNullOrEmpty(companyDataXML.REGON))
                {
                    // REGON is compared exactly, without hyphen stripping.
                    result = companyREGON.Equals(companyDataXML.REGON);
                    if (!result)
                    {
                        ShowMessage.Invoke("Nie można zaimportować danych. Niezgodny numer REGON.");
                    }
                }
                else
                {
                    // Document symbol and type are compared exactly and case-sensitively. When
                    // this comparison fails or a value is missing, the generic message below is
                    // shown too, so a mismatch produces two messages.
                    if (!string.IsNullOrEmpty(companyDokTozSym) && !string.IsNullOrEmpty(companyDokTozTyp) && !string.IsNullOrEmpty(companyDataXML.DOK_TOZ_SYM) && !string.IsNullOrEmpty(companyDataXML.DOK_TOZ_TYP))
                    {
                        result = companyDokTozSym.Equals(companyDataXML.DOK_TOZ_SYM) && companyDokTozTyp.Equals(companyDataXML.DOK_TOZ_TYP);
                        if (!result)
                        {
                            ShowMessage.Invoke("Nie można zaimportować danych. Niezgodny typ i numer dokumentu tożsamości właściciela.");
                        }
                    }

                    if (!result)
                    {
                        ShowMessage.Invoke("Brak danych identyfikacyjnych firmy. Zweryfikuj NIP, REGON, dokument tożsamości właściciela.");
                    }
                }
            }
            else
            {
                ShowMessage.Invoke("Nie można zaimportować danych. Błąd odczytu danych firmy z programu Kadry i Płace.");
            }

            return result;
        }

        /// <summary>
        /// Wykonuje proces pobrania danych używając APT firmy PPK
        /// </summary>
        /// <param name="importTypeFromApi">Metoda pobierania danych używając API</param>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        public IEnumerable<IImportMessage> ProcessFromApi(ImportTypeFromApi importTypeFromApi)
        {
            // Dispatches to one API import, each building and returning its own list and reporting
            // problems through trace events rather than ShowMessage. Recount maps to the
            // correction-based refund import, and an unknown value yields an empty list.
            switch (importTypeFromApi)
            {
                case ImportTypeFromApi.Recount:
                    return ImportRefundFromCorrection();
                case ImportTypeFromApi.Refund:
                    return ImportRefund();
                case ImportTypeFromApi.PaymentAfter60:
                    return ImportPaymentAfter60();
                case ImportTypeFromApi.Participant:
                    return ImportParticipiantDataFromAPI();
                default:
                    return new List<IImportMessage>();
            }
        }

        /// <summary>
        /// Metoda pobierania danych przez API o uczestnikach PPK
        /// </summary>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        private IEnumerable<IImportMessage> ImportParticipiantDataFromAPI()
        {
            // Works in stages over the participants the repository flags for checking. It finds
            // employees lacking an account and asks the API for each account (FindEmployee, then
            // again with the identity document number). It then asks for missing IDs with
            // GetPPKIds and writes ID plus account through NumerPpkProces. Accounts without an ID
            // are written alone, and GetStatusForEmployee marks processed employees last.
            List<IImportMessage> messages = new List<IImportMessage>();
            // Accounts found by FindEmployee, keyed by employee ID. An entry is removed once it
            // has been written together with an ID, so the entries still here after the ID stage
            // are written as account only.
            Dictionary<int, string> employeeWithIdPPKDictionary = new Dictionary<int, string>();
            // Rows from listIdPPKs that still lack an ID; these are sent to GetPPKIds.
            List<ParticipantIDPPK> listIdPPKToCheck = new List<ParticipantIDPPK>();
            List<PPK_Xml.UCZESTNIK> ppkParticipants = null;
            // Fetched before the try, so a repository failure leaves this method and
            // GetStatusForEmployee is not reached.
            List<IPpkParticipant> baseParticipants = ppkParticipantRepository.GetPpkParticipantToCheckIdPPKExist();

            try
            {
                //Sprawdzamy wszystkich uczestników w bazie programu dla których nie istnieje idPPK lub rachunek ppk
                if (baseParticipants?.Count > 0)
                {
                    // IDs and accounts on record for these employees as of now. Accounts found
                    // through the API are appended below, so later stages see both.
                    List<ParticipantIDPPK> listIdPPKs = actualDataFromSQL.GetIDPPKs(baseParticipants.Select(x => x.EmployeeId).ToList(), DateTime.Now);
                    List<int> noIdPPkAndPZIF_RACH_PPK = new List<int>();

                    foreach (var item in baseParticipants)
                    {
                        // An employee lacks an account when it has no row or its row's
                        // PZIF_RACH_PPK is empty. Having an ID alone does not exclude it.
                        if (string.IsNullOrEmpty(listIdPPKs.FirstOrDefault(x => x.ID_KADRY == item.EmployeeId)?.PZIF_RACH_PPK))
                        {
                            noIdPPkAndPZIF_RACH_PPK.Add(item.EmployeeId);
                        }
                    }

                    if (noIdPPkAndPZIF_RACH_PPK?.Count > 0)
                    {
                        ppkParticipants = actualDataFromSQL.GetMainDataForEmployees(noIdPPkAndPZIF_RACH_PPK);
                        //Pobieramy wszystkie idPPK i WzrórRachunku FINDPParticipant pobrane z API
                        foreach (var item in noIdPPkAndPZIF_RACH_PPK)
                        {
                            int intId = 0;
                            // int.TryParse inside the predicate writes the captured intId. Because
                            // FirstOrDefault stops at the first match, intId afterwards holds the
                            // matched employee ID, and that value becomes the dictionary key
                            // below. An ID_KADRY that is not a positive integer never matches.
                            PPK_Xml.UCZESTNIK participant = ppkParticipants != null ? ppkParticipants.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out intId) && intId > 0 && intId == item) : null;

                            if (participant != null)
                            {
                                var participantIdPPK = listIdPPKs.FirstOrDefault(x => x.ID_KADRY == item);
                                // participantIdPPK is null when the employee has no row on record,
                                // and EmployeeFindData receives it as it is.
                                EmployeeFindData employeeData = new EmployeeFindData(participant, participantIdPPK);
                                EmployeeIDs employeeIDs = new EmployeeIDs();
                                // An API exception is only traced, and employeeIDs then keeps the
                                // instance created just above.
                                try
                                {
                                    employeeIDs = aPIService.FindEmployee(employeeData);
                                }
                                catch (Exception error)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
                                }

                                if (!string.IsNullOrEmpty(employeeIDs.IFId))
                                {
                                    // A found account is recorded twice: in the dictionary for the
                                    // final write, and as a new listIdPPKs row without an ID, so
                                    // the ID stage below tries to fetch the ID for it.
                                    employeeWithIdPPKDictionary.Add(intId, employeeIDs.IFId);
                                    listIdPPKs.Add(new ParticipantIDPPK() { ID_KADRY = item, PZIF_RACH_PPK = employeeIDs.IFId });
                                }
                                else
                                {
                                    // Second attempt: the same lookup with the participant's
                                    // identity document number set on the request.
                                    employeeData.IdentityDocumentNumber = participant.DOK_TOZ_SYM;
                                    employeeIDs = new EmployeeIDs();
                                    try
                                    {
                                        employeeIDs = aPIService.FindEmployee(employeeData);
                                    }
                                    catch (Exception error)
                                    {
                                        FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                                        FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
                                    }

                                    if (!string.IsNullOrEmpty(employeeIDs.IFId))
                                    {
                                        employeeWithIdPPKDictionary.Add(intId, employeeIDs.IFId);
                                        listIdPPKs.Add(new ParticipantIDPPK() { ID_KADRY = item, PZIF_RACH_PPK = employeeIDs.IFId });
                                    }
                                }
                            }
                        }
                    }

                    // Every row without an ID is checked. That covers rows just added for found
                    // accounts and rows from the database that already had an account.
                    foreach (var item in listIdPPKs)
                    {
                        if (string.IsNullOrEmpty(item.IDPPK))
                        {
                            listIdPPKToCheck.Add(item);
                        }
                    }
                    if (listIdPPKToCheck?.Count > 0)
                    {
                        //sprawdź idy PPK tylko z tych którzy nie mają wartości. Musimy wybrać je z kadr bo GetMainDataforEmployees zwraca nam nieraz niezbędne dane
                        foreach (var item in listIdPPKToCheck)
                        {
                            try
                            {
                                int intId = 0;
                                // Main data is loaded again per employee instead of reused from
                                // ppkParticipants, which covers only the employees that lacked an
                                // account.
                                List<PPK_Xml.UCZESTNIK> employeeParticipants = actualDataFromSQL.GetMainDataForEmployees(new List<int>() { item.ID_KADRY });
                                PPK_Xml.UCZESTNIK participant = employeeParticipants != null ? employeeParticipants.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out intId) && intId > 0 && intId == item.ID_KADRY) : null;

                                if (participant != null)
                                {
                                    EmployeeFindData employeeData = new EmployeeFindData(participant, item);
                                    // Each employee has its own try, so one failing lookup does
                                    // not stop the others. A returned ID is written straight onto
                                    // the shared ParticipantIDPPK row.
                                    string IDPPK = aPIService.GetPPKIds(employeeData);
                                    if (!string.IsNullOrEmpty(IDPPK))
                                    {
                                        item.IDPPK = IDPPK;
                                    }
                                }
                            }
                            catch (Common.Interfaces.PPK.Exceptions.ValidationException valE)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", valE.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{valE.Message}");
                            }
                            catch (Exception error)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
                            }
                        }

                        //Usuwamy te dla których się nie udało uzyksać idPPK. Część uczestników jeszcze forumarz PCP na będzie go posiadać.
                        List<ParticipantIDPPK> listIDPPKToRemove = listIdPPKToCheck.Where(x => string.IsNullOrEmpty(x.IDPPK)).ToList();
                        if (listIDPPKToRemove?.Count > 0)
                        {
                            listIdPPKToCheck = listIdPPKToCheck.Where(x => !listIDPPKToRemove.Any(y => x.ID_KADRY == y.ID_KADRY)).ToList();
                        }

                        if (listIdPPKToCheck?.Count > 0)
                        {
                            foreach (var participant in listIdPPKToCheck)
                            {
                                if (!string.IsNullOrEmpty(participant.IDPPK))
                                {
                                    // Names for the message come from the participant's stored
                                    // ParticipantXml. If that participant or its XML is missing or
                                    // unusable, nothing is written here, and any found account
                                    // stays in the dictionary for the account-only stage.
                                    var participantFinded = baseParticipants.FirstOrDefault(x => x.EmployeeId == participant.ID_KADRY);
                                    if (participantFinded != null)
                                    {
                                        System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(PPK_Xml.UCZESTNIK));
                                        PPK_Xml.UCZESTNIK uczestnik = null;
                                        if (!string.IsNullOrEmpty(participantFinded.ParticipantXml))
                                        {
                                            try
                                            {
                                                using (System.IO.StringReader textReader = new System.IO.StringReader(participantFinded.ParticipantXml))
                                                {
                                                    uczestnik = (PPK_Xml.UCZESTNIK)xmlSerializer.Deserialize(textReader);
                                                }
                                            }
                                            catch (Exception error)
                                            {
                                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                                                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
                                            }
                                        }

                                        if (uczestnik != null)
                                        {
                                            string ppkAccountNumber = string.Empty;
                                            if (employeeWithIdPPKDictionary.ContainsKey(participant.ID_KADRY))
                                            {
                                                // The dictionary entry is consumed so the
                                                // account-only stage does not write it again.
                                                // Without a found account ppkAccountNumber stays
                                                // empty, and NumerPpkProces then writes no account.
                                                ppkAccountNumber = employeeWithIdPPKDictionary.First(item => item.Key == participant.ID_KADRY).Value;
                                                employeeWithIdPPKDictionary.Remove(participant.ID_KADRY);
                                            }

                                            IImportMessage idPPKMessage = NumerPpkProces(participant.ID_KADRY, uczestnik.IMIE, uczestnik.IMIE_2, uczestnik.NAZWISKO, participant.IDPPK, ppkAccountNumber);
                                            if (idPPKMessage != null)
                                            {
                                                // Here messages are merged by employee ID alone,
                                                // with details joined by ", " into whatever entry
                                                // exists, whatever its status or element.
                                                // AddIImportMessageToList compares more fields.
                                                IImportMessage employeeEonsiderationMessage = messages.FirstOrDefault(x => x.EmployeeId == participant.ID_KADRY);
                                                if (employeeEonsiderationMessage == null)
                                                {
                                                    messages.Add(idPPKMessage);
                                                }
                                                else
                                                {
                                                    employeeEonsiderationMessage.Details = employeeEonsiderationMessage.Details + ", " + idPPKMessage.Details;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The remaining entries are employees whose account was found but whose ID
                    // could not be obtained or whose stored XML was unusable. Only the account is
                    // written, with names taken from the main data loaded earlier.
                    if (employeeWithIdPPKDictionary?.Count > 0)
                    {
                        foreach (var item in employeeWithIdPPKDictionary)
                        {
                            int intId = 0;
                            // Same captured-intId pattern as above: when a participant is found,
                            // intId equals item.Key.
                            PPK_Xml.UCZESTNIK ppkParticipant = ppkParticipants != null ? ppkParticipants.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out intId) && intId > 0 && intId == item.Key) : null;
                            if (ppkParticipant != null)
                            {
                                IImportMessage idPPKMessage = NumerPpkProces(intId, ppkParticipant.IMIE, ppkParticipant.IMIE_2, ppkParticipant.NAZWISKO, string.Empty, item.Value);
                                if (idPPKMessage != null)
                                {
                                    IImportMessage employeeEonsiderationMessage = messages.FirstOrDefault(x => x.EmployeeId == intId);
                                    if (employeeEonsiderationMessage == null)
                                    {
                                        messages.Add(idPPKMessage);
                                    }
                                    else
                                    {
                                        employeeEonsiderationMessage.Details = employeeEonsiderationMessage.Details + ", " + idPPKMessage.Details;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Common.Interfaces.PPK.Exceptions.ValidationException valE)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", valE.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{valE.Message}");
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
            }

            // Called after the try, so the status stage still runs when an earlier stage failed.
            // It receives baseParticipants, and only employees in that list can be updated.
            GetStatusForEmployee(messages, baseParticipants);
            return messages;
        }

        /// <summary>
        /// Metoda pobierania danych z korekt
        /// </summary>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        private List<IImportMessage> ImportRefundFromCorrection()
        {
            // The window starts at the stored OBLIGATION_PPK_DATE, or dateObligationPPK when none
            // is stored. toDate is yesterday at midnight, built from today's date parts, so the
            // time of day of the run does not change it.
            List<IImportMessage> messages = new List<IImportMessage>();
            DateTime settingsObligationPpkDate = iSettingsSafe.Get_Data(0, SettingsType.OBLIGATION_PPK_DATE, dateObligationPPK);
            DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(-1);
            try
            {
                IEnumerable<Transaction> transactions = aPIService.GetRefundFromCorrection(settingsObligationPpkDate, toDate);
                if (transactions != null && transactions.Count() > 0)
                {
                    // All IDs and accounts on record as of now are loaded once, and only when at
                    // least one transaction came back. They are then searched for each
                    // transaction.
                    List<ParticipantIDPPK> listIdPPKs = actualDataFromSQL.GetAllIDPPK(DateTime.Now);
                    if (listIdPPKs?.Count > 0)
                    {
                        foreach (var item in transactions)
                        {
                            // A transaction without Contribution data is skipped, since the refund
                            // amounts and period come from it.
                            if (item != null && item.Contribution != null)
                            {
                                // A transaction is matched by ID or by account, case-insensitively
                                // in the current culture; the first row matching either one wins.
                                // Rows with an empty ID or account never match on that field.
                                ParticipantIDPPK participantIdPPK = listIdPPKs.FirstOrDefault(x => (!string.IsNullOrEmpty(x.IDPPK) && x.IDPPK.Equals(item.IDPPK, StringComparison.CurrentCultureIgnoreCase)) || (!string.IsNullOrEmpty(x.PZIF_RACH_PPK) && x.PZIF_RACH_PPK.Equals(item.PZIF_RACH_PPK, StringComparison.CurrentCultureIgnoreCase)));
                                if (participantIdPPK != null && participantIdPPK.ID_KADRY > 0)
                                {
                                    List<PPK_Xml.UCZESTNIK> participants = actualDataFromSQL.GetMainDataForEmployees(new List<int>() { participantIdPPK.ID_KADRY });
                                    // Exactly one main-data row is needed for the names. Zero or
                                    // several leave the transaction unrecorded, with no message.
                                    if (participants.Count == 1)
                                    {
                                        PPK_Xml.UCZESTNIK ppkParticipant = participants[0];
                                        if (ppkParticipant != null)
                                        {
                                            var refundNoContribution = new PPK_Xml.ZWROT_SRODKOW();
                                            refundNoContribution.DATA_WYPLATY = item.Date;
                                            // The contribution month becomes the period text: a
                                            // Contribution.Month of 4 gives a value ending in
                                            // "-04". Day 1 only serves to build a valid DateTime.
                                            DateTime date = new DateTime(item.Contribution.Year, item.Contribution.Month, 1);
                                            refundNoContribution.SKL_ZA_OKRES = date.ToString("yyyy-MM");
                                            // The employee and employer basic and extra
                                            // contributions fill the four amount fields before the
                                            // record is saved as RefundSubscription.
                                            refundNoContribution.UCZ_WAR_POD = item.Contribution.BasicContributionEmployee;
                                            refundNoContribution.FIR_WAR_POD = item.Contribution.BasicContributionEmployer;
                                            refundNoContribution.UCZ_WAR_DOD = item.Contribution.ExtraContributionEmployee;
                                            refundNoContribution.FIR_WAR_DOD = item.Contribution.ExtraContributionEmployer;
                                            IImportMessage refundMessagesNoContribute = ZapiszZwrotSrodkow(participantIdPPK.ID_KADRY, ppkParticipant.IMIE, ppkParticipant.IMIE_2, ppkParticipant.NAZWISKO, refundNoContribution);

                                            if (refundMessagesNoContribute != null)
                                            {
                                                AddIImportMessageToList(messages, refundMessagesNoContribute);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The window end is stored only after the whole loop ran without an exception,
                // including when no transactions came back. On a failure the setting is left as it
                // was, so the next run asks for the same range again.
                iSettingsSafe.Put_Data(0, SettingsType.OBLIGATION_PPK_DATE, toDate);
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportRefundFromCorrection", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportRefundFromCorrection", $"{error.Message}");
            }

            return messages;
        }

        /// <summary>
        /// Metoda pobierania danych o zwrotach
        /// </summary>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        private IEnumerable<IImportMessage> ImportRefund()
        {
            List<IImportMessage> messages = new List<IImportMessage>();
            // Same windowed flow as ImportRefundFromCorrection, with its own COUNT_REFUND_DATE
            // setting, so the two windows advance independently. Matched transactions are saved as
            // ZWROT records holding only the payment date, and no Contribution is required.
            DateTime settingsObligationPpkDate = iSettingsSafe.Get_Data(0, SettingsType.COUNT_REFUND_DATE, dateObligationPPK);
            DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(-1);
            try
            {
                IEnumerable<Transaction> transactions = aPIService.GetRefund(settingsObligationPpkDate, toDate);
                if (transactions != null && transactions.Count() > 0)
                {
                    List<ParticipantIDPPK> listIdPPKs = actualDataFromSQL.GetAllIDPPK(DateTime.Now);
                    if (listIdPPKs?.Count > 0)
                    {
                        foreach (var item in transactions)
                        {
                            if (item != null)
                            {
                                ParticipantIDPPK participantIdPPK = listIdPPKs.FirstOrDefault(x => (!string.IsNullOrEmpty(x.IDPPK) && x.IDPPK.Equals(item.IDPPK, StringComparison.CurrentCultureIgnoreCase)) || (!string.IsNullOrEmpty(x.PZIF_RACH_PPK) && x.PZIF_RACH_PPK.Equals(item.PZIF_RACH_PPK, StringComparison.CurrentCultureIgnoreCase)));
                                if (participantIdPPK != null && participantIdPPK.ID_KADRY > 0)
                                {
                                    List<PPK_Xml.UCZESTNIK> participants = actualDataFromSQL.GetMainDataForEmployees(new List<int>() { participantIdPPK.ID_KADRY });
                                    if (participants.Count == 1)
                                    {
                                        PPK_Xml.UCZESTNIK ppkParticipant = participants[0];
                                        if (ppkParticipant != null)
                                        {
                                            var refundNoContribution = new PPK_Xml.ZWROT();
                                            refundNoContribution.DATA_WYPLATY = item.Date;
                                            IImportMessage refundMessagesNoContribute = ZapiszZwrot(participantIdPPK.ID_KADRY, ppkParticipant.IMIE, ppkParticipant.IMIE_2, ppkParticipant.NAZWISKO, refundNoContribution);

                                            if (refundMessagesNoContribute != null)
                                            {
                                                AddIImportMessageToList(messages, refundMessagesNoContribute);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                iSettingsSafe.Put_Data(0, SettingsType.COUNT_REFUND_DATE, toDate);
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportRefund", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportRefund", $"{error.Message}");
            }

            return messages;
        }

        /// <summary>
        /// Metoda pobierania danych o wypływie emerytalnej powyżej 60 lat
        /// </summary>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        private IEnumerable<IImportMessage> ImportPaymentAfter60()
        {
            List<IImportMessage> messages = new List<IImportMessage>();
            // Same windowed flow with setting PAYMENT_AFTER60_DATE. Each matched transaction
            // becomes a WYPLATA_SRODKOW holding only its date and goes through
            // WyplataSrodkowProces, which also adds the calendar event. A transaction whose Date
            // is DateTime.MinValue is reported as missing its date and is not saved.
            DateTime settingsObligationPpkDate = iSettingsSafe.Get_Data(0, SettingsType.PAYMENT_AFTER60_DATE, dateObligationPPK);
            DateTime toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(-1);
            try
            {
                IEnumerable<Transaction> transactions = aPIService.GetPaymentAfter60(settingsObligationPpkDate, toDate);
                if (transactions != null && transactions.Count() > 0)
                {
                    List<ParticipantIDPPK> listIdPPKs = actualDataFromSQL.GetAllIDPPK(DateTime.Now);
                    if (listIdPPKs?.Count > 0)
                    {
                        foreach (var item in transactions)
                        {
                            if (item != null)
                            {
                                ParticipantIDPPK participantIdPPK = listIdPPKs.FirstOrDefault(x => (!string.IsNullOrEmpty(x.IDPPK) && x.IDPPK.Equals(item.IDPPK, StringComparison.CurrentCultureIgnoreCase)) || (!string.IsNullOrEmpty(x.PZIF_RACH_PPK) && x.PZIF_RACH_PPK.Equals(item.PZIF_RACH_PPK, StringComparison.CurrentCultureIgnoreCase)));
                                if (participantIdPPK != null && participantIdPPK.ID_KADRY > 0)
                                {
                                    List<PPK_Xml.UCZESTNIK> participants = actualDataFromSQL.GetMainDataForEmployees(new List<int>() { participantIdPPK.ID_KADRY });
                                    if (participants.Count == 1)
                                    {
                                        PPK_Xml.UCZESTNIK ppkParticipant = participants[0];
                                        if (ppkParticipant != null)
                                        {
                                            var withdrawalXML = new PPK_Xml.WYPLATA_SRODKOW();
                                            withdrawalXML.DATA_WYPLATY = item.Date;
                                            List<IImportMessage> withdrawalMessages = WyplataSrodkowProces(participantIdPPK.ID_KADRY, ppkParticipant.IMIE, ppkParticipant.IMIE_2, ppkParticipant.NAZWISKO, withdrawalXML);
                                            if (withdrawalMessages != null)
                                            {
                                                foreach (var withdrawalMessage in withdrawalMessages)
                                                {
                                                    AddIImportMessageToList(messages, withdrawalMessage);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                iSettingsSafe.Put_Data(0, SettingsType.PAYMENT_AFTER60_DATE, toDate);
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportPaymentAfter60", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "ImportPaymentAfter60", $"{error.Message}");
            }

            return messages;
        }


        private void GetStatusForEmployee(List<IImportMessage> messages, List<IPpkParticipant> ppkParticipants)
        {
            // Asks the API, for each employee not yet marked processed, whether it has processed
            // them, and marks the confirmed ones. Only employees with both a main-data row and an
            // ID row are asked. A true answer, or a NotImplementedException from the plugin, puts
            // them on the list. Other exceptions skip them.
            List<int> nonProcessedEmployeeList = actualDataFromSQL.GetNotProcessedEmployees(DateTime.Now);
            List<ParticipantIDPPK> listIdPPKs = actualDataFromSQL.GetIDPPKs(nonProcessedEmployeeList, DateTime.Now);
            List<PPK_Xml.UCZESTNIK> participants = actualDataFromSQL.GetMainDataForEmployees(nonProcessedEmployeeList);
            List<int> getStatusForEmployeeList = new List<int>();

            foreach (var item in nonProcessedEmployeeList)
            {
                int idKadry = 0;
                PPK_Xml.UCZESTNIK participant = participants != null ? participants.FirstOrDefault(x => int.TryParse(x.ID_KADRY, out idKadry) && idKadry > 0 && idKadry == item) : null;
                ParticipantIDPPK participantIdPPK = listIdPPKs != null ? listIdPPKs.FirstOrDefault(x => x.ID_KADRY == item) : null;

                if (participant != null && participantIdPPK != null)
                {
                    try
                    {
                        EmployeeFindData employeeData = new EmployeeFindData(participant, participantIdPPK);
                        // With aPIService null, the null-conditional call yields a null bool?,
                        // which HasValue rejects, so the employee is skipped.
                        var stats = aPIService?.GetStatus(employeeData);
                        if (stats.HasValue && stats.Value)
                        {
                            getStatusForEmployeeList.Add(item);
                        }
                    }
                    catch (NotImplementedException eNoImplementEx)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", eNoImplementEx.StackTrace);
                        FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", $"{eNoImplementEx.Message}");
                        // A plugin that throws NotImplementedException for the status call counts
                        // as confirming that employee.
                        getStatusForEmployeeList.Add(item);
                    }
                    catch (Exception error)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", error.StackTrace);
                        FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", $"{error.Message}");
                    }
                }
            }

            if (getStatusForEmployeeList?.Count > 0)
            {
                try
                {
                    foreach (int employeeId in getStatusForEmployeeList)
                    {
                        // Only employees in ppkParticipants can be updated, because their names
                        // come from the stored ParticipantXml. Others confirmed by the API are
                        // left unmarked.
                        var participantFinded = ppkParticipants.FirstOrDefault(x => x.EmployeeId == employeeId);
                        if (participantFinded != null)
                        {
                            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(PPK_Xml.UCZESTNIK));
                            PPK_Xml.UCZESTNIK ppkXMLParticipant = null;
                            if (!string.IsNullOrEmpty(participantFinded.ParticipantXml))
                            {
                                try
                                {
                                    using (System.IO.StringReader textReader = new System.IO.StringReader(participantFinded.ParticipantXml))
                                    {
                                        ppkXMLParticipant = (PPK_Xml.UCZESTNIK)xmlSerializer.Deserialize(textReader);
                                    }
                                }
                                catch (Exception error)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", error.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Public, "ProcessFromApi", $"{error.Message}");
                                }
                            }

                            if (ppkXMLParticipant != null)
                            {
                                // Merged through AddIImportMessageToList. Its StatusPPK element
                                // differs from PPK, so it becomes a separate entry beside any PPK
                                // entry for the same employee.
                                var statusMessage = SetEmployeProcessStatus(employeeId, ppkXMLParticipant.IMIE, ppkXMLParticipant.IMIE_2, ppkXMLParticipant.NAZWISKO, true);
                                AddIImportMessageToList(messages, statusMessage);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", error.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Public, "GetStatusForEmployee", $"{error.Message}");
                }
            }
        }

        /// <summary>
        /// Znajduje pracownika na podstawie danych z portalu PPK xml
        /// </summary>
        /// <param name="u"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        protected IImportMessage FindEmployeeId(Common.BusinessLayer.PPK.Xml.UCZESTNIK u, out int employeeId)
        {
            // employeeId starts at 0 and keeps that value on every path that does not confirm a
            // match, including a null participant. Null text fields become empty strings, and the
            // document symbol and type are upper-cased.
            employeeId = 0;
            string details = string.Empty;
            IImportMessage message = null;
            if (u == null)
            {
                return null;
            }

            string imie = string.IsNullOrEmpty(u.IMIE) == true ? string.Empty : u.IMIE;
            string imie_2 = string.IsNullOrEmpty(u.IMIE_2) == true ? string.Empty : u.IMIE_2;
            string nazwisko = string.IsNullOrEmpty(u.NAZWISKO) == true ? string.Empty : u.NAZWISKO;
            string pesel = string.IsNullOrEmpty(u.NR_PESEL) == true ? string.Empty : u.NR_PESEL;
            string szym = string.IsNullOrEmpty(u.DOK_TOZ_SYM) == true ? string.Empty : u.DOK_TOZ_SYM.ToUpper();
            string typ = string.IsNullOrEmpty(u.DOK_TOZ_TYP) == true ? string.Empty : u.DOK_TOZ_TYP.ToUpper();
            try
            {
                bool findFromIdKadry = false;
                // ID_KADRY is tried first, but a parsed value is kept only if
                // CheckIdWithMainDataForEmployee confirms it. A failed check resets employeeId to
                // 0, keeps the check's error message and lets the search below run. A non-numeric
                // ID_KADRY also leaves 0, because TryParse outputs 0 on failure.
                if (!string.IsNullOrEmpty(u.ID_KADRY))
                {
                    findFromIdKadry = true;
                    if (int.TryParse(u.ID_KADRY, out employeeId))
                    {
                        if (!CheckIdWithMainDataForEmployee(employeeId, u, out message))
                        {
                            employeeId = 0;
                        }
                    }
                }
                if (employeeId == 0)
                {
                    PrilaDex.Payroll.BusinessLayer.EmplData emplData = new PrilaDex.Payroll.BusinessLayer.EmplData();
                    emplData.Name1 = imie;
                    emplData.Name2 = imie_2;
                    emplData.Surname = nazwisko;
                    emplData.Pesel = pesel;
                    // The document number goes into the search only when the file also gives a
                    // document type.
                    emplData.IdentityDocumentNumber = string.IsNullOrEmpty(typ) == false ? szym : string.Empty;

                    // A found employee is verified with the same check as an ID_KADRY match. If it
                    // passes and the file had an ID_KADRY, a Success note says the match used
                    // other data. Without an ID_KADRY no message is returned. If the check fails,
                    // its error is returned with employeeId 0.
                    if (cppEmployeeMgr.FindEmploee(emplData))
                    {
                        if (emplData.Status == FindEmploeeStatus.FoundEmployee)
                        {
                            employeeId = emplData.id;
                            if (!CheckIdWithMainDataForEmployee(employeeId, u, out message))
                            {
                                employeeId = 0;
                            }
                            else
                            {
                                if (findFromIdKadry)
                                {
                                    details = $"Zidentyfikowano uczestnika na podstawie innych danych niż ID_KADRY z dokumentu xml: "  + u.ID_KADRY;
                                    message = new ImportMessage(employeeId, imie, imie_2, nazwisko, ImportStatusType.Success, ImportElementType.Employee, details);
                                }
                                else
                                {
                                    message = null;
                                }
                            }
                        }
                        else
                        {
                            // Any status other than FoundEmployee is reported as an Employee error
                            // with ID 0.
                            details = "nie udało się jednoznacznie zidentyfikować uczestnika w bazie KIP.";
                            message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        }
                    }
                    else
                    {
                        // When ID_KADRY was present, a failed search returns the check's error
                        // from above. If ID_KADRY did not parse, it returns null, and
                        // ProcessFromXml then adds its generic identification error.
                        if (!findFromIdKadry)
                        {
                            details = "Nie znaleziono pracownika w bazie KIP.";
                            message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "FindEmployeeId", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "FindEmployeeId", $"{error.Message}");

                // Any exception resets employeeId to 0; the message reports employee 0.
                employeeId = 0;
                details = "Nie znaleziono pracownika w bazie KIP. Wystąpił nieoczekiwany błąd: " + error.Message;
                message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
            }

            return message;
        }

        /// <summary>
        /// Metoda sprawdza czy pracownik do którego ID_KADRY jest przypisane ma takie same dane identyfikacyjne co pracownik którego jako ID_KADRY podano jako wartość ID_KADRY. Test opiera się o dane takie jak Imię, Drugie Imę Nazwisko Obywatelstwo Pesel albo typ i numer dokumentu tożsamości.
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="u"></param>
        /// <returns>Jeżeli test nie zostanie pomyślnie przeprowadzony test zwróci False</returns>
        protected bool CheckIdWithMainDataForEmployee(int idEmployee, Common.BusinessLayer.PPK.Xml.UCZESTNIK u, out IImportMessage message)
        {
            // Only PESEL, citizenship and the identity document are compared; the names only fill
            // the error message, which carries employee ID 0 in every case. Null text fields
            // become empty strings, and citizenship and the document values are upper-cased.
            string details = string.Empty;
            message = null;
            if (u == null)
            {
                return false;
            }

            string imie = string.IsNullOrEmpty(u.IMIE) == true ? string.Empty : u.IMIE;
            string imie_2 = string.IsNullOrEmpty(u.IMIE_2) == true ? string.Empty : u.IMIE_2;
            string nazwisko = string.IsNullOrEmpty(u.NAZWISKO) == true ? string.Empty : u.NAZWISKO;
            string obyw = string.IsNullOrEmpty(u.OBYW) == true ? string.Empty : u.OBYW.ToUpper();
            string pesel = string.IsNullOrEmpty(u.NR_PESEL) == true ? string.Empty : u.NR_PESEL;
            string szym = string.IsNullOrEmpty(u.DOK_TOZ_SYM) == true ? string.Empty : u.DOK_TOZ_SYM.ToUpper();
            string typ = string.IsNullOrEmpty(u.DOK_TOZ_TYP) == true ? string.Empty : u.DOK_TOZ_TYP.ToUpper();

            // The row count decides the outcome: one row is compared field by field, and zero rows
            // is an error that names the ID.
            List<Common.BusinessLayer.PPK.Xml.UCZESTNIK> ppkParticipants = actualDataFromSQL.GetMainDataForEmployees(new List<int>() { idEmployee });

            if (ppkParticipants.Count == 1)
            {
                Common.BusinessLayer.PPK.Xml.UCZESTNIK ppkParticipant = ppkParticipants[0];

                // Without a PESEL in the file the checks run in order. The stored employee must
                // also lack a PESEL; citizenship must be given and not "PL"; it must equal the
                // stored one, ignoring case; and both document values must be present on both
                // sides and equal, ignoring case. Example: file OBYW "de", no PESEL, document
                // "ab1"/"p" against stored "DE" with "AB1"/"P" passes.
                if (string.IsNullOrEmpty(pesel))
                {
                    if (!string.IsNullOrEmpty(ppkParticipant.NR_PESEL))
                    {
                        details = "Niezgodny numer PESEL pracownika.";
                        message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        return false;
                    }
                    else if (string.IsNullOrEmpty(obyw) || obyw.Equals("PL"))
                    {
                        details = "Uczestnik posiadający obywatelstwo polskie nie posiada numeru PESEL.";
                        message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        return false;
                    }
                    else if (!obyw.Equals(ppkParticipant.OBYW?.ToUpper()))
                    {
                        details = "Niezgodne obywatelstwo pracownika.";
                        message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        return false;
                    }
                    else if (string.IsNullOrEmpty(szym) || string.IsNullOrEmpty(typ) || string.IsNullOrEmpty(ppkParticipant.DOK_TOZ_SYM) || string.IsNullOrEmpty(ppkParticipant.DOK_TOZ_TYP) || !szym.Equals(ppkParticipant.DOK_TOZ_SYM.ToUpper()) || !typ.Equals(ppkParticipant.DOK_TOZ_TYP.ToUpper()))
                    {
                        details = "Niezgodny typ lub numer dokumentu tożsamości.";
                        message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                        return false;
                    }
                }
                else if (!pesel.Equals(ppkParticipant.NR_PESEL?.ToUpper()))
                {
                    details = "Niezgodny numer PESEL pracownika.";
                    message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                    return false;
                }
            }
            else if (ppkParticipants.Count == 0)
            {
                details = "Nie znaleziono w bazie KIP pracownika o podanym identyfikatorze informatycznym ID_KADRY: " + idEmployee.ToString();
                message = new ImportMessage(0, imie, imie_2, nazwisko, ImportStatusType.Error, ImportElementType.Employee, details);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metoda przetwarza dane w programie kadrowym na podstawie numerów id i rachunku pracownika.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="name1"></param>
        /// <param name="name2"></param>
        /// <param name="surname"></param>
        /// <param name="idPpk">PZIF_ID w schemacie PPK lub IDPPK w schemacie UZ</param>
        /// <param name="rachunekPpk">PZIF_RACH_PPK w schemacie PPK lub PZIF_RACHUNEK_PPK w schemacie UZ</param>
        /// <returns></returns>
        public Common.Interfaces.PPK.IImportMessage NumerPpkProces(int employeeId, string name1, string name2, string surname, string idPpk, string rachunekPpk)
        {
            // Writes an ID and an account into HR component 15929 for one employee, keeping
            // history as dated rows. When something changes, the newest row is closed as of
            // yesterday and a new open-ended row starts now. Attribute 15927 receives the ID and
            // 15928 the account. Later steps overwrite the message, so a save failure wins.
            // Example: stored "A1"/"R1" from last month and a call with "A1"/"R2" gives a new row
            // "A1"/"R2", and the message says only the account was set.
            string details = string.Empty;
            IImportMessage message = null;

            try
            {
                IHRComponent component = null;
                IHRValue component2 = null;
                // The load sequence is fixed: clear, select the employee, add the component, load
                // its full date range, then fetch the component object. SetEmployeProcessStatus
                // repeats this sequence on the same hrMgr for its own component.
                hrMgr.FreeValues();
                hrMgr.SetEmpId(employeeId);
                hrMgr.AddHRComponent(15929);
                hrMgr.LoadValues(DateTime.MinValue, DateTime.MaxValue);
                hrMgr.GetComponent(out component, 15929L);
                long rowIndex;
                bool flag = true;
                string textPpkId = string.Empty;
                string textPpkAccount = string.Empty;

                // The code treats index GetValuesCount() as the newest row and 0 as no row. Reads
                // here and writes below therefore target the last row or a newly added one.
                if (component.GetValuesCount() > 0)
                {
                    component.GetValue(out component2, component.GetValuesCount(), component.GetAttribIndexById(15927));
                    if (component2 != null)
                    {
                        // flag means a new row may be added. It turns false when the newest row
                        // already begins today, so no second row with that begin date is added.
                        // The values are then written into that row further down, and the Error
                        // message set here is replaced unless a write or the save fails.
                        flag = (component2.BeginDate.HasValue && (component2.BeginDate.Value.Year == DateTime.Now.Year) && (component2.BeginDate.Value.Month == DateTime.Now.Month) && (component2.BeginDate.Value.Day == DateTime.Now.Day)) == false;
                        if (!flag)
                        {
                            details = "Pominięto import danej kadrowej ‘Dane w instytucji’. Istnieje wiersz z tą samą datą początkową.";
                            message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                        }

                        textPpkId = component2.StrValue;
                        // The account is read from the same newest row. If no value object comes
                        // back, textPpkAccount stays empty, so any non-empty account counts as
                        // changed.
                        component.GetValue(out component2, component.GetValuesCount(), component.GetAttribIndexById(15928));
                        if (component2 != null)
                        {
                            textPpkAccount = component2.StrValue;
                        }

                        // An unchanged ID suppresses the new row only when the account is
                        // unchanged too. With both accounts present the account comparison
                        // decides; with either one missing, the new row is still added unless
                        // rachunekPpk is null.
                        if (((textPpkId.Equals(idPpk)) && flag))
                        {
                            details = "Pominięto import ‘IDPPK’. Wartość nie uległa zmianie.";
                            message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                            if (!string.IsNullOrEmpty(textPpkAccount) && !string.IsNullOrEmpty(rachunekPpk))
                            {
                                flag = !rachunekPpk.Equals(textPpkAccount);
                                if (!flag)
                                {
                                    details = "Pominięto import ‘Nr konta w instytucji’. Wartość nie uległa zmianie.";
                                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                                }
                            }
                            else
                            {
                                flag = (rachunekPpk != null) || (!string.IsNullOrEmpty(rachunekPpk));
                            }
                        }
                    }
                }

                if (flag)
                {
                    // The newest row's period is cut to end yesterday, and the new row runs from
                    // now to DateTime.MaxValue, so the two periods do not overlap.
                    rowIndex = 0L;
                    if (component.GetValuesCount() > 0)
                    {
                        component.GetValue(out component2, component.GetValuesCount(), 1);
                        if (component2 != null)
                        {
                            if (component2.BeginDate.HasValue)
                            {
                                component.SetPeriod(component2.BeginDate.Value, DateTime.Now.AddDays(-1), component.GetValuesCount());
                                // rowIndex becomes the index of the added row. If the newest row has
                                // no begin date, nothing is added and rowIndex stays 0, so neither
                                // value is written below.
                                rowIndex = component.AddValue2(component.GetValuesCount(), true, true, DateTime.Now, DateTime.MaxValue);
                            }
                        }
                    }
                    else
                    {
                        // An employee with no rows yet gets a first open-ended row starting now.
                        rowIndex = component.AddValue2(0, true, true, DateTime.Now, DateTime.MaxValue);
                    }

                    // Placeholder text. It becomes the final detail when neither written value
                    // differs from what was stored.
                    details = "Nie ustawiono ‘IDPPK’ i ‘Nr konta w instytucji’.";
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.PPK, details);
                }
                else
                {
                    // Without a new row, the values go into the newest existing row; with zero
                    // rows rowIndex is 0 and nothing is written.
                    rowIndex = component.GetValuesCount();
                }

                bool isSetIdPpk = false;
                bool isSetRachunekPpk = false;
                bool isErrorIdPpk = false;
                bool isErrorRachunekPpk = false;
                // Writes only when there is a target row (rowIndex > 0) and a non-empty value; an
                // empty idPpk never overwrites a stored ID.
                if ((idPpk != null && !string.IsNullOrEmpty(idPpk)) && rowIndex > 0L)
                {
                    if (component.SetValue(idPpk, rowIndex, component.GetAttribIndexById(15927)))
                    {
                        // isSetIdPpk is true only when the written ID differs from the one read
                        // earlier, so copying the same ID into a new row is not reported as set.
                        // The account works the same way below.
                        isSetIdPpk = (!idPpk.Equals(textPpkId));
                    }
                    else
                    {
                        isErrorIdPpk = true;
                        details = "Wystąpił błąd podczas ustawiania ‘IDPPK’.";
                        message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                    }
                }

                if ((rachunekPpk != null && !string.IsNullOrEmpty(rachunekPpk)) && rowIndex > 0L)
                {
                    if (component.SetValue(rachunekPpk, rowIndex, component.GetAttribIndexById(15928)))
                    {
                        isSetRachunekPpk = (!rachunekPpk.Equals(textPpkAccount));
                    }
                    else
                    {
                        isErrorRachunekPpk = true;
                        details = "Wystąpił błąd podczas ustawiania ‘Nr konta w instytucji’.";
                        message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                    }
                }

                // With no write error, the details name what actually changed; if nothing changed,
                // the text from the earlier steps is kept. The status becomes Success even when an
                // earlier step set an Error message.
                if (!isErrorIdPpk && !isErrorRachunekPpk)
                {
                    if ((isSetIdPpk == true) && (isSetRachunekPpk == true))
                    {
                        details = "Ustawiono ‘IDPPK’ i ‘Nr konta w instytucji’.";
                    }
                    else if (isSetIdPpk == true)
                    {
                        details = "Ustawiono ‘IDPPK’.";
                    }
                    else if (isSetRachunekPpk == true)
                    {
                        details = "Ustawiono ‘Nr konta w instytucji’.";
                    }
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.PPK, details);
                }

                // SaveValues runs even when nothing was written, and its failure replaces any
                // earlier message.
                if (!hrMgr.SaveValues())
                {
                    details = "Błąd zapisu ‘IDPPK’.";
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
                }
            }
            catch (Exception e)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", e.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", $"{e.Message}");

                details = "Błąd zapisu ‘IDPPK’. \n" + e.Message;
                message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.PPK, details);
            }

            return message;
        }


        /// <summary>
        /// Metoda zapisuje dane w programie kadrowym ze struktury WYPLATA_TRANSFEROWA 
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="wYPLATA_TRANSFEROWA"></param>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        protected IImportMessage WyplataTransferowaProces(int employeeId, string name1, string name2, string surname, Common.BusinessLayer.PPK.Xml.WYPLATA_TRANSFEROWA wyplata_transferowa)
        {
            // Saves the transfer section under ReceivedDataType.Withdrawal with
            // ImportElementType.Withdrawal. Unlike WyplataSrodkowProces, it checks no date and
            // adds no calendar event. A null section returns null.
            if (wyplata_transferowa == null)
            {
                return null;
            }
            DateTime date = wyplata_transferowa.DATA_WYPLATY;

            string serializeDataToXML = string.Empty;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.WYPLATA_TRANSFEROWA));
                    xmlSerializer.Serialize(xmlWriter, wyplata_transferowa);
                    serializeDataToXML = stringWriter.ToString();
                }
            }

            string details = string.Empty;
            if (ppkRecivedDataRepository.AddRecivedData(employeeId, ReceivedDataType.Withdrawal, serializeDataToXML))
            {
                details = "Zapisano wypłetę transferową do bazy danych z datą: " + wyplata_transferowa.DATA_WYPLATY.ToShortDateString();
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.Withdrawal, details);
            }
            else
            {
                details = "Błąd podczas zapisywania wypłaty transferowej.";
                return new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.Withdrawal, details);
            }
        }

        /// <summary>
        /// Metoda zapisuje dane w programie kadrowym ze struktury WYPLATA_SRODKOW 
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="wyplata"></param>
        /// <returns>Enumerator komunikatów z wykonania procesu</returns>
        protected List<IImportMessage> WyplataSrodkowProces(int employeeId, string name1, string name2, string surname, Common.BusinessLayer.PPK.Xml.WYPLATA_SRODKOW wyplata)
        {
            // Returns null only for a null section. Otherwise the list holds one or two messages.
            List<IImportMessage> messages = new List<IImportMessage>();
            if (wyplata == null)
            {
                return null;
            }
            DateTime date = wyplata.DATA_WYPLATY;
            // A date left at its default, DateTime.MinValue, counts as missing. In that case
            // nothing is saved and a single WithdrawalFunds error is returned.
            if (date > DateTime.MinValue)
            {
                string serializeDataToXML = string.Empty;
                using (StringWriter stringWriter = new StringWriter())
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.WYPLATA_SRODKOW));
                        xmlSerializer.Serialize(xmlWriter, wyplata);
                        serializeDataToXML = stringWriter.ToString();
                    }
                }

                string details = string.Empty;
                
                if (ppkRecivedDataRepository.AddRecivedData(employeeId, ReceivedDataType.WithdrawalFunds, serializeDataToXML))
                {
                    details = "W dokumencie PPK istnieje process wypłaty środków z datą: " + wyplata.DATA_WYPLATY.ToShortDateString();
                    messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.WithdrawalFunds, details));

                    try
                    {
                        // The calendar event is added only after the record was saved, and event
                        // 2799 spans the single payment day. A failed cast, an exception, or an
                        // event whose IdInst is not positive gives an Error/Payment message. The
                        // exception itself is not traced.
                        IEventDescription eventDesc = (IEventDescription)eventMgr.AddEvent(employeeId, 2799, date, date, null);
                        if ((eventDesc != null) && (eventDesc.IdInst > 0))
                        {
                            details = "Wstawiono zdarzenie w kalendarzu dnia: " + wyplata.DATA_WYPLATY.ToShortDateString();
                            messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.Payment, details));
                        }
                        else
                        {
                            details = "Błąd podczas wstawiania zdarzenie w kalendarzu dnia: " + wyplata.DATA_WYPLATY.ToShortDateString();
                            messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.Payment, details));
                        }
                    }
                    catch (Exception)
                    {
                        details = "Błąd podczas wstawiania zdarzenie w kalendarzu dnia: " + wyplata.DATA_WYPLATY.ToShortDateString();
                        messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.Payment, details));                        
                    }
                }
                else
                {
                    details = "Błąd podczas zapisywania wypłaty środków.";
                    messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.WithdrawalFunds, details));
                }
            }
            else
            {
                string details = string.Empty;
                details = "W dokumencie PPK istnieje process wypłaty środków - brak daty wypłaty";
                messages.Add(new Common.BusinessLayer.PPK.ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.WithdrawalFunds, details));
            }
            return messages;
        }
        
        /// <summary>
        /// Ustawia w programie dane przekazane z portalu PPK że dane zostały obsłużone przez firmę PPK i znajdują się w programie. Metoda ustawia dana kadrową “Stan w instytucji PPK” na wartość “przetworzony”
        /// </summary>
        /// <param name="employeeId">Id pracownika</param>
        /// <param name="name1">Imię</param>
        /// <param name="name2">Drugie imię</param>
        /// <param name="surname">Nazwisko</param>
        /// <returns></returns>
        public IImportMessage SetEmployeProcessStatus(int employeeId, string name1, string name2, string surname, bool isProcessed)
        {
            // Writes a status text into HR component 16044 with the same dated-row scheme as
            // NumerPpkProces: "przetworzony" when isProcessed is true, "zgłoszony" otherwise. An
            // unchanged status on a row that began before today returns early with an Error
            // message and no save.
            string details = string.Empty;
            string nameDK = "‘Stan w instytucji PPK’";
            IImportMessage message = null;

            try
            {
                IHRComponent component = null;
                IHRValue component2 = null;
                string processedStatus = isProcessed ? "przetworzony" : "zgłoszony";

                // Same reset-and-load sequence as NumerPpkProces, on component 16044.
                hrMgr.FreeValues();
                hrMgr.SetEmpId(employeeId);
                hrMgr.AddHRComponent(16044);
                hrMgr.LoadValues(DateTime.MinValue, DateTime.MaxValue);
                hrMgr.GetComponent(out component, 16044L);
                long rowIndex;
                bool flag = true;
                bool isError = false;
                string textProcessedStatus = string.Empty;

                if (component.GetValuesCount() > 0)
                {
                    component.GetValue(out component2, component.GetValuesCount(), 0);
                    if (component2 != null)
                    {
                        // A newest row that begins today blocks a new row and sets isError. The
                        // isError branch below then overwrites the status in that same row.
                        flag = (component2.BeginDate.HasValue && (component2.BeginDate.Value.Year == DateTime.Now.Year) && (component2.BeginDate.Value.Month == DateTime.Now.Month) && (component2.BeginDate.Value.Day == DateTime.Now.Day)) == false;
                        if (!flag)
                        {
                            isError = true;
                            details = string.Format("Pominięto import danej kadrowej {0}. Istnieje wiersz z tą samą datą początkową.", nameDK);
                            message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.StatusPPK, details);
                        }

                        // The same status on an older row means nothing is written, and this
                        // message is returned before SaveValues.
                        if (((component2.StrValue.Equals(processedStatus)) && flag))
                        {
                            details = string.Format("Pominięto import {0}. Wartość nie uległa zmianie.", nameDK);
                            message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.StatusPPK, details);
                            flag = false;
                            isError = false;
                        }
                    }
                }

                if (flag)
                {
                    rowIndex = 0L;
                    if (component.GetValuesCount() > 0)
                    {
                        component.GetValue(out component2, component.GetValuesCount(), 0);
                        if (component2 != null)
                        {
                            if (component2.BeginDate.HasValue)
                            {
                                component.SetPeriod(component2.BeginDate.Value, DateTime.Now.AddDays(-1), component.GetValuesCount());
                                rowIndex = component.AddValue2(component.GetValuesCount(), true, true, DateTime.Now, DateTime.MaxValue);
                            }
                        }
                    }
                    else
                    {
                        rowIndex = component.AddValue2(0, true, true, DateTime.Now, DateTime.MaxValue);
                    }

                    details = string.Format("Nie ustawiono {0}.", nameDK);
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.StatusPPK, details);
                }
                else if (isError)
                {
                    // Row begun today: rowIndex points at it, so the status is overwritten in
                    // place instead of a row being added.
                    rowIndex = 0L;
                    if (component.GetValuesCount() > 0)
                    {
                        component.GetValue(out component2, component.GetValuesCount(), 0);
                        if (component2 != null)
                        {
                            if (component2.BeginDate.HasValue)
                            {
                                rowIndex = component.GetValuesCount();
                            }
                        }
                    }
                    else
                    {
                        rowIndex = component.AddValue2(0, true, true, DateTime.Now, DateTime.MaxValue);
                    }

                    details = string.Format("Nie ustawiono {0}.", nameDK);
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.StatusPPK, details);
                }
                else
                {
                    // Reached only when the status is already set on an older row. hrMgr is left
                    // unsaved and the unchanged-value message is returned.
                    return message;
                }

                bool isSet = false;
                bool isError2 = false;
                // rowIndex stays 0 when the newest row has no begin date, so no value is set but
                // SaveValues still runs.
                if (rowIndex > 0)
                {
                    if (component.SetValue(processedStatus, rowIndex, 1))
                    {
                        isSet = true;
                    }
                    else
                    {
                        isError2 = true;
                        details = string.Format("Wystąpił błąd podczas ustawiania {0}.", nameDK);
                        message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.StatusPPK, details);
                    }
                }

                if (!isError2)
                {
                    if (isSet == true)
                    {
                        details = string.Format("Ustawiono {0}.", nameDK);
                    }
                    // Without a write error the result is Success. When nothing was set, the
                    // details still hold the "Nie ustawiono" text from above.
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Success, ImportElementType.StatusPPK, details);
                }

                if (!hrMgr.SaveValues())
                {
                    details = string.Format("Błąd zapisu {0}.", nameDK);
                    message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.StatusPPK, details);
                }
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", $"{error.Message}");

                details = string.Format("Błąd zapisu {0}. \n", nameDK) + error.Message;
                message = new ImportMessage(employeeId, name1, name2, surname, ImportStatusType.Error, ImportElementType.StatusPPK, details);
            }

            return message;
        }

        /// <summary>
        /// Ustawia pracownikowi status przetworzony w danej kadrowej ‘Stan w instytucji PPK’ (16044)
        /// </summary>
        /// <param name="apiMode">Jeżeli jest True sprawdzamy czy mamy w bazie IdPPK lub PCP jeżeli istnieje nie nieruchamy danej kadrowej ponieważ to znaczy że udało nam się się pobrać IdPPK/PCP drugim API.</param>
        public void SetEmployeeAsProcessed(bool apiMode)
        {
            try
            {
                // Marks every employee not yet processed. In apiMode, an employee with an ID on
                // record as of now gets "przetworzony" and one without gets "zgłoszony"; otherwise
                // every employee gets "przetworzony". The returned messages are discarded, and
                // empty names are passed.
                List<int> nonProcessedEmployeeList = actualDataFromSQL.GetNotProcessedEmployees(DateTime.Now);
                List<ParticipantIDPPK> listIdPPKs = null;
                if (apiMode)
                {
                    listIdPPKs = actualDataFromSQL.GetIDPPKs(nonProcessedEmployeeList, DateTime.Now);
                }

                // SetEmployeProcessStatus catches its own exceptions, so one employee's failure
                // does not stop the loop. A failure in the SQL reads above ends the whole run and
                // is only traced.
                foreach (int idEmployee in nonProcessedEmployeeList)
                {
                    if (apiMode)
                    {
                        string idPPK = listIdPPKs?.FirstOrDefault(x => x.ID_KADRY == idEmployee)?.IDPPK;
                        if (!string.IsNullOrEmpty(idPPK))
                        {
                            SetEmployeProcessStatus(idEmployee, string.Empty, string.Empty, string.Empty, true);
                        }
                        else
                        {
                            SetEmployeProcessStatus(idEmployee, string.Empty, string.Empty, string.Empty, false);
                        }
                    }
                    else
                    {
                        SetEmployeProcessStatus(idEmployee, string.Empty, string.Empty, string.Empty, true);
                    }
                }
            }
            catch (Exception error)
            {
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", error.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Public, "NumerPpkProces", $"{error.Message}");
            }
        }
    }
}
