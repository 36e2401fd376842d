/*
 * Builds PPK documents from company data, stored participant records and live HR data, and also
 * saves them and loads them back. SaveDokumentPPKAsXmlFileOrSendToAPI runs GetDokumentPPK. That
 * method checks the company data, gathers stored participants by status and narrows them to the
 * chosen employees. It then fills each UCZESTNIK entry with registration, change, declaration,
 * dismissal, transfer or correction data, according to TypeOfGeneratedData. ValidEmptyEmployee
 * then drops empty, unprocessed or invalid entries and records export messages. ContributionToSend
 * builds contribution-only documents, SaveAllDataToDatabase writes a finished document back into
 * the repositories, and GetContributionDocument reloads a saved one. All paths read live data
 * through the shared actualDataFromSQL helper, and the HR readers reset the shared hrMgr before
 * and after each use.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lorvomex.Common.Defs.Tracing;
using PpkDocument = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// Holds no per-call state apart from the injected services and the helpers built in the
    /// constructor. Each public method builds a fresh document, participant list and message list,
    /// so the same instance can serve successive calls for different months or document types.
    /// </summary>
    public class PrepareDateToSend : IPrepareDateToSend
    {
        private IStoredProcedureManager storedProcedureManager;
        /// <summary>
        /// Shared source of live data such as company data, registration data, contacts,
        /// declarations, dismissals and processing status. The contribution calculator and the API
        /// sender receive this same instance, so all three helpers read through one object.
        /// </summary>
        private ActualDataFromSQL actualDataFromSQL;
        /// <summary>
        /// Taken from the plugin service's selected plugin. It stays null when there is no plugin
        /// service or no plugin is selected, and it is passed as such into ApiSendData.
        /// </summary>
        private APIService aPIService;
        private ApiPluginService apiPluginService;
        private IPpkParticipantRepository ppkParticipantRepository;
        private IPpkRecivedDataRepository ppkRecivedDataRepository;
        private IPPKParticipantDateRepository ppkParticipantDateRepository;
        private IPpkFileRepository ppkFileRepository;
        private IPpkContributionRepository ppkContributionRepository;
        private IPpkContributionTransferRepository ppkContributionTransferRepository;
        private ISettingsSafe iSettingsSafe;
        private IPpkSettingsService settingsService;
        /// <summary>
        /// Built in the constructor from the correction, contribution, date-status and transfer
        /// repositories. It computes and saves contributions and corrections, and it completes
        /// contribution summaries for saved documents.
        /// </summary>
        private CalculationOfContributions calculationOfContributions;
        /// <summary>
        /// Sends a finished document to the API in API mode. The document it returns replaces the
        /// locally built one in SaveDokumentPPKAsXmlFileOrSendToAPI.
        /// </summary>
        private ApiSendData apiSendData;
        private ILoginService loginService;
        private IEmployeeMgr employeeMgr;
        private ICppEmployeeMgr cppEmployeeMgr;
        private IHRMgr hrMgr;
        private IEventMgr eventMgr;
        /// <summary>
        /// Writes the transfer lists of a saved document through hrMgr, one employee at a time,
        /// from SaveAllDataToDatabase.
        /// </summary>
        private TransferPaymentSaveService transferPaymentSaveService;
        /// <summary>
        /// Reads the optional-data settings that decide whether registration entries get an
        /// employment date and an obligation date from HR data.
        /// </summary>
        private OptionalDataService optionalDataService;
 
        /// <summary>
        /// Stores the injected services and builds the helper objects. The three correction
        /// repositories are not kept as fields; they are only handed to CalculationOfContributions.
        /// </summary>
        public PrepareDateToSend(
             IStoredProcedureManager storedProcedureManager,
             IPpkParticipantRepository ppkParticipantRepository,
             IPpkRecivedDataRepository ppkRecivedDataRepository,
             IPpkFileRepository ppkFileRepository,
             IPpkContributionRepository ppkContributionRepository,
             IPPKParticipantDateRepository ppkParticipantDateRepository,
             IPpkContributionTransferRepository ppkContributionTransferRepository,
             ISettingsSafe iSettingsSafe,
             IPpkSettingsService settingsService,
             IPpkContributionCorrectionRepository ppkContributionCorrectionRepository,
             IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository,
             IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository,
            ILoginService loginService,
             IEmployeeMgr employeeMgr
             , ICppEmployeeMgr cppEmployeeMgr,
             IHRMgr hrMgr,
             IEventMgr eventMgr
            , ApiPluginService apiPluginService
            )
        {
            this.storedProcedureManager = storedProcedureManager;
            this.ppkParticipantRepository = ppkParticipantRepository;
            this.ppkRecivedDataRepository = ppkRecivedDataRepository;
            this.ppkFileRepository = ppkFileRepository;
            this.ppkContributionRepository = ppkContributionRepository;
            this.ppkParticipantDateRepository = ppkParticipantDateRepository;
            this.ppkContributionTransferRepository = ppkContributionTransferRepository;
            this.iSettingsSafe = iSettingsSafe;
            this.settingsService = settingsService;
            this.loginService = loginService;
            this.employeeMgr = employeeMgr;
            this.cppEmployeeMgr = cppEmployeeMgr;
            this.hrMgr = hrMgr;
            this.eventMgr = eventMgr;

            // Must be created first, because CalculationOfContributions and ApiSendData below both
            // take this instance as an argument.
            actualDataFromSQL = new ActualDataFromSQL(
                this.storedProcedureManager, this.loginService,
                                        apiPluginService, 
                iSettingsSafe,
                                        settingsService);
            calculationOfContributions = new CalculationOfContributions(
                                            ppkContributionCorrectionRepository,
                                            ppkContributionCorrectionAccountRepository,
                                            ppkContributionRepository,
                                            ppkParticipantDateRepository,
                                            ppkContributionTransferRepository, ppkContributionCorrectionSentRepository,
                                            storedProcedureManager,
                                            actualDataFromSQL);
            this.apiPluginService = apiPluginService;
            // Set before ApiSendData is built, because the same plugin service is passed in as a
            // separate argument. Both the plugin service and its SelectedPlugin may be null, and
            // the null-conditional chain then leaves aPIService null without throwing.
            this.aPIService = apiPluginService?.SelectedPlugin?.ApiService;
            apiSendData =
                new ApiSendData(
                    actualDataFromSQL, storedProcedureManager, employeeMgr, cppEmployeeMgr,
                    loginService, hrMgr, eventMgr, ppkParticipantRepository,
                    ppkContributionTransferRepository, ppkRecivedDataRepository, iSettingsSafe,
                    settingsService, apiPluginService, aPIService);
            // Takes only hrMgr. Transfer payments are therefore written through the HR manager and
            // not through the PPK repositories.
            transferPaymentSaveService = new TransferPaymentSaveService(hrMgr);
            optionalDataService = new OptionalDataService(
                                        apiPluginService, iSettingsSafe,
                                        settingsService);
        }

        /// <summary>
        /// Entry point for generating a document of the requested TypeOfGeneratedData. With apiMode
        /// it also sends the document and returns whatever the API sender gives back. Otherwise it
        /// returns the generated document as an object, or null. The caller should read
        /// generalMessage and messages, because a null or partial result is often explained only
        /// there.
        /// </summary>
        public object SaveDokumentPPKAsXmlFileOrSendToAPI(DateTime selectedDate, out List<IExportMessage> messages, out string generalMessage,
            TypeOfGeneratedData typeOfGeneratedData,
            List<int> selectedEmployees = null, List<int> rightsEmployee = null, bool apiMode = false)
        {
            // The out parameters must be set before the early return below. GetDokumentPPK assigns
            // them again, so only the early-return path keeps these nulls.
            messages = null;
            generalMessage = null;

            if (actualDataFromSQL == null)
                return null;
            
            PpkDocument ppkDokument = GetDokumentPPK(selectedDate, out messages, out generalMessage, typeOfGeneratedData, selectedEmployees, rightsEmployee, apiMode);

            // A document is only passed on when company validation left generalMessage empty.
            // GetDokumentPPK returns null together with that message, so in practice this guard
            // catches the null result.
            if (ppkDokument != null && string.IsNullOrEmpty(generalMessage))
            {
                if (apiMode)
                {
                    int eventId = 0;
                    // The third argument is true only for ContributionsCalculation.
                    // SendDocumentToApi may overwrite generalMessage and may return a different or
                    // null document, which then becomes the return value. The event id it produces
                    // is not used here.
                    ppkDokument = apiSendData.SendDocumentToApi(ppkDokument, selectedDate, (typeOfGeneratedData == TypeOfGeneratedData.ContributionsCalculation), messages, out generalMessage, out eventId, true);
                }
                else
                {
                    return ppkDokument;
                }
            }

            // Reached in API mode after sending, or when no document was produced. The caller gets
            // the API sender's result or null.
            return ppkDokument;
        }
        
        
        
        /// <summary>
        /// Assembles the full document in three phases. First it checks the company and collects
        /// participants by status. Then it narrows them to selectedEmployees or, if that is null,
        /// to rightsEmployee, and adds one UCZESTNIK per stored participant. Finally it attaches
        /// the section that matches typeOfGeneratedData. Every entry is created before any section
        /// is attached, and sections are only set where still null, so a later step never
        /// overwrites an earlier one. ValidEmptyEmployee makes the final cut.
        /// </summary>
        private PpkDocument GetDokumentPPK(DateTime onMonth, out List<IExportMessage> messages, out string generalMessage,
            TypeOfGeneratedData typeOfGeneratedData,
            List<int> selectedEmployees = null, List<int> rightsEmployee = null, bool apiMode = false)
        {
            messages = new List<IExportMessage>();
            generalMessage = string.Empty;
            PpkDocument ppkDokument = new PpkDocument();
            
            
            // The employer must be identified either by NIP/REGON or by an identity document. If
            // NIP or REGON is present, hyphens are stripped from NIP (for example "12-34" becomes
            // "1234") and the document fields are cleared, so only one kind of identification is
            // sent. If NIP, REGON and both document fields are all empty, generation stops with a
            // general message and a null document.
            var pracodawca = actualDataFromSQL.GetCompanyData();
            if (!string.IsNullOrEmpty(pracodawca.NIP) ||
                !string.IsNullOrEmpty(pracodawca.REGON))
            {
                if (pracodawca.NIP != null)
                    pracodawca.NIP = pracodawca.NIP.Replace("-", "");
                pracodawca.DOK_TOZ_TYP = null;
                pracodawca.DOK_TOZ_SYM = null;
            }
            else if (string.IsNullOrEmpty(pracodawca.DOK_TOZ_TYP) &&
                     string.IsNullOrEmpty(pracodawca.DOK_TOZ_SYM))
            {
                generalMessage = "Nie wszystkie wymagane dane firmy są uzupełnione.";
                return null;
            }

            ppkDokument.PRACODAWCA = pracodawca;
            // Collects every UCZESTNIK entry of the document. The branches below find entries in
            // it by ID_KIP or by parsing ID_KADRY and attach sections to them.
            var listaUczestnikow = new List<UCZESTNIK>();

            // Participants with status New are used only for registration and declaration lookups.
            // Participants with status Register form the base set that gets document entries and
            // is extended below.
            var ppkParticipantsAll = ppkParticipantRepository.GetAllPpkParticipant(ParticipantStatusType.New);
            var ppkParticipantsFromDatabase =
                ppkParticipantRepository.GetAllPpkParticipant(ParticipantStatusType.Register);

            // Filled only for document types other than FullData. It is used again in the
            // ContributionsCalculation branch, which skips dismissals already marked as done on
            // this date.
            List<IPPKParticipantDateStatus> firedPersonsOnDate = null;

            //zakres 'inny'
            if (typeOfGeneratedData != TypeOfGeneratedData.FullData)
            {
                // Employees with a new joining declaration after being fired are added back to the
                // base set, so their data can appear again in this month.
                var isHiredOneMoreTime = GetEmployeesHiredOneMoreTime(onMonth);
                if (isHiredOneMoreTime?.Count > 0)
                {
                    var itemsHired = ppkParticipantRepository.GetPpkParticipantByEmployeeListId(isHiredOneMoreTime);
                    if (itemsHired?.Count > 0)
                        ppkParticipantsFromDatabase.AddRange(itemsHired);
                }

                // Only a correction document also pulls in all Fired participants, because they
                // may still need corrections to earlier contributions.
                if (typeOfGeneratedData == TypeOfGeneratedData.DataCorrection)
                    ppkParticipantsFromDatabase.AddRange(
                        ppkParticipantRepository.GetAllPpkParticipant(ParticipantStatusType.Fired));

                // Participants with status Denided are included for every non-FullData type, so
                // their resignation data can still be attached.
                ppkParticipantsFromDatabase.AddRange(ppkParticipantRepository
                    .GetAllPpkParticipant(ParticipantStatusType.Denided));

                // Employees fired in the selected month, according to live data, are added by id.
                // So are those the date-status repository already lists as fired on this date. The
                // same participant may therefore be added several times; the Distinct step below
                // handles repeats.
                var firedParticipant = actualDataFromSQL.GetEmployeesFired(onMonth);
                if (firedParticipant?.Count > 0)
                {
                    ppkParticipantsFromDatabase.AddRange(ppkParticipantRepository.GetPpkParticipantByEmployeeListId(
                        firedParticipant.Select(x => x.ID_KIP).ToList()));
                }

                firedPersonsOnDate = ppkParticipantDateRepository.GetAllFiredParticipiantOnDate(onMonth);
                if (firedPersonsOnDate?.Count > 0)
                    ppkParticipantsFromDatabase.AddRange(ppkParticipantRepository.GetPpkParticipantByEmployeeListId(
                        firedPersonsOnDate.Select(x => x.EmployeeId).ToList()));


            }

            // selectedEmployees takes priority. rightsEmployee is applied only when
            // selectedEmployees is null, so an explicit selection is not further limited by rights
            // here. Both lists are filtered in place, with Clear and AddRange, so later code sees
            // only the kept participants.
            if (selectedEmployees != null)
            {
                var participants = ppkParticipantsAll.Where(x => selectedEmployees.Contains(x.EmployeeId))
                    .ToList();
                ppkParticipantsAll.Clear();
                if (participants != null)
                    ppkParticipantsAll.AddRange(participants);

                participants = ppkParticipantsFromDatabase.Where(x => selectedEmployees.Contains(x.EmployeeId))
                    .ToList();
                ppkParticipantsFromDatabase.Clear();
                if (participants != null)
                    ppkParticipantsFromDatabase.AddRange(participants);
            }
            else if (rightsEmployee != null)
            {
                var participants = ppkParticipantsAll.Where(x => rightsEmployee.Contains(x.EmployeeId))
                    .ToList();
                ppkParticipantsAll.Clear();
                if (participants != null)
                    ppkParticipantsAll.AddRange(participants);

                participants = ppkParticipantsFromDatabase.Where(x => rightsEmployee.Contains(x.EmployeeId))
                    .ToList();
                ppkParticipantsFromDatabase.Clear();
                if (participants != null)
                    ppkParticipantsFromDatabase.AddRange(participants);
            }

            // Removes repeated references collected above, then merges the base set into
            // ppkParticipantsAll. That list then holds New participants plus the base set, and it
            // is used for registration and declaration decisions.
            ppkParticipantsFromDatabase = ppkParticipantsFromDatabase?.Distinct().ToList();
            ppkParticipantsAll.AddRange(ppkParticipantsFromDatabase);

            // Creates one entry per base participant, using the stored participant XML or, if
            // there is none, a stub holding only ID_KADRY. These entries are what later branches
            // attach sections to.
            var currentData = GetParticipantsCurrentData(ppkParticipantsFromDatabase);
            listaUczestnikow.AddRange(currentData);

            if (typeOfGeneratedData == TypeOfGeneratedData.ParticipantRegister)
                SetParticipantRegistration(onMonth, ppkParticipantsAll, selectedEmployees, listaUczestnikow);
            else if (typeOfGeneratedData == TypeOfGeneratedData.TransferPayment)
                GetTransferPayment(selectedEmployees, listaUczestnikow);
            else if (typeOfGeneratedData == TypeOfGeneratedData.FullData)
            {
                // Employees whose PPK has ended are removed from currentData and from the base
                // set. Their entries are already in listaUczestnikow, but they get no change data,
                // so the empty-entry check in ValidEmptyEmployee removes them when their id
                // resolves.
                var excludedEmployee = actualDataFromSQL.GetEmployeesWithEndedPPK();
                if (excludedEmployee?.Count > 0 && currentData?.Count > 0)
                {
                    int idKadry = 0;
                    // An entry is dropped only if its ID_KADRY parses to a positive number equal
                    // to an excluded id. Entries with a non-numeric ID_KADRY are always kept.
                    currentData = currentData.Where(x => !excludedEmployee.Any(y =>
                            int.TryParse(x.ID_KADRY, out idKadry) && idKadry > 0 &&
                            idKadry == y))
                        .ToList();
                }

                if (excludedEmployee?.Count > 0 && ppkParticipantsFromDatabase?.Count > 0)
                {
                    //Odfiltrujmy rezygnacją
                    ppkParticipantsFromDatabase = ppkParticipantsFromDatabase.Where(x => !excludedEmployee.Any(y =>
                            y == x.EmployeeId))
                        .ToList();
                }

                // API mode merges personal, address and contact data into one ChangedEmployeeData
                // per participant. File mode attaches only the separate UCZESTNIK_ZMIANA and
                // DANE_ZMIANA sections.
                if (apiMode)
                {
                    List<UCZESTNIK_ZMIANA> changedParticipant;
                    List<DANE_ZMIANA> changedContact;

                    // Both change lists stay null when there is nothing to compare. The
                    // per-participant code below then takes its fallbacks: the stored
                    // participant's own data and the stored contact data.
                    if (currentData?.Count > 0)
                        changedParticipant =
                            GetParticipantChanged(currentData, ppkParticipantsFromDatabase.Select(x => x.EmployeeId)
                                .ToList());
                    else
                        changedParticipant = null;

                    if (ppkParticipantsFromDatabase?.Count > 0)
                        changedContact = GetChangedOfContact(ppkParticipantsFromDatabase);
                    else
                        changedContact = null;

                    // regDB holds live registration records whose address differs from the stored
                    // registration XML. regFile holds the stored registrations themselves. For
                    // each participant, the address is taken from regDB if present, otherwise from
                    // regFile, otherwise from a fresh registration query.
                    List<REJESTRACJA> regDB = GetParticipantChangedForAPI(ppkParticipantsFromDatabase);

                    List<REJESTRACJA> regFile = new List<REJESTRACJA>();
                    var serializer = new XmlSerializer(typeof(REJESTRACJA));
                    foreach (var item in ppkParticipantsFromDatabase)
                    {
                        // A stored registration that fails to deserialize is traced and skipped.
                        // That participant then falls through to the live registration query
                        // below.
                        if (!string.IsNullOrEmpty(item.RegistrationXml))
                        {
                            try
                            {
                                using (var stringReader = new StringReader(item.RegistrationXml))
                                {
                                    REJESTRACJA reg = (REJESTRACJA)serializer.Deserialize(stringReader);
                                    reg.ID_KIP = item.EmployeeId;
                                    regFile.Add(reg);
                                }
                            }
                            catch (Exception ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetDokumentPPK), ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetDokumentPPK), ex.Message);
                            }
                        }
                    }

                    // Builds the API payload for one participant. changedContactFlag becomes true
                    // only when its address, personal data or contact data actually differ from
                    // what is stored. Only flagged participants get a ChangedEmployeeDataAPI, so
                    // unchanged ones stay empty and are removed later.
                    foreach (var participant in currentData)
                    {
                        bool changedContactFlag = false;
                        var changedData = new ChangedEmployeeData
                        {
                            Name = participant.IMIE,
                            SecondName = participant.IMIE_2,
                            Surname = participant.NAZWISKO,
                            CitizenshipCountryCode = participant.OBYW,
                            PESEL = participant.NR_PESEL,
                            IdentityDocumentNumber = participant.DOK_TOZ_SYM,
                            BirthDate = participant.DATA_UR2,
                            IDPPK = participant.ID_PPK,
                            PZIF_RACH_PPK = participant.PZIF_RACH_PPK
                        };

                        // Sex code mapping, case-insensitive: "M" becomes MALE, "K" becomes
                        // FEMALE, and anything else, including null, becomes UNKNOWN. The same
                        // mapping is repeated below for the nested Data object.
                        if ("M".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                            changedData.Sex = "MALE";
                        else if ("K".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                            changedData.Sex = "FEMALE";
                        else
                            changedData.Sex = "UNKNOWN";

                        // Identity document type mapping, case-insensitive: "D" becomes ID, "P"
                        // becomes PASSPORT, "K" becomes PERMANENT_RESIDENCE_CARD, and any other
                        // value, including null, becomes OTHER.
                        if ("D".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                            changedData.IdentityDocumentType = "ID";
                        else if ("P".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                            changedData.IdentityDocumentType = "PASSPORT";
                        else if ("K".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                            changedData.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
                        else
                            changedData.IdentityDocumentType = "OTHER";

                        changedData.Data = new NewEmployeeData();

                        // changedData.ID_KADRY receives the parsed ID_KADRY, or 0 if parsing
                        // fails. The local idKIP is then replaced by ID_KIP when ID_KIP is
                        // positive, so the lookups below prefer ID_KIP. For example, ID_KADRY "x"
                        // with ID_KIP 15 gives ID_KADRY 0 and looks up 15.
                        int idKIP = 0;
                        if (!int.TryParse(participant.ID_KADRY, out idKIP))
                            idKIP = 0;

                        changedData.ID_KADRY = idKIP;

                        if (participant.ID_KIP > 0)
                            idKIP = participant.ID_KIP;

                        // A changed address in regDB is the only address source that sets the
                        // change flag. Addresses taken from stored or fresh registration data are
                        // included for completeness but do not by themselves make the participant
                        // count as changed.
                        var registration = regDB?.FirstOrDefault(x => idKIP == x.ID_KIP);
                        if (registration != null)
                        {
                            changedData.Data.Address = new EmployeeAddress();
                            changedData.Data.Address.City = registration.ADR_ZAM_MSC;
                            changedData.Data.Address.CountryCode = registration.ADR_ZAM_KRAJ;
                            changedData.Data.Address.LocalNumber = registration.ADR_ZAM_NR_MIESZ;
                            changedData.Data.Address.PostalCode = registration.ADR_ZAM_KOD_POCZ;
                            changedData.Data.Address.Street = registration.ADR_ZAM_ULICA;
                            changedData.Data.Address.StreetNumber = registration.ADR_ZAM_NR_DOMU;

                            // A correspondence address is created only when at least one of its
                            // six fields is non-empty. Otherwise it stays null instead of becoming
                            // an all-empty object.
                            if (!string.IsNullOrEmpty(registration.ADR_KOR_MSC) ||
                                !string.IsNullOrEmpty(registration.ADR_KOR_KRAJ) ||
                                !string.IsNullOrEmpty(registration.ADR_KOR_NR_MIESZ) ||
                                !string.IsNullOrEmpty(registration.ADR_KOR_KOD_POCZ) ||
                                !string.IsNullOrEmpty(registration.ADR_KOR_ULICA) ||
                                !string.IsNullOrEmpty(registration.ADR_KOR_NR_DOMU))
                            {
                                changedData.Data.CorrespondenceAddress = new EmployeeAddress();
                                changedData.Data.CorrespondenceAddress.City = registration.ADR_KOR_MSC;
                                changedData.Data.CorrespondenceAddress.CountryCode = registration.ADR_KOR_KRAJ;
                                changedData.Data.CorrespondenceAddress.LocalNumber = registration.ADR_KOR_NR_MIESZ;
                                changedData.Data.CorrespondenceAddress.PostalCode = registration.ADR_KOR_KOD_POCZ;
                                changedData.Data.CorrespondenceAddress.Street = registration.ADR_KOR_ULICA;
                                changedData.Data.CorrespondenceAddress.StreetNumber = registration.ADR_KOR_NR_DOMU;
                            }

                            changedContactFlag = true;
                        }
                        else
                        {
                            // This lookup matches the stored registrations by participant.ID_KIP,
                            // not by the idKIP chosen above.
                            var reg = regFile.FirstOrDefault(x => participant.ID_KIP == x.ID_KIP);
                            if (reg != null)
                            {
                                changedData.Data.Address = new EmployeeAddress();
                                changedData.Data.Address.City = reg.ADR_ZAM_MSC;
                                changedData.Data.Address.CountryCode = reg.ADR_ZAM_KRAJ;
                                changedData.Data.Address.LocalNumber = reg.ADR_ZAM_NR_MIESZ;
                                changedData.Data.Address.PostalCode = reg.ADR_ZAM_KOD_POCZ;
                                changedData.Data.Address.Street = reg.ADR_ZAM_ULICA;
                                changedData.Data.Address.StreetNumber = reg.ADR_ZAM_NR_DOMU;

                                if (!string.IsNullOrEmpty(reg.ADR_KOR_MSC) ||
                                    !string.IsNullOrEmpty(reg.ADR_KOR_KRAJ) ||
                                    !string.IsNullOrEmpty(reg.ADR_KOR_NR_MIESZ) ||
                                    !string.IsNullOrEmpty(reg.ADR_KOR_KOD_POCZ) ||
                                    !string.IsNullOrEmpty(reg.ADR_KOR_ULICA) ||
                                    !string.IsNullOrEmpty(reg.ADR_KOR_NR_DOMU))
                                {
                                    changedData.Data.CorrespondenceAddress = new EmployeeAddress();
                                    changedData.Data.CorrespondenceAddress.City = reg.ADR_KOR_MSC;
                                    changedData.Data.CorrespondenceAddress.CountryCode = reg.ADR_KOR_KRAJ;
                                    changedData.Data.CorrespondenceAddress.LocalNumber = reg.ADR_KOR_NR_MIESZ;
                                    changedData.Data.CorrespondenceAddress.PostalCode = reg.ADR_KOR_KOD_POCZ;
                                    changedData.Data.CorrespondenceAddress.Street = reg.ADR_KOR_ULICA;
                                    changedData.Data.CorrespondenceAddress.StreetNumber = reg.ADR_KOR_NR_DOMU;
                                }
                            }
                            else
                            {
                                // Last resort when neither a changed nor a stored registration
                                // exists: live registration data is fetched for this one id,
                                // inside the loop, so each such participant costs one extra query.
                                var registerData = actualDataFromSQL.GetRegistrationData(new List<int>() { idKIP });
                                if (registerData?.Count > 0)
                                {
                                    var registerItem = registerData.FirstOrDefault(x => x.ID_KIP == idKIP);
                                    if (registerItem != null)
                                    {
                                        changedData.Data.Address = new EmployeeAddress();
                                        changedData.Data.Address.City = registerItem.ADR_ZAM_MSC;
                                        changedData.Data.Address.CountryCode = registerItem.ADR_ZAM_KRAJ;
                                        changedData.Data.Address.LocalNumber = registerItem.ADR_ZAM_NR_MIESZ;
                                        changedData.Data.Address.PostalCode = registerItem.ADR_ZAM_KOD_POCZ;
                                        changedData.Data.Address.Street = registerItem.ADR_ZAM_ULICA;
                                        changedData.Data.Address.StreetNumber = registerItem.ADR_ZAM_NR_DOMU;

                                        if (!string.IsNullOrEmpty(registerItem.ADR_KOR_MSC) ||
                                            !string.IsNullOrEmpty(registerItem.ADR_KOR_KRAJ) ||
                                            !string.IsNullOrEmpty(registerItem.ADR_KOR_NR_MIESZ) ||
                                            !string.IsNullOrEmpty(registerItem.ADR_KOR_KOD_POCZ) ||
                                            !string.IsNullOrEmpty(registerItem.ADR_KOR_ULICA) ||
                                            !string.IsNullOrEmpty(registerItem.ADR_KOR_NR_DOMU))
                                        {
                                            changedData.Data.CorrespondenceAddress = new EmployeeAddress();
                                            changedData.Data.CorrespondenceAddress.City = registerItem.ADR_KOR_MSC;
                                            changedData.Data.CorrespondenceAddress.CountryCode = registerItem.ADR_KOR_KRAJ;
                                            changedData.Data.CorrespondenceAddress.LocalNumber = registerItem.ADR_KOR_NR_MIESZ;
                                            changedData.Data.CorrespondenceAddress.PostalCode = registerItem.ADR_KOR_KOD_POCZ;
                                            changedData.Data.CorrespondenceAddress.Street = registerItem.ADR_KOR_ULICA;
                                            changedData.Data.CorrespondenceAddress.StreetNumber = registerItem.ADR_KOR_NR_DOMU;
                                        }
                                    }
                                }
                            }
                        }

                        // If a personal-data change exists for this participant, the payload uses
                        // the new values from UCZESTNIK_ZMIANA and sets the change flag. Otherwise
                        // it uses the participant's current values without flagging.
                        if (changedParticipant?.Count > 0)
                        {
                            var participantChange = changedParticipant.FirstOrDefault(x => participant.ID_KIP == x.ID_KIP);
                            if (participantChange != null)
                            {
                                // The document entry is found by idKIP. The UCZESTNIK_ZMIANA
                                // section is attached only if empty, so a section set earlier is
                                // kept.
                                var changedParticipantDoc = listaUczestnikow?.FirstOrDefault(x => x.ID_KIP == idKIP);
                                if (changedParticipantDoc != null)
                                {
                                    if (changedParticipantDoc.UCZESTNIK_ZMIANA == null)
                                        changedParticipantDoc.UCZESTNIK_ZMIANA = participantChange;
                                }
                                changedData.Data.EmployeeNumber = participantChange.ID_KADRY;
                                changedData.Data.SecondName = participantChange.IMIE_2;
                                changedData.Data.Name = participantChange.IMIE;
                                changedData.Data.Surname = participantChange.NAZWISKO;
                                changedData.Data.PESEL = participantChange.NR_PESEL;
                                changedData.Data.CitizenshipCountryCode = participantChange.OBYW;
                                changedData.Data.BirthDate = participantChange.DATA_UR;
                                // Spaces are removed from the document number in the payload, so
                                // for example "AB 12" becomes "AB12". The top-level changedData
                                // field above keeps the number unchanged.
                                changedData.Data.IdentityDocumentNumber =
                                    participantChange.DOK_TOZ_SYM?.Replace(" ", "");

                                if ("M".Equals(participantChange.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.Sex = "MALE";
                                else if ("K".Equals(participantChange.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.Sex = "FEMALE";
                                else
                                    changedData.Data.Sex = "UNKNOWN";

                                if ("D".Equals(participantChange.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "ID";
                                else if ("P".Equals(participantChange.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "PASSPORT";
                                else if ("K".Equals(participantChange.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
                                else
                                    changedData.Data.IdentityDocumentType = "OTHER";

                                changedData.Data.IdentityDocumentIssuedDate = participantChange.DOK_DATA_WYD;
                                changedData.Data.IdentityDocumentValidDate = participantChange.DOK_DATA_WAZ;
                                // When no document expiry date is given, the document is flagged
                                // as having no expiry date. The two fields therefore always agree.
                                changedData.Data.IdentityDocumentNoValidDate =
                                    !changedData.Data.IdentityDocumentValidDate.HasValue;
                                changedContactFlag = true;
                            }
                            else
                            {
                                // EmployeeNumber comes from ID_KIP here, whereas the change branch
                                // uses the ID_KADRY of UCZESTNIK_ZMIANA.
                                changedData.Data.EmployeeNumber = participant.ID_KIP.ToString();
                                changedData.Data.SecondName = participant.IMIE_2;
                                changedData.Data.Name = participant.IMIE;
                                changedData.Data.Surname = participant.NAZWISKO;
                                changedData.Data.PESEL = participant.NR_PESEL;
                                changedData.Data.CitizenshipCountryCode = participant.OBYW;
                                changedData.Data.BirthDate = participant.DATA_UR2;
                                changedData.Data.IdentityDocumentNumber = participant.DOK_TOZ_SYM?.Replace(" ", "");

                                if ("M".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.Sex = "MALE";
                                else if ("K".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.Sex = "FEMALE";
                                else
                                    changedData.Data.Sex = "UNKNOWN";

                                if ("D".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "ID";
                                else if ("P".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "PASSPORT";
                                else if ("K".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                    changedData.Data.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
                                else
                                    changedData.Data.IdentityDocumentType = "OTHER";

                                changedData.Data.IdentityDocumentIssuedDate = participant.DOK_DATA_WYD;
                                changedData.Data.IdentityDocumentValidDate = participant.DOK_DATA_WAZ;
                                changedData.Data.IdentityDocumentNoValidDate =
                                    !changedData.Data.IdentityDocumentValidDate.HasValue;
                            }
                        }
                        else
                        {
                            changedData.Data.EmployeeNumber = participant.ID_KIP.ToString();
                            changedData.Data.SecondName = participant.IMIE_2;
                            changedData.Data.Name = participant.IMIE;
                            changedData.Data.Surname = participant.NAZWISKO;
                            changedData.Data.PESEL = participant.NR_PESEL;
                            changedData.Data.CitizenshipCountryCode = participant.OBYW;
                            changedData.Data.BirthDate = participant.DATA_UR2;
                            changedData.Data.IdentityDocumentNumber = participant.DOK_TOZ_SYM?.Replace(" ", "");

                            if ("M".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                changedData.Data.Sex = "MALE";
                            else if ("K".Equals(participant.PLEC, StringComparison.InvariantCultureIgnoreCase))
                                changedData.Data.Sex = "FEMALE";
                            else
                                changedData.Data.Sex = "UNKNOWN";

                            if ("D".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                changedData.Data.IdentityDocumentType = "ID";
                            else if ("P".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                changedData.Data.IdentityDocumentType = "PASSPORT";
                            else if ("K".Equals(participant.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                                changedData.Data.IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
                            else
                                changedData.Data.IdentityDocumentType = "OTHER";

                            changedData.Data.IdentityDocumentIssuedDate = participant.DOK_DATA_WYD;
                            changedData.Data.IdentityDocumentValidDate = participant.DOK_DATA_WAZ;
                            changedData.Data.IdentityDocumentNoValidDate =
                                !changedData.Data.IdentityDocumentValidDate.HasValue;
                        }

                        // Contact works the same way as personal data: a detected change supplies
                        // the new email and phone, attaches DANE_ZMIANA and sets the flag.
                        // Otherwise the stored participant's email and phone are copied without
                        // flagging.
                        if (changedContact?.Count > 0)
                        {
                            var changed = changedContact.FirstOrDefault(x => participant.ID_KIP == x.ID_KIP);
                            if (changed != null)
                            {
                                var changedParticipantDoc = listaUczestnikow?.FirstOrDefault(x => x.ID_KIP == idKIP);
                                if (changedParticipantDoc != null)
                                {
                                    if (changedParticipantDoc.DANE_ZMIANA == null)
                                        changedParticipantDoc.DANE_ZMIANA = changed;
                                }

                                changedData.Data.Email = changed.KONTAKT_EMAIL;
                                changedData.Data.Phone = changed.KONTAKT_TEL;
                                changedContactFlag = true;
                            }
                            else
                            {
                                var participantPPK = ppkParticipantsFromDatabase.FirstOrDefault(x => participant.ID_KIP == x.EmployeeId);
                                if (participantPPK != null)
                                {
                                    changedData.Data.Email = participantPPK.Email;
                                    changedData.Data.Phone = participantPPK.Phone;
                                }
                            }
                        }
                        else
                        {
                            var participantPPK = ppkParticipantsFromDatabase.FirstOrDefault(x => participant.ID_KIP == x.EmployeeId);
                            if (participantPPK != null)
                            {
                                changedData.Data.Email = participantPPK.Email;
                                changedData.Data.Phone = participantPPK.Phone;
                            }
                        }

                        // Only participants with a real change get the payload, and for them a
                        // transaction confirmation is set to mandatory. The payload is attached
                        // only to an entry that does not already have one.
                        if (changedContactFlag)
                        {
                            changedData.Data.GenerateTransactionConfirmation =
                                enumTransactionConfirmationType.Mandatory;
                            var participantChangedDoc = listaUczestnikow?.FirstOrDefault(x => x.ID_KIP == participant.ID_KIP);
                            if (participantChangedDoc != null)
                            {
                                if (participantChangedDoc.ChangedEmployeeDataAPI == null)
                                    participantChangedDoc.ChangedEmployeeDataAPI = changedData;
                            }
                        }

                    }
                }
                else
                {
                    // File mode attaches change sections only to entries with neither that section
                    // nor a REJESTRACJA yet. A participant already being registered is therefore
                    // never also reported as changed.
                    if (currentData?.Count > 0)
                    {
                        var changedParticipants = GetParticipantChanged(currentData,
                            ppkParticipantsFromDatabase.Select(x => x.EmployeeId).ToList());
                        if (changedParticipants?.Count > 0)
                        {
                            foreach (var changes in changedParticipants)
                            {
                                var changedParticipantDoc = listaUczestnikow?.FirstOrDefault(x => x.ID_KIP == changes.ID_KIP);
                                if (changedParticipantDoc != null)
                                {
                                    if (changedParticipantDoc.UCZESTNIK_ZMIANA == null &&
                                        changedParticipantDoc.REJESTRACJA == null)
                                        changedParticipantDoc.UCZESTNIK_ZMIANA = changes;
                                }
                            }
                        }
                    }

                    if (ppkParticipantsFromDatabase?.Count > 0)
                    {
                        var changedContacts = GetChangedOfContact(ppkParticipantsFromDatabase);
                        if (changedContacts?.Count > 0)
                        {
                            foreach (var changes in changedContacts)
                            {
                                // Contact changes are matched through the parsed ID_KADRY of each
                                // entry. Personal-data changes above are matched by ID_KIP.
                                int idKIP = 0;
                                var changedParticipantDoc =
                                    listaUczestnikow?.FirstOrDefault(x =>
                                        int.TryParse(x.ID_KADRY, out idKIP) && idKIP == changes.ID_KIP);

                                if (changedParticipantDoc != null)
                                {
                                    if (changedParticipantDoc.DANE_ZMIANA == null &&
                                        changedParticipantDoc.REJESTRACJA == null)
                                        changedParticipantDoc.DANE_ZMIANA = changes;
                                }
                            }
                        }
                    }
                }
            }
            else if (typeOfGeneratedData == TypeOfGeneratedData.ContributionsCalculation)
            {
                // Declarations are requested for every entry whose ID_KADRY parses. Entries with a
                // non-numeric ID_KADRY get no declaration section.
                List<int> listIdEmployees = new List<int>();
                foreach (var item in listaUczestnikow)
                {
                    int idKIP = 0;
                    if (int.TryParse(item.ID_KADRY, out idKIP))
                        listIdEmployees.Add(idKIP);
                }
                
                // The result may hold several declarations per employee. The set of ids below
                // makes each employee be handled once, and all of that employee's declarations are
                // attached together as one array.
                var listDeclaration = GetDeclarationForIds(listIdEmployees, onMonth, ppkParticipantsAll);
                if (listDeclaration?.Count > 0)
                {
                    var listIDKip = new HashSet<int>();

                    foreach (var item in listDeclaration)
                        listIDKip.Add(item.ID_KIP);

                    foreach (var idKip in listIDKip)
                    {
                        var listData = listDeclaration?.Where(x => x.ID_KIP == idKip).ToList();
                        if (listData?.Count > 0)
                        {
                            int idKIP = 0;
                            var changedParticipantDoc = listaUczestnikow?.FirstOrDefault(x =>
                                int.TryParse(x.ID_KADRY, out idKIP) && idKIP == idKip);

                            if (changedParticipantDoc != null)
                            {
                                if (changedParticipantDoc.DANE_DEKLARACJI == null)
                                    changedParticipantDoc.DANE_DEKLARACJI = listData.ToArray();
                            }
                        }
                    }
                }

                // Employees fired in the month get a ZWOLNIENIE section unless they already have
                // one, or unless their date status for this date shows Fired is already set, so a
                // dismissal is not reported twice.
                var fired = GetFiredPerson(onMonth);
                if (fired?.Count > 0)
                {
                    foreach (var fired_single in fired)
                    {
                        int idKIP = 0;
                        var changedParticipantDoc =
                            listaUczestnikow?.FirstOrDefault(x =>
                                int.TryParse(x.ID_KADRY, out idKIP) && idKIP == fired_single.ID_KIP);
                        var firedPersonDateStatus =
                            firedPersonsOnDate?.FirstOrDefault(x => x.EmployeeId == fired_single.ID_KIP);
                        if (changedParticipantDoc != null)
                        {
                            if (changedParticipantDoc.ZWOLNIENIE == null)
                            {
                                if (firedPersonDateStatus == null || !firedPersonDateStatus.Fired)
                                    changedParticipantDoc.ZWOLNIENIE = fired_single;
                            }
                        }
                    }
                }
            }
            else if (typeOfGeneratedData == TypeOfGeneratedData.DataCorrection)
            {
                // Corrections are prepared entirely by the contribution calculator, which attaches
                // its data directly to the entries in listaUczestnikow.
                calculationOfContributions?.PrepareCorectionToSend(listaUczestnikow, onMonth, selectedEmployees);
            }

            // Every branch ends here, where empty, unprocessed or invalid entries are removed and
            // export messages are written.
            return ValidEmptyEmployee(listaUczestnikow, messages, apiMode, ppkDokument, typeOfGeneratedData);
        }

        /// <summary>
        /// Attaches transfer payments to the selected employees' entries. It does nothing unless
        /// there are entries and a non-empty selection, so transfer documents require an explicit
        /// employee list.
        /// </summary>
        private void GetTransferPayment(List<int> selectedEmployees, List<UCZESTNIK> listaUczestnikow)
        {
            if (listaUczestnikow?.Count > 0 && selectedEmployees?.Count > 0)
            {
                var transferData = actualDataFromSQL.GetTransferPayment(selectedEmployees);
                if (transferData?.Count > 0)
                {
                    // Transfers are grouped by ID_KIP, and each group becomes the LISTA_TRANSFEROW
                    // array of the entry whose ID_KADRY parses to the same positive id. If no such
                    // entry exists, the group is dropped. An entry that already has transfers
                    // keeps them.
                    foreach (var groupTransfer in transferData.GroupBy(x => x.ID_KIP))
                    {
                        int idKIP = 0;
                        var changedParticipantDoc =
                            listaUczestnikow?.FirstOrDefault(x =>
                                int.TryParse(x.ID_KADRY, out idKIP) && idKIP > 0 && idKIP == groupTransfer.Key);

                        if (changedParticipantDoc != null && changedParticipantDoc.LISTA_TRANSFEROW == null)
                        {
                            var transfers = new List<TRANSFER>();

                            foreach (var transfer in groupTransfer)
                            {
                                transfers.Add(transfer);
                            }

                            changedParticipantDoc.LISTA_TRANSFEROW = transfers.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Final filter on the document. Entries are removed when they carry no section at all,
        /// when their employee is not processed, when a registration or participant change fails
        /// validation, or when none of their transfers pass validation. Each employee that stays
        /// gets a message listing what is exported. Despite its name, okListaUczestnikow collects
        /// the entries to remove.
        /// </summary>
        private PpkDocument ValidEmptyEmployee(List<UCZESTNIK> listaUczestnikow, List<IExportMessage> messages,
            bool apiMode, PpkDocument ppkDocument, TypeOfGeneratedData typeOfGeneratedData)
        {
            if (listaUczestnikow?.Count > 0)
            {
                List<UCZESTNIK> okListaUczestnikow = new List<UCZESTNIK>();
                List<int> listIdEmployees = new List<int>();
                // The not-processed list is read once, as of now, and is used for every entry
                // through CheckEmployeeProcessed.
                var employeesNotProcessed = actualDataFromSQL.GetNotProcessedEmployees(DateTime.Now);
                
                //Weryfikacja. Gdy wszystkie wartości są puste, to pracownik jest usuwany.
                var list = listaUczestnikow.ToList();
                foreach (var item in list)
                {
                    // The id is ID_KIP if positive, otherwise the parsed ID_KADRY. An entry with
                    // neither is kept unchanged, without validation or messages, because none of
                    // the branches below run for it.
                    int idKIP = item.ID_KIP;
                    if (idKIP > 0 || int.TryParse(item.ID_KADRY, out idKIP))
                    {
                        // Every resolved id is recorded here, before any removal. The participant
                        // log below therefore also covers employees whose entries are removed.
                        listIdEmployees.Add(idKIP);
                        //walidacja - musi być uwzględniona na końcu! 
                        if (item.REJESTRACJA == null && item.UCZESTNIK_ZMIANA == null && item.DANE_ZMIANA == null && item.SKLADKA == null && item.DANE_KOREKT == null && item.DANE_DEKLARACJI == null && item.ZWOLNIENIE == null && item.ChangedEmployeeDataAPI == null && item.LISTA_TRANSFEROW == null) //Gdy wszystkie wartości są puste, to pracownik jest usuwany.
                        {
                            // An entry with every section null carries nothing to export and is
                            // removed without a message.
                            okListaUczestnikow.Add(item);
                        }
                        else if (!CheckEmployeeProcessed(item, messages, employeesNotProcessed))
                        {
                            // CheckEmployeeProcessed has already added or updated an error message
                            // for this employee, so the entry is just removed.
                            okListaUczestnikow.Add(item); 
                        }
                        else
                        {
                            // Collects one status per kind of section present. A single message
                            // with all of them is added at the end, unless a validation failure
                            // ends the loop iteration early with an error message.
                            List<ExportStatusType> exportStatus = new List<ExportStatusType>();

                            string errorMessage;
                            if (item.REJESTRACJA != null) //- rejestracja;
                            {
                                // Both the registration and the entry itself must validate. The
                                // error message comes from whichever check ran last, because the
                                // second Validate call runs only when the first succeeds.
                                if (item.REJESTRACJA.Validate(out errorMessage) &&
                                    item.Validate(out errorMessage))
                                    exportStatus.Add(ExportStatusType.Registered);
                                else
                                {
                                    okListaUczestnikow.Add(item);
                                    IExportMessage message1 = new ExportMessage(idKIP, item.IMIE, item.NAZWISKO, ExportStatusType.Error, errorMessage);
                                    messages.Add(message1);
                                    continue;
                                }
                            }

                            // ChangedEmployeeDataAPI alone counts as a participant change without
                            // validation. Only UCZESTNIK_ZMIANA is validated, and its failure
                            // removes the entry.
                            if (item.UCZESTNIK_ZMIANA != null || item.ChangedEmployeeDataAPI != null) //- zmiany uczestnika
                            {
                                if (item.UCZESTNIK_ZMIANA != null)
                                {
                                    if (item.UCZESTNIK_ZMIANA.Validate(out errorMessage))
                                        exportStatus.Add(ExportStatusType.ChangedParticipant);
                                    else
                                    {
                                        okListaUczestnikow.Add(item);
                                        IExportMessage message2 = new ExportMessage(idKIP, item.IMIE, item.NAZWISKO, ExportStatusType.Error, errorMessage);
                                        messages.Add(message2);
                                        continue;
                                    }
                                }
                                else
                                    exportStatus.Add(ExportStatusType.ChangedParticipant);
                            }

                            // A contact change adds ChangedParticipant as well, so an entry with
                            // both a participant change and a contact change gets that status
                            // twice in its list.
                            if (item.DANE_ZMIANA != null) //- zmiany danych do kontaktu
                                exportStatus.Add(ExportStatusType.ChangedParticipant);

                            if (item.SKLADKA != null) //- składki
                                exportStatus.Add(ExportStatusType.Contribution);

                            if (item.DANE_KOREKT != null) //- korekty
                                exportStatus.Add(ExportStatusType.ContributionCorrection);

                            if (item.DANE_DEKLARACJI != null) //- deklaracje
                            {
                                // Any resignation among the declarations adds Rezignation.
                                // DeclarationParticipant is added for every declaration array,
                                // including one made up only of resignations.
                                if (item.DANE_DEKLARACJI
                                        .Where(x => x.TYP_DEKLARACJI == DeclarationType.SRP_Rezygnacja)
                                        .FirstOrDefault() != null)
                                    exportStatus.Add(ExportStatusType.Rezignation);

                                exportStatus.Add(ExportStatusType.DeclarationParticipant);// - dla deklaracji "Uczestnik"
                            }

                            if (item.ZWOLNIENIE != null)
                                exportStatus.Add(ExportStatusType.ParticipantFired); // - zwolnienie pracownika

                            // Invalid transfers are dropped one by one and their errors are joined
                            // into one message. For example, three transfers with errors "A" and
                            // "B" on two of them leave one transfer, with the message "A\n B". If
                            // no transfer is valid, the entry is removed, but the statuses
                            // gathered so far are still reported below.
                            if (item.LISTA_TRANSFEROW != null)
                            {
                                List<TRANSFER> listTransfer = new List<TRANSFER>();
                                string errorMessageTransfer = string.Empty;

                                foreach (var itemTransfer in item.LISTA_TRANSFEROW)
                                {
                                    if (itemTransfer.Validate(out string messageError))
                                        listTransfer.Add(itemTransfer);
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(errorMessageTransfer))
                                            errorMessageTransfer = errorMessageTransfer + "\n ";
                                        errorMessageTransfer = errorMessageTransfer + messageError;
                                    }
                                }

                                if (!string.IsNullOrEmpty(errorMessageTransfer))
                                {
                                    IExportMessage message = new ExportMessage(idKIP, item.IMIE, item.NAZWISKO, ExportStatusType.Error, errorMessageTransfer);
                                    messages.Add(message);
                                }

                                if (listTransfer?.Count > 0)
                                {
                                    item.LISTA_TRANSFEROW = listTransfer.ToArray();
                                    exportStatus.Add(ExportStatusType.Transfer);
                                }
                                else
                                    okListaUczestnikow.Add(item);
                            }

                            if (exportStatus.Any())
                                messages.Add(new ExportMessage(idKIP, item.IMIE, item.NAZWISKO, exportStatus, item.SKLADKA));
                        }
                    }
                }//for

                // Except removes every collected entry from the document list. What remains is
                // what the document will carry.
                if (okListaUczestnikow?.Count > 0)
                {
                    listaUczestnikow = listaUczestnikow.Except(okListaUczestnikow).ToList();
                }

                if (listaUczestnikow?.Count > 0)
                {
                    // Logs all resolved ids gathered in the loop. It runs only when at least one
                    // entry remains.
                    actualDataFromSQL.SetParticipantsToLog(listIdEmployees);
                    
                    ppkDocument.DANE_UCZESTNIKA = listaUczestnikow;
                    return ppkDocument;
                }
                else
                {
                    // With no entries left, only a ContributionsCalculation document outside API
                    // mode is returned, carrying the employer but no participant list. Every other
                    // type returns null, so nothing is saved or sent.
                    if (typeOfGeneratedData == TypeOfGeneratedData.ContributionsCalculation && apiMode == false)
                        return ppkDocument;
                    else
                        return null;
                }
                
            }
            else
                return null;
        }

        /// <summary>
        /// Returns true when the entry may be exported. An entry with a REJESTRACJA always passes.
        /// Otherwise it passes only if its resolved id is not on the not-processed list. If the id
        /// is on that list, an error is written and false is returned. An entry whose id cannot be
        /// resolved also returns false, but without a message.
        /// </summary>
        private bool CheckEmployeeProcessed(UCZESTNIK ucz, List<IExportMessage> messages, List<int> idEmployeesNotProcessed)
        {
            if (ucz?.REJESTRACJA != null)
                return true;

            string message = "Pracownik nie jest 'przetworzony' w PPK";
            int idKIP = ucz.ID_KIP;
            if (idKIP > 0 || int.TryParse(ucz.ID_KADRY, out idKIP))
            {
                if (idEmployeesNotProcessed.Contains(idKIP))
                {
                    // Reuses an existing message for this employee, turning it into an error with
                    // these details, so each employee has at most one message from this check.
                    var iMessage = messages.FirstOrDefault(x => x.EmployeeId == idKIP);
                    if (iMessage != null)
                    {
                        iMessage.Error = true;
                        iMessage.Details = message;
                    }
                    else
                    {
                        IExportMessage message1 = new ExportMessage(idKIP, ucz.IMIE, ucz.NAZWISKO, ExportStatusType.Error, message);
                        messages.Add(message1);
                    }
                }
                else
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Turns the registration candidates from GetParticipantToRegistration into REJESTRACJA
        /// sections. Main data is loaded for the candidates and appended, so that each candidate
        /// has an entry to receive its registration. Only entries without a registration are
        /// filled.
        /// </summary>
        private void SetParticipantRegistration(DateTime onMonth
            , List<IPpkParticipant> ppkParticipantsAll
            , List<int> selectedEmployees
            , List<UCZESTNIK> listaUczestnikow)
        {
            List<REJESTRACJA> regsiterte = GetParticipantToRegistration(onMonth, ppkParticipantsAll, selectedEmployees);
            if (regsiterte?.Count > 0)
            {
                var listD = actualDataFromSQL.GetMainDataForEmployees(regsiterte.Select(x => x.ID_KIP).ToList());
                if (listD?.Count > 0)
                {
                    listaUczestnikow.AddRange(listD);
                }

                // The optional-data settings are loaded once. Each of the two options below is
                // applied only when its item exists and Selected is true; a missing item leaves
                // the registration values as they are.
                var optionalData = optionalDataService.LoadOptionalDataitems();
                foreach (var rejestracja in regsiterte)
                {
                    int idKIP = 0;
                    var changedParticipantDoc =
                        listaUczestnikow?.FirstOrDefault(x =>
                            int.TryParse(x.ID_KADRY, out idKIP) && idKIP == rejestracja.ID_KIP);
                    if (changedParticipantDoc != null && changedParticipantDoc.REJESTRACJA == null)
                    {
                        var optionalDataItem = optionalData?.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.DateOfEmployment)?.Selected;
                        if (optionalDataItem == true)
                        {
                            var zatrudnienie = GetDataZatrudnienia(rejestracja.ID_KIP);
                            // The HR employment date replaces DATA_ZATRUDNIENIA only when one is
                            // found. Otherwise the value from the registration data is kept.
                            rejestracja.DATA_ZATRUDNIENIA = zatrudnienie.HasValue ? zatrudnienie : rejestracja.DATA_ZATRUDNIENIA;
                        }
                       
                        optionalDataItem = optionalData?.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.DateOfRegistration)?.Selected;
                        if (optionalDataItem == true)
                        {
                            var dataObowiazek = GetDataObowiazku(rejestracja.ID_KIP, rejestracja.DATA_OBOWIAZKU);
                            // GetDataObowiazku returns null when no current agreement exists. In
                            // that case the existing DATA_OBOWIAZKU is kept.
                            rejestracja.DATA_OBOWIAZKU = string.IsNullOrEmpty(dataObowiazek) ? rejestracja.DATA_OBOWIAZKU : dataObowiazek;
                        }
                        changedParticipantDoc.REJESTRACJA = rejestracja;
                    }
                }
            }
        }

        /// <summary>
        /// Computes a "yyyy-MM" month from HR data. The input "yyyy-MM" is the base month, or the
        /// current month if it does not parse. The method looks for a date value under attribute
        /// 8325 whose validity covers today, first in component 8327 and then in 16045. If none is
        /// found it returns null. Otherwise it returns the base month when the found date is
        /// earlier, or the found date plus three months. Example: a date two months after the base
        /// gives the base plus five months.
        /// </summary>
        private string GetDataObowiazku(int iD_KIP, string data_podpisania_umowy_PPK)
        {
            DateTime dateTime;
            if (!DateTime.TryParseExact(data_podpisania_umowy_PPK,
                "yyyy-MM",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out dateTime))
                dateTime = DateTime.Now;

            IHRComponent component = null;
            IHRValue value = null;
            // currentValue is overwritten by every TryParse call, but the loops break right after
            // a matching value. So when an agreement is found, currentValue holds that value's
            // date.
            DateTime currentValue = dateTime;
            bool workingAgreement = false;

            // hrMgr is shared, so it is cleared before and after use. Components must be added
            // after SetEmpId and before LoadValues, and the full date range makes every stored
            // value visible.
            hrMgr.FreeValues();
            hrMgr.SetEmpId(iD_KIP);

            hrMgr.AddHRComponent(8327);
            hrMgr.AddHRComponent(16045);
            hrMgr.LoadValues(DateTime.MinValue, DateTime.MaxValue);


            hrMgr.GetComponent(out component, 8327);
            if (component.GetValuesCount() > 0)
            {
                // Value indexes are 1-based, running up to GetValuesCount inclusive. A value
                // counts only if it parses as a date and today falls between its BeginDate and
                // EndDate, both inclusive.
                for (int i = 1; i <= component.GetValuesCount(); i++)
                {
                    component.GetValue(out value, i,
                        component.GetAttribIndexById(8325));

                    if (value != null && DateTime.TryParse(value.StrValue, out currentValue))
                    {
                        if (DateTime.Now >= value.BeginDate && DateTime.Now <= value.EndDate)
                        {
                            workingAgreement = true;
                            break;
                        }
                    }
                }
            }

            // The second component is checked only when the first has no current value, so a match
            // in component 8327 takes priority.
            if (!workingAgreement)
            {
                hrMgr.GetComponent(out component, 16045);
                if (component.GetValuesCount() > 0)
                {
                    for (int i = 1; i <= component.GetValuesCount(); i++)
                    {
                        component.GetValue(out value, i,
                            component.GetAttribIndexById(8325));

                        if (value != null && DateTime.TryParse(value.StrValue, out currentValue))
                        {
                            if (DateTime.Now >= value.BeginDate && DateTime.Now <= value.EndDate)
                            {
                                workingAgreement = true;
                                break;
                            }
                        }
                    }
                }
            }

            hrMgr.FreeValues();

            if (!workingAgreement)
                return null;

            if (currentValue < dateTime)
                return dateTime.ToString("yyyy-MM");
            else
                return (currentValue.AddMonths(3)).ToString("yyyy-MM");
        }

        /// <summary>
        /// Returns the date held in attribute 8325 of the last value of component 8327, or null if
        /// there are no values or it does not parse. Unlike GetDataObowiazku, it does not check
        /// whether that value is currently valid.
        /// </summary>
        private DateTime? GetDataZatrudnienia(int iD_KIP)
        {
            IHRComponent component = null;
            IHRValue value = null;

            hrMgr.FreeValues();
            hrMgr.SetEmpId(iD_KIP);
            hrMgr.AddHRComponent(8327);
            hrMgr.LoadValues(DateTime.MinValue, DateTime.MaxValue);


            hrMgr.GetComponent(out component, 8327);
            if (component.GetValuesCount() > 0)
            {
                // The last index, equal to GetValuesCount, is read, because indexes are 1-based.
                component.GetValue(out value, component.GetValuesCount(),
                    component.GetAttribIndexById(8325));

                if (value != null && DateTime.TryParse(value.StrValue, out DateTime dt))
                {
                    hrMgr.FreeValues();
                    return dt;
                }
            }

            hrMgr.FreeValues();
            return null;
        }

        /// <summary>
        /// Builds a contribution-only document for the selected month and periods. It also fills
        /// listToDisplay with one summary row per exported employee. Only contributions for
        /// employees in rightsEmployee are kept. Each kept employee must have a non-Inactive
        /// participant record and must not be on the not-processed list. Returns null when nobody
        /// qualifies.
        /// </summary>
        public object ContributionToSend(out List<IExportMessage> messages, out string generalMessage,
            out List<IContributionsToSendSummaryExtended> listToDisplay, DateTime selectedMonth,
            List<int> perdiods, List<int> employeesChoosed,
            List<int> rightsEmployee)
        {
            messages = new List<IExportMessage>();
            generalMessage = string.Empty;
            var listaUczestnikow = new List<UCZESTNIK>();
            listToDisplay = new List<IContributionsToSendSummaryExtended>();
            PpkDocument ppkDokument = new PpkDocument();

            

            // Same employer check as in GetDokumentPPK. A missing identification stops the method
            // with a general message and a null result.
            var pracodawca = actualDataFromSQL.GetCompanyData();
            if (!string.IsNullOrEmpty(pracodawca.NIP) ||
                !string.IsNullOrEmpty(pracodawca.REGON))
            {
                if (pracodawca.NIP != null)
                    pracodawca.NIP = pracodawca.NIP.Replace("-", "");
                pracodawca.DOK_TOZ_TYP = null;
                pracodawca.DOK_TOZ_SYM = null;
            }
            else if (string.IsNullOrEmpty(pracodawca.DOK_TOZ_TYP) &&
                     string.IsNullOrEmpty(pracodawca.DOK_TOZ_SYM))
            {
                generalMessage = "Nie wszystkie wymagane dane firmy są uzupełnione.";
                return null;
            }

            ppkDokument.PRACODAWCA = pracodawca;
            var employeeIds = new List<int>();

            //skladki
            var contributions = calculationOfContributions.GetContributions(selectedMonth, perdiods,
                employeesChoosed);

            contributions = contributions.Where(x => rightsEmployee.Contains(x.ID_KIP)).ToList();

            if (contributions.Count > 0)
            {
                List<int> idKipFromContribution = contributions.Select(x => x.ID_KIP).ToList();
                if (idKipFromContribution?.Count > 0)
                {
                    var ppkParticipants =
                        ppkParticipantRepository.GetPpkParticipantByEmployeeListId(idKipFromContribution);
                    var participantsInfo =
                        actualDataFromSQL.GetParticipantInfo(idKipFromContribution, selectedMonth);
                    // Read once, as of now, and passed to CheckEmployeeProcessed for every
                    // employee below.
                    var idErroneousEmployees = actualDataFromSQL.GetNotProcessedEmployees(DateTime.Now);

                    // Inactive participants are dropped before current data is built, so their
                    // contributions end in the "not registered" message below.
                    ppkParticipants = ppkParticipants?.Where(x => x.Status != ParticipantStatusType.Inactive).ToList();
                    var currentData = GetParticipantsCurrentData(ppkParticipants);
                    foreach (var idKIP in idKipFromContribution)
                    {
                        int idParse = 0;
                        // The contribution's ID_KIP is matched against the parsed ID_KADRY of the
                        // current data, and only ids above zero match.
                        var participant = currentData.FirstOrDefault(x =>
                            int.TryParse(x.ID_KADRY, out idParse) && idParse > 0 && idParse == idKIP);
                        // No matching participant means the employee is reported as not
                        // registered. If a message for the employee already exists it becomes the
                        // error; otherwise a new error is created with the name from employeeMgr.
                        // If that lookup finds nothing, no message is written.
                        if (participant == null)
                        {
                            //ewidencja
                            string message = "Uczestnik nie jest zarejestrowany.";
                            var iMessage = messages.FirstOrDefault(x => x.EmployeeId == idKIP);
                            if (iMessage != null)
                            {
                                iMessage.Error = true;
                                iMessage.Details = message;
                            }
                            else
                            {
                                var employee = employeeMgr.GetEmployess(new List<int> { idKIP })
                                    ?.FirstOrDefault(x => x.id == idKIP);
                                if (employee != null)
                                {
                                    IExportMessage message1 = new ExportMessage(idKIP, employee.Name1, employee.Surname,
                                        ExportStatusType.Error, message);
                                    messages.Add(message1);
                                }
                            }
                        }
                        else
                        {
                            //weryfikacja czy nie jest pracownikiem z listy niezweryfikowanych - błędy podczas ewidencji
                            if (CheckEmployeeProcessed(participant, messages, idErroneousEmployees))
                            {
                                // Only employees that pass the processed check are logged and
                                // exported. When several contributions share an id, FirstOrDefault
                                // attaches only the first one.
                                employeeIds.Add(idKIP);

                                var contribution = contributions.FirstOrDefault(x => x.ID_KIP == idKIP);
                                if (contribution != null)
                                {
                                    participant.SKLADKA = contribution;
                                    listaUczestnikow.Add(participant);

                                    // The summary row copies the contribution amounts. The
                                    // percentage columns are filled only when participant info for
                                    // the month exists for this id.
                                    IContributionsToSendSummaryExtended item =
                                        new ContributionsToSendSummaryExtended();
                                    item.ID_KADRY = idKIP;
                                    item.Imie = participant.IMIE;
                                    item.Nazwisko = participant.NAZWISKO;
                                    item.PESEL = participant.NR_PESEL;
                                    item.PodstawaWynagrodzenia = contribution.PodstawaWynagrodzenia;
                                    item.Wplata_WPL_Podst_Prac = contribution.UCZ_WAR_POD;
                                    item.Wplata_WPL_Podst_Firma = contribution.FIR_WAR_POD;
                                    item.Wplata_WPL_Dod_Prac = contribution.UCZ_WAR_DOD;
                                    item.Wplata_WPL_Dod_Firma = contribution.FIR_WAR_DOD;
                                    item.WplataPotracenia_WPL_Podst_Prac = contribution.dWplataPotracenia_WPL_Podst_Prac;
                                    item.WplataPotracenia_WPL_Podst_Firma =
                                        contribution.dWplataPotracenia_WPL_Podst_Firma;
                                    item.WplataPotracenia_WPL_Dod_Prac = contribution.dWplataPotracenia_WPL_Dod_Prac;
                                    item.WplataPotracenia_WPL_Dod_Firma = contribution.dWplataPotracenia_WPL_Dod_Firma;
                                    item.WplataPrzedPotraceniem_WPL_Podst_Prac = contribution.dWplataPrzedPotraceniem_WPL_Podst_Prac;
                                    item.WplataPrzedPotraceniem_WPL_Podst_Firma = contribution.dWplataPrzedPotraceniem_WPL_Podst_Firma;
                                    item.WplataPrzedPotraceniem_WPL_Dod_Prac = contribution.dWplataPrzedPotraceniem_WPL_Dod_Prac;
                                    item.WplataPrzedPotraceniem_WPL_Dod_Firma = contribution.dWplataPrzedPotraceniem_WPL_Dod_Firma;

                                    var infoParticipant = participantsInfo?.FirstOrDefault(x => x.ID_KADRY == idKIP);
                                    if (infoParticipant != null)
                                    {
                                        item.Proc_WPL_Podst_Prac = infoParticipant.Proc_WPL_Podst_Prac;
                                        item.Proc_WPL_Podst_Firma = infoParticipant.Proc_WPL_Podst_Firma;
                                        item.Proc_WPL_Dod_Prac = infoParticipant.Proc_WPL_Dod_Prac;
                                        item.Proc_WPL_Dod_Firma = infoParticipant.Proc_WPL_Dod_Firma;
                                    }

                                    listToDisplay.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            // Exported employees are logged before the null check, so the log is written whenever
            // at least one employee qualified.
            if (employeeIds?.Count > 0)
                actualDataFromSQL.SetParticipantsToLog(employeeIds);

            if (listaUczestnikow?.Count > 0)
            {
                ppkDokument.DANE_UCZESTNIKA = listaUczestnikow;
                return ppkDokument;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns a copy of the document without participants whose four contribution amounts are
        /// all zero or below. A participant with no SKLADKA is kept, because the lifted comparisons
        /// on a null value are false. Returns null when the input is null or no participant
        /// remains. The input document is not changed.
        /// </summary>
        public object RemoveEmptyContribution(object document)
        {
            var ppk = (PpkDocument)document;
            PpkDocument contribution = new PpkDocument();
            if (ppk != null)
            {
                contribution.PRACODAWCA = ppk.PRACODAWCA;
                if (ppk.DANE_UCZESTNIKA?.Count > 0)
                {
                    var listaUczestnikow = new List<UCZESTNIK>();
                    foreach (var participan in ppk.DANE_UCZESTNIKA)
                    {
                        // For example, amounts 0, 0, 0 and 0.01 keep the participant, because one
                        // amount is above zero and so the condition is false.
                        if (participan.SKLADKA?.UCZ_WAR_POD <= 0 &&
                            participan.SKLADKA?.FIR_WAR_POD <= 0 &&
                            participan.SKLADKA?.UCZ_WAR_DOD <= 0 &&
                            participan.SKLADKA?.FIR_WAR_DOD <= 0)
                        {
                            continue;
                        }
                                         
                        listaUczestnikow.Add(participan);
                    }

                    contribution.DANE_UCZESTNIKA = listaUczestnikow;
                }
            }

            if (contribution.DANE_UCZESTNIKA?.Count > 0)
                return contribution;
            else
                return null;
        }

        /// <summary>
        /// Reloads a saved document by id and returns it as an object, with the employer and
        /// participant personal data refreshed from current data. Only the stored participant rows
        /// and contributions come from the saved XML. date is set to the first day of the
        /// document's month, or stays null when there is nothing to load.
        /// </summary>
        public object GetContributionDocument(int idDocument,
            out List<IContributionsToSendSummaryBase> listToDisplay, out DateTime? date)
        {
            listToDisplay = new List<IContributionsToSendSummaryBase>();
            var dokument = ppkFileRepository.GetDocumentById(idDocument);
            date = null;
            // A missing document or empty XML returns null before date is set, so callers see a
            // null date in that case.
            if (string.IsNullOrEmpty(dokument?.FileXml))
                return null;

            date = new DateTime(dokument.DateOfDocument.Year, dokument.DateOfDocument.Month, 1);
            PpkDocument document = null;
            // A failure to deserialize is traced and returns null, instead of returning a
            // partially built document.
            var serializer = new XmlSerializer(typeof(PpkDocument));
            try
            {
                using (var stringReader = new StringReader(dokument.FileXml))
                    document = (PpkDocument)serializer.Deserialize(stringReader);
            }
            catch (Exception ex)
            {
                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetContributionDocument), ex.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetContributionDocument), ex.Message);
                return null;
            }

            if (document == null)
                return null;

            // The employer is refreshed only when current company data identifies it by NIP/REGON
            // or by document. Otherwise the stored employer is kept. Unlike generation, a missing
            // identification does not produce an error here.
            var company = actualDataFromSQL.GetCompanyData();
            if (!string.IsNullOrEmpty(company.NIP) ||
                                !string.IsNullOrEmpty(company.REGON))
            {
                if (company.NIP != null)
                    company.NIP = company.NIP.Replace("-", "");
                company.DOK_TOZ_TYP = null;
                company.DOK_TOZ_SYM = null;
                document.PRACODAWCA = company;
            }
            else if (!string.IsNullOrEmpty(company.DOK_TOZ_TYP) ||
                     !string.IsNullOrEmpty(company.DOK_TOZ_SYM))
            {
                document.PRACODAWCA = company;
            }

            if (document.DANE_UCZESTNIKA?.Count > 0)
            {
                foreach (var uczestnik in document.DANE_UCZESTNIKA)
                {
                    int idKadry = 0;
                    // Participants with a non-numeric ID_KADRY are left out of listToDisplay and
                    // keep their saved data unchanged.
                    if (int.TryParse(uczestnik.ID_KADRY, out idKadry))
                    {
                        var ppkParticipant = ppkParticipantRepository
                            .GetPpkParticipantByEmployeeId(idKadry);
                        var participants = GetParticipantsCurrentData(new List<IPpkParticipant>() { ppkParticipant });
                        // Matches by ID_KADRY, case-insensitive. The saved entry is refreshed
                        // field by field; its contribution and other sections are not touched.
                        var participant = participants?.FirstOrDefault(
                            x => x.ID_KADRY.Equals(uczestnik.ID_KADRY, StringComparison.InvariantCultureIgnoreCase));

                        if (participant != null)
                        {
                            uczestnik.ID_KADRY = participant.ID_KADRY;
                            uczestnik.IMIE = participant.IMIE;
                            uczestnik.IMIE_2 = participant.IMIE_2;
                            uczestnik.NAZWISKO = participant.NAZWISKO;
                            uczestnik.PLEC = participant.PLEC;
                            uczestnik.OBYW = participant.OBYW;
                            uczestnik.NR_PESEL = participant.NR_PESEL;
                            uczestnik.DATA_UR = participant.DATA_UR;
                            uczestnik.DOK_TOZ_SYM = participant.DOK_TOZ_SYM;
                            uczestnik.DOK_TOZ_TYP = participant.DOK_TOZ_TYP;
                            uczestnik.ID_PPK = participant.ID_PPK;
                            uczestnik.PZIF_RACH_PPK = participant.PZIF_RACH_PPK;
                        }

                        //obiekt z dodatkowymi informacjami
                        IContributionsToSendSummaryBase item =
                            new ContributionsToSendSummaryBase();
                        item.ID_KADRY = idKadry;
                        item.Imie = uczestnik.IMIE;
                        item.Nazwisko = uczestnik.NAZWISKO;
                        item.PESEL = uczestnik.NR_PESEL;
                        // The summary amounts are filled by the calculator from what was stored
                        // for this document id and employee.
                        calculationOfContributions.CompleteContributionSummaryFromDal(item, idKadry,
                            idDocument);
                        listToDisplay.Add(item);
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Passes the question straight to the live data helper.
        /// </summary>
        public List<int> GetEmployeesWithContribution(DateTime selectedMonth)
        {
            return actualDataFromSQL.GetEmployeesWithContribution(selectedMonth);
        }

        /// <summary>
        /// Returns the ids of registered participants whose current data differ from what is
        /// stored, in personal data, contact data or, in API mode, registration address. The
        /// HashSet makes an employee with several kinds of change appear once. Employees with ended
        /// PPK are excluded first.
        /// </summary>
        public List<int> GetChangedDataPerson(bool apiMode = false)
        {
            HashSet<int> employeeIds = new HashSet<int>();

            var ppkParticipantsFromDatabase =
                ppkParticipantRepository.GetAllPpkParticipant(ParticipantStatusType.Register);

            var excludedEmployee = actualDataFromSQL.GetEmployeesWithEndedPPK();
            if (excludedEmployee?.Count > 0 && ppkParticipantsFromDatabase?.Count > 0)
            {
                //Odfiltrujmy rezygnacją
                ppkParticipantsFromDatabase = ppkParticipantsFromDatabase.Where(x => !excludedEmployee.Any(y =>
                        y == x.EmployeeId))
                    .ToList();
            }

            if (ppkParticipantsFromDatabase?.Count > 0)
            {
                var currentData = GetParticipantsCurrentData(ppkParticipantsFromDatabase);
                var changedParticipants = GetParticipantChanged(currentData,
                    ppkParticipantsFromDatabase.Select(x => x.EmployeeId).ToList());
                if (changedParticipants?.Count > 0)
                {
                    employeeIds.UnionWith(changedParticipants.Select(x => x.ID_KIP));
                }

                var changedContacts = GetChangedOfContact(ppkParticipantsFromDatabase);
                if (changedContacts?.Count > 0)
                {
                    employeeIds.UnionWith(changedContacts.Select(x => x.ID_KIP));
                }

                if (apiMode)
                {
                    var changedRegistration = GetParticipantChangedForAPI(ppkParticipantsFromDatabase);
                    if (changedRegistration?.Count > 0)
                    {
                        employeeIds.UnionWith(changedRegistration.Select(x => x.ID_KIP));
                    }
                }
            }

            return employeeIds.ToList();
        }

        /// <summary>
        /// Saves a generated document. The whole document is stored as an XML file record, then
        /// every entry with a resolvable id updates its participant record, its date status and its
        /// contribution, correction and transfer data. Returns false if the object is not a
        /// PpkDocument or the file cannot be saved. Otherwise it returns whether every participant,
        /// date status, contribution and correction save succeeded. A failure does not stop the
        /// loop, so the other participants are still saved.
        /// </summary>
        public bool SaveAllDataToDatabase(object doc, DateTime onMonth, FileStatusType fileStatusType,
            bool apiMode, int contributionsTransferId)
        {
            if (!(doc is PpkDocument))
                return false;

            var ppkDocument = doc as PpkDocument;

            //zapisz do bazy
            bool documentSave = true;
            bool isContirbuteOrCorrection = false;
            double contributionSum = 0;
            // The stored XML is the whole document as given, including entries whose id cannot be
            // resolved and which the loop below skips.
            PpkFile ppkFile = new PpkFile();
            ppkFile.Status = fileStatusType;
            using (StringWriter textWriter = new StringWriter())
            {
                using (var writer = System.Xml.XmlWriter.Create(textWriter))
                {
                    new XmlSerializer(typeof(PpkDocument)).Serialize(writer, ppkDocument);

                    ppkFile.FileXml = textWriter.ToString();
                }
            }

            // Documents are dated to the first day of their month, matching how
            // GetContributionDocument rebuilds the date.
            ppkFile.DateOfDocument = new DateTime(onMonth.Year, onMonth.Month, 1);

            ppkFile.IsApiMode = apiMode;
            if (apiMode)
            {
                ppkFile.ApiModeAssemblyDetails = apiPluginService?.SelectedPlugin?.GetAssemblyCertDetails() ?? string.Empty;
            }

            // A returned id of 0 is treated as a failed file save. Nothing else is written in that
            // case.
            int ppkFileId = ppkFileRepository.SavePpkFile(ppkFile);
            if (ppkFileId == 0)
                return false;

            if (ppkDocument.DANE_UCZESTNIKA != null)
            {
                // Built once for the whole loop. It is used only to set each registered employee's
                // processing status.
                IImportPpkService importService = new ImportPpkService(storedProcedureManager,
                    cppEmployeeMgr, iSettingsSafe, null, loginService,
                    hrMgr, eventMgr, ppkParticipantRepository, ppkRecivedDataRepository, apiPluginService, settingsService);

                foreach (var ucz in ppkDocument.DANE_UCZESTNIKA)
                {
                    int employeId = ucz.ID_KIP;
                    if (employeId > 0 || int.TryParse(ucz.ID_KADRY, out employeId))
                    {
                        // Each entry gets a new date-status record that starts as active on the
                        // document month. The sections below may move its date or set its flags.
                        IPPKParticipantDateStatus participantDate = new PPKParticipantDateStatus();
                        participantDate.ActiveDate = onMonth;
                        var ppkParticipant = ppkParticipantRepository.GetPpkParticipantByEmployeeId(employeId);

                        PpkParticipant participant = null;
                        string xml = string.Empty;
                        if (ppkParticipant is PpkParticipant)
                            participant = ppkParticipant as PpkParticipant;
                        // A participant without a stored record is created as New, with its
                        // participant XML taken from the entry. The XML is rewritten further below
                        // in both branches anyway.
                        if (participant == null)
                        {
                            participant = new PpkParticipant();
                            participant.Status = ParticipantStatusType.New;

                            UCZESTNIK xmlUcz = new UCZESTNIK();
                            xmlUcz.DATA_UR = ucz.DATA_UR;
                            xmlUcz.ID_KADRY = ucz.ID_KADRY;
                            xmlUcz.IMIE = ucz.IMIE;
                            xmlUcz.IMIE_2 = ucz.IMIE_2;
                            xmlUcz.NAZWISKO = ucz.NAZWISKO;
                            xmlUcz.PLEC = ucz.PLEC;
                            xmlUcz.OBYW = ucz.OBYW;
                            xmlUcz.NR_PESEL = ucz.NR_PESEL;
                            xmlUcz.DATA_UR = ucz.DATA_UR;
                            xmlUcz.DOK_TOZ_TYP = ucz.DOK_TOZ_TYP;
                            xmlUcz.DOK_TOZ_SYM = ucz.DOK_TOZ_SYM;

                            using (var textWriter = new StringWriter())
                            {
                                using (var writer = System.Xml.XmlWriter.Create(textWriter))
                                {
                                    new XmlSerializer(typeof(UCZESTNIK)).Serialize(writer, xmlUcz);
                                    xml = textWriter.ToString();
                                }
                            }

                            participant.ParticipantXml = xml;
                        }

                        // ID_KIP takes priority over the resolved id, so the saved EmployeeId
                        // matches the id used in the date-status record.
                        participant.EmployeeId = ucz.ID_KIP > 0 ? ucz.ID_KIP : employeId;
                        participantDate.EmployeeId = participant.EmployeeId;

                        if (ucz.REJESTRACJA != null) //- rejestracja;
                        {
                            participant.Status = ParticipantStatusType.Register;
                            participantDate.Registered = true;
                            participantDate.Active = true;

                            using (var textWriter = new StringWriter())
                            {
                                using (var writer = System.Xml.XmlWriter.Create(textWriter))
                                {
                                    new XmlSerializer(typeof(REJESTRACJA)).Serialize(writer, ucz.REJESTRACJA);
                                    xml = textWriter.ToString();
                                }
                            }

                            participant.RegistrationXml = xml;

                            // Outside API mode, every registration is marked as processed. In API
                            // mode the flag comes from the REJESTRACJA returned by the API.
                            if (!apiMode)
                                importService.SetEmployeProcessStatus(employeId, ucz.IMIE, ucz.IMIE_2, ucz.NAZWISKO,
                                    true);

                            if (apiMode)
                            {
                                if (ucz.REJESTRACJA.Processed)
                                    importService.SetEmployeProcessStatus(employeId, ucz.IMIE, ucz.IMIE_2, ucz.NAZWISKO,
                                        true);
                                else
                                    importService.SetEmployeProcessStatus(employeId, ucz.IMIE, ucz.IMIE_2, ucz.NAZWISKO,
                                        false);
                            }
                        }

                        // In API mode, the changed employee data is turned into a REJESTRACJA and
                        // replaces RegistrationXml. Because it runs after the registration step,
                        // it wins when an entry has both.
                        if (ucz.ChangedEmployeeDataAPI != null)
                        {
                            if (apiMode)
                            {
                                REJESTRACJA reg = new REJESTRACJA(ucz.ChangedEmployeeDataAPI);
                                using (var textWriter = new StringWriter())
                                {
                                    using (var writer = System.Xml.XmlWriter.Create(textWriter))
                                    {
                                        new XmlSerializer(typeof(REJESTRACJA)).Serialize(writer, reg);
                                        xml = textWriter.ToString();
                                    }
                                }

                                participant.RegistrationXml = xml;
                            }
                        }

                        // Dismissal sets Fired and inactive. Declarations are handled later, so a
                        // joining declaration in the same entry can set the status back to
                        // Register.
                        if (ucz.ZWOLNIENIE != null) //- zwolnienie pracownika
                        {
                            participant.Status = ParticipantStatusType.Fired;
                            participantDate.Fired = true;
                            participantDate.Active = false;
                        }

                        if (ucz.UCZESTNIK_ZMIANA != null) //- zmiany uczestnika
                        {
                            UCZESTNIK xmlUcz = new UCZESTNIK();
                            // The changed birth date is written as "yyyy-MM-dd", the same text
                            // form the stored participant XML uses for DATA_UR.
                            xmlUcz.DATA_UR = ucz.UCZESTNIK_ZMIANA.DATA_UR.ToString("yyyy-MM-dd");
                            xmlUcz.ID_KADRY = ucz.UCZESTNIK_ZMIANA.ID_KADRY;
                            xmlUcz.IMIE = ucz.UCZESTNIK_ZMIANA.IMIE;
                            xmlUcz.IMIE_2 = ucz.UCZESTNIK_ZMIANA.IMIE_2;
                            xmlUcz.NAZWISKO = ucz.UCZESTNIK_ZMIANA.NAZWISKO;
                            xmlUcz.PLEC = ucz.UCZESTNIK_ZMIANA.PLEC;
                            xmlUcz.OBYW = ucz.UCZESTNIK_ZMIANA.OBYW;
                            xmlUcz.NR_PESEL = ucz.UCZESTNIK_ZMIANA.NR_PESEL;
                            xmlUcz.DATA_UR = ucz.UCZESTNIK_ZMIANA.DATA_UR.ToString("yyyy-MM-dd");
                            xmlUcz.DOK_TOZ_TYP = ucz.UCZESTNIK_ZMIANA.DOK_TOZ_TYP;
                            xmlUcz.DOK_TOZ_SYM = ucz.UCZESTNIK_ZMIANA.DOK_TOZ_SYM;

                            using (var textWriter = new StringWriter())
                            {
                                using (var writer = System.Xml.XmlWriter.Create(textWriter))
                                {
                                    new XmlSerializer(typeof(UCZESTNIK)).Serialize(writer, xmlUcz);
                                    xml = textWriter.ToString();
                                }
                            }

                            participant.ParticipantXml = xml;
                        }
                        else
                        {
                            // Without a participant change, the participant XML is rebuilt from
                            // the entry itself, so it always reflects the last document saved.
                            UCZESTNIK xmlUcz = new UCZESTNIK();
                            xmlUcz.DATA_UR = ucz.DATA_UR;
                            xmlUcz.ID_KADRY = ucz.ID_KADRY;
                            xmlUcz.IMIE = ucz.IMIE;
                            xmlUcz.IMIE_2 = ucz.IMIE_2;
                            xmlUcz.NAZWISKO = ucz.NAZWISKO;
                            xmlUcz.PLEC = ucz.PLEC;
                            xmlUcz.OBYW = ucz.OBYW;
                            xmlUcz.NR_PESEL = ucz.NR_PESEL;
                            xmlUcz.DATA_UR = ucz.DATA_UR;
                            xmlUcz.DOK_TOZ_TYP = ucz.DOK_TOZ_TYP;
                            xmlUcz.DOK_TOZ_SYM = ucz.DOK_TOZ_SYM;

                            using (var textWriter = new StringWriter())
                            {
                                using (var writer = System.Xml.XmlWriter.Create(textWriter))
                                {
                                    new XmlSerializer(typeof(UCZESTNIK)).Serialize(writer, xmlUcz);
                                    xml = textWriter.ToString();
                                }
                            }

                            participant.ParticipantXml = xml;
                        }

                        //kontakt
                        if (ucz.REJESTRACJA != null)
                        {
                            // Contact data comes from the registration if present, otherwise from
                            // the contact change. The registration also supplies the employer's
                            // additional percentage. It also moves ActiveDate to the first day of
                            // the registration month.
                            participant.Email = ucz.REJESTRACJA.KONTAKT_EMAIL;
                            participant.Phone = ucz.REJESTRACJA.KONTAKT_TEL;

                            participant.Proc_WPL_Dod_Firma = ucz.REJESTRACJA.FIR_SKL_DOD_PROCENTstr;
                            if (ucz.REJESTRACJA.DATA_REJESTRACJI != null)
                                participantDate.ActiveDate = new DateTime(ucz.REJESTRACJA.DATA_REJESTRACJI.Value.Year,
                                    ucz.REJESTRACJA.DATA_REJESTRACJI.Value.Month, 1);
                        }
                        else if (ucz.DANE_ZMIANA != null)
                        {
                            participant.Email = ucz.DANE_ZMIANA.KONTAKT_EMAIL;
                            participant.Phone = ucz.DANE_ZMIANA.KONTAKT_TEL;
                        }

                        // Declarations are applied in array order, so the last matching
                        // declaration decides the status. SRP_UczestnikA sets the basic employee
                        // percentage and SRP the additional one. UCZ_ZLE and UCZAWIESZENIE make
                        // the participant registered and active again; SRP_Rezygnacja marks them
                        // Denided and inactive.
                        if (ucz.DANE_DEKLARACJI != null)
                        {
                            foreach (var deklaracja in ucz.DANE_DEKLARACJI)
                            {
                                if (deklaracja.TYP_DEKLARACJI == DeclarationType.SRP_UczestnikA)
                                    participant.Proc_WPL_Podst_Prac = deklaracja.PROCENT_SKLADKIstr;
                                else if (deklaracja.TYP_DEKLARACJI == DeclarationType.SRP)
                                    participant.Proc_WPL_Dod_Prac = deklaracja.PROCENT_SKLADKIstr;

                                if (deklaracja.TYP_DEKLARACJI == DeclarationType.UCZ_ZLE ||
                                    deklaracja.TYP_DEKLARACJI == DeclarationType.UCZAWIESZENIE)
                                {
                                    participant.Status =
                                 ParticipantStatusType.Register;
                                    participantDate.Active = true;
                                }

                                if (deklaracja.TYP_DEKLARACJI == DeclarationType.SRP_Rezygnacja)
                                {
                                    participant.Status = ParticipantStatusType.Denided;
                                    participantDate.Denided = true;
                                    participantDate.Active = false;
                                }
                            }
                        }

                        // Only an entry with SKLADKA sets isContirbuteOrCorrection. A failed save
                        // clears documentSave; a successful one adds the employee total to the
                        // file sum. Example: totals 120.5 and 79.5 give contributionSum 200.
                        if (ucz.SKLADKA != null) //- składki
                        {
                            isContirbuteOrCorrection = true;
                            var totalEmployee = 0D;
                            if (!calculationOfContributions.SaveContribution(ucz.SKLADKA, onMonth, ppkFileId,
                                out totalEmployee))
                            {
                                documentSave = false;
                            }
                            else
                                contributionSum += totalEmployee;

                        }

                        if (ucz.DANE_KOREKT != null) //- korekty
                        {
                            if (!calculationOfContributions.SaveCorrections(ucz.DANE_KOREKT))
                                documentSave = false;
                        }

                        // The transfer save returns nothing, so it has no effect on the result.
                        if (ucz.LISTA_TRANSFEROW != null)
                        {
                            transferPaymentSaveService.SaveTransferPayments(employeId, ucz.LISTA_TRANSFEROW);
                        }

                        if (!ppkParticipantRepository.SavePpkParticipant(participant, employeId))
                            documentSave = false;

                        if (!ppkParticipantDateRepository.SavePpkParticipantDateStatus(participantDate))
                            documentSave = false;
                    }
                }
            }
            
            // Contribution documents are recorded as a transfer for the month. With transfer id 0
            // a new record is added with the summed amount. Otherwise the existing transfer is
            // linked to this file.
            if (isContirbuteOrCorrection)
            {
                if (contributionsTransferId == 0)
                    ppkContributionTransferRepository.AddContributionTransfer(onMonth.Month, onMonth.Year,
                        string.Empty, contributionSum, ppkFile.Id);
                else
                    ppkContributionTransferRepository.UpdateDocumentId(contributionsTransferId, ppkFile.Id);
            }

            return documentSave;
        }

        private List<ZWOLNIENIE> GetFiredPerson(DateTime onMonth)
        {
            return actualDataFromSQL.GetEmployeesFired(onMonth);
        }

        /// <summary>
        /// Creates one UCZESTNIK per stored participant from its ParticipantXml, with ID_KIP set to
        /// EmployeeId. A participant without XML becomes a stub holding only ID_KADRY equal to
        /// EmployeeId. A participant whose XML fails to parse is traced and omitted, but its id is
        /// still sent to the ID PPK query. ID_PPK and PZIF_RACH_PPK are then overwritten with
        /// current values where found.
        /// </summary>
        public List<UCZESTNIK> GetParticipantsCurrentData(List<IPpkParticipant> list)
        {
            List<UCZESTNIK> pUcz = new List<UCZESTNIK>();
            var ids = new List<int>();
            var serializer = new XmlSerializer(typeof(UCZESTNIK));

            if (list?.Count > 0)
            {
                foreach (var item in list)
                {
                    if (!string.IsNullOrEmpty(item.ParticipantXml))
                    {
                        try
                        {
                            using (var stringReader = new StringReader(item.ParticipantXml))
                            {
                                UCZESTNIK ucz = (UCZESTNIK)serializer.Deserialize(stringReader);
                                pUcz.Add(new UCZESTNIK()
                                {
                                    ID_KIP = item.EmployeeId,
                                    ID_KADRY = ucz.ID_KADRY,
                                    IMIE = ucz.IMIE,
                                    IMIE_2 = ucz.IMIE_2,
                                    NAZWISKO = ucz.NAZWISKO,
                                    PLEC = ucz.PLEC,
                                    OBYW = ucz.OBYW,
                                    NR_PESEL = ucz.NR_PESEL,
                                    DATA_UR = ucz.DATA_UR,
                                    DOK_TOZ_SYM = ucz.DOK_TOZ_SYM,
                                    DOK_TOZ_TYP = ucz.DOK_TOZ_TYP,
                                    ID_PPK = ucz.ID_PPK,
                                    PZIF_RACH_PPK = ucz.PZIF_RACH_PPK

                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetParticipantsCurrentData), ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetParticipantsCurrentData), ex.Message);
                        }
                    }
                    else
                        pUcz.Add(new UCZESTNIK() { ID_KADRY = item.EmployeeId.ToString() });

                    ids.Add(item.EmployeeId);
                }

                if (pUcz?.Count > 0)
                {
                    // Current ID PPK data is looked up once for all ids, as of now. Entries
                    // without a match keep the values from their stored XML.
                    var listIDPPK = actualDataFromSQL.GetIDPPKs(ids, DateTime.Now);
                    if (listIDPPK?.Count > 0)
                    {
                        foreach (var item in pUcz)
                        {
                            // The id used for matching is ID_KIP if positive, which covers parsed
                            // entries. Otherwise it is the parsed ID_KADRY, which covers the
                            // stubs.
                            int idKIP = item.ID_KIP;
                            if (idKIP > 0 || int.TryParse(item.ID_KADRY, out idKIP))
                            {
                                var idPPK = listIDPPK.FirstOrDefault(x => x.ID_KADRY == idKIP);
                                if (idPPK != null)
                                {
                                    item.ID_PPK = idPPK.IDPPK;
                                    item.PZIF_RACH_PPK = idPPK.PZIF_RACH_PPK;
                                }
                            }
                        }
                    }
                }
            }

            return pUcz;
        }

        /// <summary>
        /// Returns every live main-data record that has no identical stored entry. Fields match
        /// when they are equal, case-sensitive, or when both are null or empty. Birth dates are
        /// compared by date only. For example, stored null and live "" for IMIE_2 match, but "abc"
        /// and "ABC" do not. An employee with no stored entry always counts as changed.
        /// </summary>
        private List<UCZESTNIK_ZMIANA> GetParticipantChanged(List<UCZESTNIK> participantsFromDatabase, List<int> list)
        {
            List<UCZESTNIK_ZMIANA> pUcz = new List<UCZESTNIK_ZMIANA>();

            if (list?.Count > 0)
            {
                // Live data is requested only for the given ids. The stored entries are matched to
                // it by their parsed, positive ID_KADRY.
                var participantsFromPPK = actualDataFromSQL.GetMainDataWithChangeDateForEmployees(list);

                if (participantsFromPPK?.Count > 0)
                {
                    foreach (var participant in participantsFromPPK)
                    {
                        int idKIP = 0;
                        if (!participantsFromDatabase.Exists(x =>
                               int.TryParse(x.ID_KADRY, out idKIP) && idKIP > 0 && idKIP == participant.ID_KIP &&
                               (string.Equals(x.IMIE, participant.IMIE) ||
                                 (string.IsNullOrEmpty(x.IMIE) && string.IsNullOrEmpty(participant.IMIE))) &&
                               (string.Equals(x.IMIE_2, participant.IMIE_2) ||
                                 (string.IsNullOrEmpty(x.IMIE_2) && string.IsNullOrEmpty(participant.IMIE_2))) &&
                               (string.Equals(x.NAZWISKO, participant.NAZWISKO) ||
                                 (string.IsNullOrEmpty(x.NAZWISKO) && string.IsNullOrEmpty(participant.NAZWISKO))) &&
                               (string.Equals(x.PLEC, participant.PLEC) ||
                                 (string.IsNullOrEmpty(x.PLEC) && string.IsNullOrEmpty(participant.PLEC))) &&
                               (string.Equals(x.OBYW, participant.OBYW) ||
                                 (string.IsNullOrEmpty(x.OBYW) && string.IsNullOrEmpty(participant.OBYW))) &&
                               (string.Equals(x.NR_PESEL, participant.NR_PESEL) ||
                                 (string.IsNullOrEmpty(x.NR_PESEL) && string.IsNullOrEmpty(participant.NR_PESEL))) &&
                               DateTime.Compare(x.DATA_UR2.Date, participant.DATA_UR.Date) == 0 &&
                               (string.Equals(x.DOK_TOZ_TYP, participant.DOK_TOZ_TYP) ||
                                 (string.IsNullOrEmpty(x.DOK_TOZ_TYP) && string.IsNullOrEmpty(participant.DOK_TOZ_TYP))) &&
                               (string.Equals(x.DOK_TOZ_SYM, participant.DOK_TOZ_SYM) ||
                                 (string.IsNullOrEmpty(x.DOK_TOZ_SYM) && string.IsNullOrEmpty(participant.DOK_TOZ_SYM)))
                           ))
                        {
                            pUcz.Add(participant);
                        }
                    }
                }
            }

            return pUcz;
        }

        /// <summary>
        /// Returns the live registration records whose twelve address fields differ from the stored
        /// registration XML, using the same equal-or-both-empty rule as GetParticipantChanged.
        /// Participants without stored registration XML always count as changed. Registration XML
        /// that fails to parse is traced, and that participant is then also reported as changed.
        /// </summary>
        private List<REJESTRACJA> GetParticipantChangedForAPI(List<IPpkParticipant> participantsFromDatabase)
        {
            List<REJESTRACJA> pUcz = new List<REJESTRACJA>();
            List<REJESTRACJA> regFromBase = new List<REJESTRACJA>();

            var serializer = new XmlSerializer(typeof(REJESTRACJA));
            foreach (var item in participantsFromDatabase)
            {
                if (!string.IsNullOrEmpty(item.RegistrationXml))
                {
                    try
                    {
                        using (var stringReader = new StringReader(item.RegistrationXml))
                        {
                            REJESTRACJA reg = (REJESTRACJA)serializer.Deserialize(stringReader);
                            reg.ID_KIP = item.EmployeeId;
                            regFromBase.Add(reg);
                        }
                    }
                    catch (Exception ex)
                    {
                        FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetParticipantChangedForAPI), ex.StackTrace);
                        FTrace.TraceEvent(SCTTraceEventType.Error, nameof(GetParticipantChangedForAPI), ex.Message);
                    }
                }
            }

            var participantsFromPPK = actualDataFromSQL.GetRegistrationData(participantsFromDatabase.Select(x => x.EmployeeId).ToList());
            if (participantsFromPPK?.Count > 0)
            {
                foreach (var participant in participantsFromPPK)
                {
                    if (!regFromBase.Exists(x => x.ID_KIP == participant.ID_KIP &&
                        (string.Equals(x.ADR_ZAM_MSC, participant.ADR_ZAM_MSC) ||
                        (string.IsNullOrEmpty(x.ADR_ZAM_MSC) && string.IsNullOrEmpty(participant.ADR_ZAM_MSC))) &&
                        (string.Equals(x.ADR_ZAM_KRAJ, participant.ADR_ZAM_KRAJ) ||
                        (string.IsNullOrEmpty(x.ADR_ZAM_KRAJ) && string.IsNullOrEmpty(participant.ADR_ZAM_KRAJ))) &&
                        (string.Equals(x.ADR_ZAM_NR_MIESZ, participant.ADR_ZAM_NR_MIESZ) ||
                        (string.IsNullOrEmpty(x.ADR_ZAM_NR_MIESZ) && string.IsNullOrEmpty(participant.ADR_ZAM_NR_MIESZ))) &&
                        (string.Equals(x.ADR_ZAM_KOD_POCZ, participant.ADR_ZAM_KOD_POCZ) ||
                         (string.IsNullOrEmpty(x.ADR_ZAM_KOD_POCZ) && string.IsNullOrEmpty(participant.ADR_ZAM_KOD_POCZ))) &&
                        (string.Equals(x.ADR_ZAM_ULICA, participant.ADR_ZAM_ULICA) ||
                         (string.IsNullOrEmpty(x.ADR_ZAM_ULICA) && string.IsNullOrEmpty(participant.ADR_ZAM_ULICA))) &&
                        (string.Equals(x.ADR_ZAM_NR_DOMU, participant.ADR_ZAM_NR_DOMU) ||
                         (string.IsNullOrEmpty(x.ADR_ZAM_NR_DOMU) && string.IsNullOrEmpty(participant.ADR_ZAM_NR_DOMU))) &&
                        (string.Equals(x.ADR_KOR_MSC, participant.ADR_KOR_MSC) ||
                         (string.IsNullOrEmpty(x.ADR_KOR_MSC) && string.IsNullOrEmpty(participant.ADR_KOR_MSC))) &&
                        (string.Equals(x.ADR_KOR_KRAJ, participant.ADR_KOR_KRAJ) ||
                         (string.IsNullOrEmpty(x.ADR_KOR_KRAJ) && string.IsNullOrEmpty(participant.ADR_KOR_KRAJ))) &&
                        (string.Equals(x.ADR_KOR_NR_MIESZ, participant.ADR_KOR_NR_MIESZ) ||
                        (string.IsNullOrEmpty(x.ADR_KOR_NR_MIESZ) && string.IsNullOrEmpty(participant.ADR_KOR_NR_MIESZ))) &&
                        (string.Equals(x.ADR_KOR_KOD_POCZ, participant.ADR_KOR_KOD_POCZ) ||
                        (string.IsNullOrEmpty(x.ADR_KOR_KOD_POCZ) && string.IsNullOrEmpty(participant.ADR_KOR_KOD_POCZ))) &&
                        (string.Equals(x.ADR_KOR_ULICA, participant.ADR_KOR_ULICA) ||
                        (string.IsNullOrEmpty(x.ADR_KOR_ULICA) && string.IsNullOrEmpty(participant.ADR_KOR_ULICA))) &&
                        (string.Equals(x.ADR_KOR_NR_DOMU, participant.ADR_KOR_NR_DOMU) ||
                        (string.IsNullOrEmpty(x.ADR_KOR_NR_DOMU) && string.IsNullOrEmpty(participant.ADR_KOR_NR_DOMU)))
                        ))
                    {
                        pUcz.Add(participant);
                    }
                }
            }

            return pUcz;
        }

        /// <summary>
        /// Returns every live contact record whose email or phone differs from the stored
        /// participant, where null and empty count as equal. The live data is fetched once for all
        /// participant ids.
        /// </summary>
        private List<DANE_ZMIANA> GetChangedOfContact(List<IPpkParticipant> participants)
        {
            List<DANE_ZMIANA> pUcz = new List<DANE_ZMIANA>();

            List<DANE_ZMIANA> tmp = actualDataFromSQL.GetContactData(participants.Select(x => x.EmployeeId).ToList());
            foreach (var participant in tmp)
            {
                if (!participants.Exists(x => x.EmployeeId == participant.ID_KIP &&
                  (string.Equals(x.Email, participant.KONTAKT_EMAIL) || (string.IsNullOrEmpty(x.Email) && string.IsNullOrEmpty(participant.KONTAKT_EMAIL))) &&
                  (string.Equals(x.Phone, participant.KONTAKT_TEL) || (string.IsNullOrEmpty(x.Phone) && string.IsNullOrEmpty(participant.KONTAKT_TEL)))
              ))
                {
                    pUcz.Add(participant);
                }
            }

            return pUcz;
        }

        /// <summary>
        /// Decides which declarations to send for each employee in the month. It keeps the latest
        /// resignation, return and suspension declarations and the last percentage-bearing one,
        /// then filters them against the participant's stored status, date status and stored
        /// percentages. A resignation followed later by a return, for a participant marked both
        /// denied and active, is dropped together with that return. Per-employee state is reset at
        /// the end of each outer loop iteration.
        /// </summary>
        private List<DEKLARACJA> GetDeclarationForIds(List<int> listIds, DateTime date, List<IPpkParticipant> ppkParticipantsAll)
        {
            List<DEKLARACJA> listDeklaracji = new List<DEKLARACJA>();

            var listDeclarayions = actualDataFromSQL.GetDecalarationPPK(listIds, date);
            // Date-status records for this date. They tell whether the participant is currently
            // active or denied, which decides which resignations and returns are still worth
            // reporting.
            var listDates = ppkParticipantDateRepository.GetAllParticipiantOnDate(date);

            DateTime dataMax = DateTime.MinValue;
            ParticipantDeclarationPPK declarationUCZ_REZYGNACJA = null;
            ParticipantDeclarationPPK uczAccess = null;
            ParticipantDeclarationPPK uczDenided = null;
            ParticipantDeclarationPPK lastDeclaration = null;

            foreach (var idKip in listIds)
            {
                // Declarations are visited in the order returned. One dated earlier than the
                // latest accepted so far is skipped. Example: UCZ_ZLE on day 5, SRP_Rezygnacja on
                // day 3 and Uczestnik1A on day 9 give uczAccess = day 5, no resignation, and
                // lastDeclaration = day 9.
                foreach (var item in listDeclarayions?.Where(x => x.ID_KADRY == idKip))
                {
                    DateTime dtParse;
                    if (string.IsNullOrEmpty(item.DataZmiany))
                        continue;

                    if (!DateTime.TryParseExact(item.DataZmiany,
                            "yyyyMMdd",
                            System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.None,
                            out dtParse))
                        continue;

                    if (dtParse < dataMax)
                        continue;

                    dataMax = dtParse;

                    // lastDeclaration takes every accepted type except resignation, so its
                    // percentages come from the latest joining, return or suspension declaration.
                    switch (item.StatusPPK)
                    {
                        case DeclarationType.SRP_Rezygnacja:
                            declarationUCZ_REZYGNACJA = item;
                            break;
                        case DeclarationType.UCZ_ZLE:
                            uczAccess = item;
                            lastDeclaration = item;
                            break;
                        case DeclarationType.UCZAWIESZENIE:
                            uczDenided = item;
                            lastDeclaration = item;
                            break;
                        case DeclarationType.SRP_UczestnikA:
                            lastDeclaration = item;
                            break;
                        case DeclarationType.Uczestnik1A:
                            lastDeclaration = item;
                            break;
                    }
                }

                // The fired record is looked for in ppkParticipantsAll, the combined list built by
                // GetDokumentPPK.
                var ppkParticipantFired = ppkParticipantsAll?.FirstOrDefault(x => x.EmployeeId == idKip && x.Status == ParticipantStatusType.Fired);

                var firedPersonDateStatus = listDates?.FirstOrDefault(x => x.EmployeeId == idKip);
                // Compares EmployeeId with a nullable id. With no resignation the comparison is
                // false and ppkParticipant stays null, so the resignation block is skipped.
                var ppkParticipant = ppkParticipantsAll?.FirstOrDefault(x => x.EmployeeId == declarationUCZ_REZYGNACJA?.ID_KADRY);
                bool firedDate = false;
                DEKLARACJA declarationRezygnacja = null;

                // A resignation is reported when the participant's status value is above zero and
                // the date status is missing, not denied, or active. firedDate records that it was
                // reported, which the two blocks below check.
                if (declarationUCZ_REZYGNACJA != null && ppkParticipant != null)
                {
                    if (ppkParticipant.Status > 0)
                    {
                        if (firedPersonDateStatus == null
                                    || (firedPersonDateStatus != null && !firedPersonDateStatus.Denided)
                                    || (firedPersonDateStatus != null && firedPersonDateStatus.Active)
                                )
                        {
                            declarationRezygnacja = new DEKLARACJA();
                            declarationRezygnacja.ID_KIP = declarationUCZ_REZYGNACJA.ID_KADRY;
                            declarationRezygnacja.TYP_DEKLARACJI = DeclarationType.SRP_Rezygnacja;
                            declarationRezygnacja.DATA_DEKLARACJI = DateTime.ParseExact(declarationUCZ_REZYGNACJA.DataZmiany,
                                   "yyyyMMdd",
                                   System.Globalization.CultureInfo.InvariantCulture);
                            listDeklaracji.Add(declarationRezygnacja);
                            firedDate = true;
                        }
                    }
                }

                if (uczAccess != null)
                {
                    // A return is reported when there is no date status, when the participant is
                    // inactive, when the participant is stored as Fired, or when a reported
                    // resignation is earlier than the return.
                    if (firedPersonDateStatus == null
                            || (firedPersonDateStatus != null && !firedPersonDateStatus.Active)
                            || ((ppkParticipantFired != null
                                    || (declarationUCZ_REZYGNACJA != null && firedDate &&
                                        DateTime.ParseExact(declarationUCZ_REZYGNACJA.DataZmiany,
                                            "yyyyMMdd",
                                            System.Globalization.CultureInfo.InvariantCulture) <
                                        DateTime.ParseExact(uczAccess.DataZmiany,
                                            "yyyyMMdd",
                                            System.Globalization.CultureInfo.InvariantCulture))))
                            )
                    {
                        DEKLARACJA declaration = new DEKLARACJA();
                        declaration.ID_KIP = uczAccess.ID_KADRY;
                        declaration.TYP_DEKLARACJI = DeclarationType.UCZ_ZLE;
                        declaration.DATA_DEKLARACJI = DateTime.ParseExact(uczAccess.DataZmiany,
                                    "yyyyMMdd",
                                    System.Globalization.CultureInfo.InvariantCulture);
                        listDeklaracji.Add(declaration);

                        // A reported resignation earlier than this return, for a participant
                        // marked both denied and active, cancels out. Both declarations are
                        // removed, so neither is sent.
                        if (declarationUCZ_REZYGNACJA != null && firedDate && firedPersonDateStatus != null 
                                && firedPersonDateStatus.Denided 
                                && firedPersonDateStatus.Active
                                && DateTime.ParseExact(declarationUCZ_REZYGNACJA.DataZmiany,
                                                    "yyyyMMdd",
                                                    System.Globalization.CultureInfo.InvariantCulture) <
                                DateTime.ParseExact(uczAccess.DataZmiany,
                                    "yyyyMMdd",
                                    System.Globalization.CultureInfo.InvariantCulture))
                        {
                            listDeklaracji.Remove(declarationRezygnacja);
                            listDeklaracji.Remove(declaration);
                        }
                    }
                }

                // Same rule as the return block above, applied to the suspension declaration.
                if (uczDenided != null)
                {
                    if (firedPersonDateStatus == null
                            || (firedPersonDateStatus != null && !firedPersonDateStatus.Active)
                            || ((ppkParticipantFired != null 
                                || (declarationUCZ_REZYGNACJA != null && firedDate && DateTime.ParseExact(declarationUCZ_REZYGNACJA.DataZmiany,
                                                                                        "yyyyMMdd",
                                                                                        System.Globalization.CultureInfo.InvariantCulture) <
                                                                                    DateTime.ParseExact(uczDenided.DataZmiany,
                                                                                        "yyyyMMdd",
                                                                                        System.Globalization.CultureInfo.InvariantCulture)))
                            ))
                    {
                        DEKLARACJA declaration = new DEKLARACJA();
                        declaration.ID_KIP = uczDenided.ID_KADRY;
                        declaration.TYP_DEKLARACJI = DeclarationType.UCZAWIESZENIE;
                        declaration.DATA_DEKLARACJI = DateTime.ParseExact(uczDenided.DataZmiany,
                                        "yyyyMMdd",
                                        System.Globalization.CultureInfo.InvariantCulture);
                        listDeklaracji.Add(declaration);

                        if (declarationUCZ_REZYGNACJA != null && firedDate && firedPersonDateStatus != null
                                && firedPersonDateStatus.Denided
                                && firedPersonDateStatus.Active
                                && DateTime.ParseExact(declarationUCZ_REZYGNACJA.DataZmiany,
                                                    "yyyyMMdd",
                                                    System.Globalization.CultureInfo.InvariantCulture) <
                                DateTime.ParseExact(uczDenided.DataZmiany,
                                    "yyyyMMdd",
                                    System.Globalization.CultureInfo.InvariantCulture))
                        {
                            listDeklaracji.Remove(declarationRezygnacja);
                            listDeklaracji.Remove(declaration);
                        }
                    }
                }

                // Percentages are parsed with invariant culture and only a decimal point allowed.
                // So "2.5" parses, while "2,5" fails and produces no declaration. A value that
                // does not parse stays 0.
                if (lastDeclaration != null)
                {
                    float valueParse = 0f;
                    float valueParse2 = 0f;
                    float valueDataBase = 0f;

                    bool declarationWorkEmployee = false;
                    bool declarationAdditioanlEmployee = false;

                    var ppkParticipantFromDB = ppkParticipantsAll?.FirstOrDefault(x =>
                        x.EmployeeId == lastDeclaration?.ID_KADRY);

                    if (!string.IsNullOrEmpty(lastDeclaration.Proc_WPL_Podst_Prac) &&
                        float.TryParse(lastDeclaration.Proc_WPL_Podst_Prac,
                            System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture,
                            out valueParse))
                        declarationWorkEmployee = true;

                    if (!string.IsNullOrEmpty(lastDeclaration.Proc_WPL_Dod_Prac) &&
                        float.TryParse(lastDeclaration.Proc_WPL_Dod_Prac,
                            System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture,
                            out valueParse2))
                        declarationAdditioanlEmployee = true;

                    //Jeżeli np. 25 stycznia pracodawca dostarczył dane o pracowniku i złożył deklarację UCZESTNIK, drugą za luty tego samego roku, a następnie 25 marca złożył deklarację trzecią o ponownym skierowaniu do wpłat – w marcowej deklaracji powinien wskazać m.in. wysokość opłacanych wpłat. Jeżeli jest identyczna jak w deklarowanej w lutym, ale płatność do ZRZ wykona dopiero na początku maja to nie powinien powielać deklaracji dla maja.
                    if (ppkParticipantFromDB != null)
                    {
                        //podstawowe
                        if (!string.IsNullOrEmpty(ppkParticipantFromDB.Proc_WPL_Podst_Prac))
                        {
                            if (float.TryParse(ppkParticipantFromDB.Proc_WPL_Podst_Prac,
                                    System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture,
                                    out valueDataBase)
                                && valueDataBase == valueParse)
                            {
                                declarationWorkEmployee = false;
                            }
                        }
                        else
                        {
                            valueDataBase = 0;
                            if (valueDataBase == valueParse)
                            {
                                declarationWorkEmployee = false;
                            }
                        }

                        //dodatkowe
                        if (!string.IsNullOrEmpty(ppkParticipantFromDB.Proc_WPL_Dod_Prac))
                        {
                            if (float.TryParse(ppkParticipantFromDB.Proc_WPL_Dod_Prac,
                                    System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture,
                                    out valueDataBase)
                                && valueDataBase == valueParse2)
                            {
                                declarationAdditioanlEmployee = false;
                            }
                        }
                        else
                        {
                            valueDataBase = 0;
                            if (valueDataBase == valueParse2)
                            {
                                declarationAdditioanlEmployee = false;
                            }
                        }
                    }

                    // SRP_UczestnikA carries the basic employee percentage and SRP the additional
                    // one. SaveAllDataToDatabase reads them back into the same participant fields.
                    if (declarationWorkEmployee)
                    {
                        DEKLARACJA declaration = new DEKLARACJA();
                        declaration.ID_KIP = lastDeclaration.ID_KADRY;
                        declaration.TYP_DEKLARACJI = DeclarationType.SRP_UczestnikA;
                        declaration.DATA_DEKLARACJI = DateTime.ParseExact(lastDeclaration.DataZmiany,
                                "yyyyMMdd",
                                System.Globalization.CultureInfo.InvariantCulture);
                        declaration.PROCENT_SKLADKI = valueParse;
                        listDeklaracji.Add(declaration);
                    }

                    if (declarationAdditioanlEmployee)
                    {
                        DEKLARACJA declaration = new DEKLARACJA();
                        declaration.ID_KIP = lastDeclaration.ID_KADRY;
                        declaration.TYP_DEKLARACJI = DeclarationType.SRP;
                        declaration.DATA_DEKLARACJI = DateTime.ParseExact(lastDeclaration.DataZmiany,
                                "yyyyMMdd",
                                System.Globalization.CultureInfo.InvariantCulture);
                        declaration.PROCENT_SKLADKI = valueParse2;
                        listDeklaracji.Add(declaration);
                    }  
                }

                // Reset so that no declaration or date carries over to the next employee.
                declarationUCZ_REZYGNACJA = null;
                uczAccess = null;
                uczDenided = null;
                lastDeclaration = null;
                dataMax = DateTime.MinValue;
            }

            return listDeklaracji;
        }

        /// <summary>
        /// Returns the employees that the classification below counts as registered, using the
        /// declarations of fired participants for the month. If there are no declarations, an empty
        /// list is returned.
        /// </summary>
        public List<int> GetEmployeesHiredOneMoreTime(DateTime selectedMonth)
        {
            var listDates = actualDataFromSQL.GetAccessOrDeniedDecalarationForFiredPPK(selectedMonth);
            if (listDates?.Count > 0)
            {
                List<int> Denided, Registered;
                GetDenidedEmployeeInMonth(selectedMonth, out Denided, out Registered, listDates.Cast<IParticipantDeclarationPPK>().ToList());
                return Registered;
            }
            else
                return new List<int>();
        }

        /// <summary>
        /// Sorts declarations by employee, then by date, and sorts each employee into Denided or
        /// Registered. The sets prevent repeats. An employee is registered if their latest accepted
        /// declaration is a joining, return or suspension declaration that no resignation in the
        /// same month follows. A resignation with no earlier declaration leaves the employee
        /// denied.
        /// </summary>
        public void GetDenidedEmployeeInMonth(DateTime selectedMonth, out List<int> Denided,
            out List<int> Registered, List<IParticipantDeclarationPPK> participantDeclarationPPKs = null)
        {
            Denided = new List<int>();
            Registered = new List<int>();

            var listDates = new List<ParticipantDeclarationPPK>();
            // With no list passed in, the method loads the month's declarations itself. A passed
            // list must hold ParticipantDeclarationPPK objects, because it is cast back to that
            // type.
            if (participantDeclarationPPKs == null)
                listDates = actualDataFromSQL.GetAccessOrDeniedDecalarationPPK(selectedMonth);
            else
                listDates = participantDeclarationPPKs.Cast<ParticipantDeclarationPPK>().ToList();

            DateTime maxValue = DateTime.MinValue;
            bool registered = false;
            int employeId = 0;
            HashSet<int> setDenided = new HashSet<int>();
            HashSet<int> setRegistered = new HashSet<int>();

            // Dates that do not parse sort as DateTime.MinValue, so such records come first within
            // an employee. They are then ignored by the date check below.
            foreach (var item in listDates.OrderBy(x => x.ID_KADRY).ThenBy(x =>
            {
                DateTime dtParse;
                return DateTime.TryParseExact(x.DataZmiany,
                   "yyyyMMdd",
                   System.Globalization.CultureInfo.InvariantCulture,
                   System.Globalization.DateTimeStyles.None,
                   out dtParse) ? dtParse : DateTime.MinValue;
            }))
            {
                // When the employee id changes, the previous employee is flushed. Registered
                // employees go into the registered set. Others go into the denied set and are
                // taken out of the registered set. The scan state is then reset for the new
                // employee.
                if (employeId != item.ID_KADRY)
                {
                    //jesli opcia + - pracownik nie jest ujmowany
                    if (registered && employeId > 0)
                    {
                        setRegistered.Add(employeId);
                    }
                    else if (!registered && employeId > 0)//jesli opcja - to uwzgledniany jest
                    {
                        setDenided.Add(employeId);
                        if (setRegistered.Contains(employeId))
                            setRegistered.Remove(employeId);
                    }

                    employeId = item.ID_KADRY;
                    maxValue = DateTime.MinValue;
                    registered = false;
                }

                DateTime dtParse;
                if (!string.IsNullOrEmpty(item.DataZmiany)
                    && DateTime.TryParseExact(item.DataZmiany,
                        "yyyyMMdd",
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None,
                        out dtParse)
                    && dtParse >= maxValue)
                {
                    if (item.StatusPPK == DeclarationType.Uczestnik1A
                        || item.StatusPPK == DeclarationType.UCZ_ZLE
                        || item.StatusPPK == DeclarationType.UCZAWIESZENIE)
                    {
                        registered = true; //opcja +
                    }
                    else if (item.StatusPPK == DeclarationType.SRP_Rezygnacja)
                    {
                        // A resignation changes the outcome only when it falls in the same month
                        // and year as the previous accepted declaration. Example: a return on day
                        // 2 and a resignation on day 20 of the same month make the employee
                        // denied. A resignation in the next month leaves the employee registered.
                        if (maxValue != DateTime.MinValue && maxValue.Month == dtParse.Month && maxValue.Year == dtParse.Year)
                        {
                            registered = false;
                            setDenided.Add(item.ID_KADRY);
                        }
                    }

                    maxValue = dtParse;
                }
            }

            //weryfikacja ostatniego pracownika
            if (employeId > 0)
            {
                // The loop flushes only on an id change, so the last employee is classified here.
                if (registered)
                {
                    setRegistered.Add(employeId);
                }
                else
                {
                    setDenided.Add(employeId);
                }
            }

            Denided = setDenided.ToList();
            Registered = setRegistered.ToList();
        }

        /// <summary>
        /// Finds employees who should be registered in this document, using the same scan as
        /// GetDenidedEmployeeInMonth. As a side effect, it creates an Inactive participant and a
        /// denied date status for each unregistered employee that has no participant record. It
        /// returns live registration data only for registered employees that are not yet
        /// registered. The last accepted declaration date becomes DATA_REJESTRACJI.
        /// </summary>
        private List<REJESTRACJA> GetParticipantToRegistration(DateTime dateTime,
            List<IPpkParticipant> ppkParticipants,
            List<int> selectedEmployees = null)
        {
            List<Tuple<DateTime, int>> employeesHaveRegistrationIdKipAndDate = new List<Tuple<DateTime, int>>();
            List<Tuple<DateTime, int>> noChoosedEmployee = new List<Tuple<DateTime, int>>();

            var employeeJoinedNotRegistered = actualDataFromSQL.GetEmployessJoinedNotRegistered();
            // Inactive participants are checked again, because a newer joining declaration can
            // move them into registration.
            var reggstered = ppkParticipantRepository.GetAllPpkParticipant(ParticipantStatusType.Inactive);
            if (reggstered?.Count > 0)
            {
                var list = actualDataFromSQL.GetDecalarationPPK(reggstered.Select(x => x.EmployeeId).ToList(),
                    dateTime);
                if (list?.Count > 0)
                {
                    employeeJoinedNotRegistered.AddRange(list);
                }
            }

            if (selectedEmployees != null)
            {
                var joinedEmployees = employeeJoinedNotRegistered
                    .Where(x => selectedEmployees.Contains(x.ID_KADRY)).ToList();
                employeeJoinedNotRegistered.Clear();
                if (joinedEmployees != null)
                    employeeJoinedNotRegistered.AddRange(joinedEmployees);
            }

            int oldIdEmployee = 0;
            bool registered = false;
            DateTime registrarted_date = DateTime.MinValue;
            foreach (var item in employeeJoinedNotRegistered.OrderBy(x => x.ID_KADRY).ThenBy(x =>
            {
                DateTime dtParse;
                return DateTime.TryParseExact(x.DataZmiany,
                   "yyyyMMdd",
                   System.Globalization.CultureInfo.InvariantCulture,
                   System.Globalization.DateTimeStyles.None,
                   out dtParse) ? dtParse : DateTime.MinValue;
            }))
            {
                if (oldIdEmployee != item.ID_KADRY)
                {
                    //  pracownicy posiadające dane i nie biorący udziału w PPK
                    if (registered && oldIdEmployee > 0)
                    {
                        // Each employee is stored once, with the date of their last accepted
                        // declaration. Tuples compare by value, so the Contains and Remove calls
                        // below match on both date and id.
                        if (!employeesHaveRegistrationIdKipAndDate.Exists(a => a.Item2 == oldIdEmployee))
                            employeesHaveRegistrationIdKipAndDate.Add(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                    }
                    else if (!registered && oldIdEmployee > 0)//ewidencja
                    {
                        if (!noChoosedEmployee.Exists(a => a.Item2 == oldIdEmployee))
                        {
                            noChoosedEmployee.Add(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                            if (employeesHaveRegistrationIdKipAndDate.Contains(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee)))
                                employeesHaveRegistrationIdKipAndDate.Remove(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                        }
                    }

                    oldIdEmployee = item.ID_KADRY;
                    registrarted_date = DateTime.MinValue;
                    registered = false;
                }
                DateTime dtParse;
                if (!string.IsNullOrEmpty(item.DataZmiany)
                    && DateTime.TryParseExact(item.DataZmiany,
                        "yyyyMMdd",
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None,
                        out dtParse)
                      && dtParse >= registrarted_date)
                {
                    if (item.StatusPPK == DeclarationType.Uczestnik1A
                        || item.StatusPPK == DeclarationType.UCZ_ZLE
                        || item.StatusPPK == DeclarationType.UCZAWIESZENIE)
                    {
                        registered = true;
                    }
                    else if (item.StatusPPK == DeclarationType.SRP_Rezygnacja)
                    {
                        // A resignation clears the registered state only when it falls in the same
                        // month as the previous accepted declaration, as in
                        // GetDenidedEmployeeInMonth.
                        if (registrarted_date != DateTime.MinValue && registrarted_date.Month == dtParse.Month && registrarted_date.Year == dtParse.Year)
                        {
                            registered = false;
                        }
                    }
                    registrarted_date = dtParse;
                }
            }

            if (oldIdEmployee > 0)
            {
                if (registered)
                {
                    if (!employeesHaveRegistrationIdKipAndDate.Exists(a => a.Item2 == oldIdEmployee))
                        employeesHaveRegistrationIdKipAndDate.Add(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                }
                else
                {
                    if (!noChoosedEmployee.Exists(a => a.Item2 == oldIdEmployee))
                    {
                        noChoosedEmployee.Add(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                        if (employeesHaveRegistrationIdKipAndDate.Contains(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee)))
                            employeesHaveRegistrationIdKipAndDate.Remove(new Tuple<DateTime, int>(registrarted_date, oldIdEmployee));
                    }
                }
            }

            //Gdy pracownik dotychczas nie był pozycją wykazu uczestników,
            //to wystąpienie w poleceniu zmiany Uczestnik1A będzie powodować utworzenie nowej pozycji wykazu.
            //Nowa pozycja wykazu będzie też tworzona w przypadku, gdy polecenie zmiany Uczestnik1A odnosić będzie się do pracownika ,
            //który wyłącznie biorąc udział w PPK zresygnował z niego (pozycję wykazu posiada).
            if (noChoosedEmployee.Count > 0)
            {
                // Writes to the repositories while the document is being built. Unregistered
                // employees without a record get an Inactive participant and a denied, inactive
                // date status dated to the first day of their last declaration's month. Existing
                // records are left unchanged.
                foreach (var item in noChoosedEmployee)
                {
                    var participant = ppkParticipantRepository.GetPpkParticipantByEmployeeId(item.Item2);
                    if (participant == null)
                    {
                        PpkParticipant participantTmp = new PpkParticipant();
                        participantTmp.EmployeeId = item.Item2;
                        participantTmp.Status = ParticipantStatusType.Inactive;
                        ppkParticipantRepository.SavePpkParticipant(participantTmp, participantTmp.EmployeeId);

                        IPPKParticipantDateStatus participantDate = new PPKParticipantDateStatus();
                        participantDate.ActiveDate = new DateTime(item.Item1.Year, item.Item1.Month, 1);
                        participantDate.EmployeeId = participantTmp.EmployeeId;
                        participantDate.Denided = true;
                        participantDate.Active = false;
                        ppkParticipantDateRepository.SavePpkParticipantDateStatus(participantDate);
                    }
                }
                 
            }

            if (employeesHaveRegistrationIdKipAndDate?.Count > 0)
            {
                List<int> listIds = new List<int>();
                foreach (var item in employeesHaveRegistrationIdKipAndDate)
                {
                    // Only employees without a record in ppkParticipants, or with status New or
                    // Inactive, are sent for registration. Already registered participants are not
                    // registered again.
                    var participant = ppkParticipants?.FirstOrDefault(x => x.EmployeeId == item.Item2);

                    //tymczasowe wyjątkowo - program zapisuje osobę ewidencjonowaną, a kontynuuje na etapie rejestracji, przez co program umieszcza taką osobę na wykazie rejestracji
                    if (participant == null || (participant != null && (participant.Status == ParticipantStatusType.New || participant.Status == ParticipantStatusType.Inactive)))
                    {
                        listIds.Add(item.Item2);
                    }
                }

                if (listIds?.Count > 0)
                {
                    // Registration data is fetched only for the chosen ids. The loop over all
                    // registered employees then just sets DATA_REJESTRACJI on records that were
                    // found.
                    var listRegistration = actualDataFromSQL.GetRegistrationData(listIds);
                    foreach (var item in employeesHaveRegistrationIdKipAndDate)
                    {
                        REJESTRACJA regs = listRegistration.FirstOrDefault(x => x.ID_KIP == item.Item2);
                        if (regs != null)
                            regs.DATA_REJESTRACJI = item.Item1;
                    }

                    return listRegistration;
                }
                else
                    return new List<REJESTRACJA>();
            }
            else
                return new List<REJESTRACJA>();
        }
    }
}
