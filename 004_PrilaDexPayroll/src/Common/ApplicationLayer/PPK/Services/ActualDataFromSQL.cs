/*
 * Reads PPK-related company, participant, declaration, contribution and transfer data from stored
 * procedures in the KD schema and returns them as typed lists or id lists. Most methods take
 * employee ids, remove duplicates and pass them as a table parameter, often with a date parameter.
 * Several methods then clear fields whose optional-data item is explicitly switched off in the
 * settings loaded through OptionalDataService, so callers get records with those fields emptied.
 * The logged-in user from ILoginService supplies the id for the rights query and the login for the
 * log call. No state is kept between calls besides the services set up in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.DAL;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// Each public method runs one stored procedure per call and does no caching, so repeated calls
    /// query the database again.
    /// </summary>
    public class ActualDataFromSQL
    {
        private readonly IStoredProcedureManager storedProcedureManager;
        private readonly ILoginService loginService;
        /// <summary>
        /// Built in the constructor from three injected services rather than injected itself; the
        /// masking methods call it on every request, so settings changes take effect on the next
        /// call.
        /// </summary>
        private OptionalDataService optionalDataService;

        public ActualDataFromSQL(IStoredProcedureManager storedProcedureManager,
            ILoginService loginService,
            ApiPluginService apiPluginService,
            ISettingsSafe settingsSafe,
            IPpkSettingsService settingsService)
        {
            this.storedProcedureManager = storedProcedureManager;
            this.loginService = loginService;
            // The api plugin service, settings safe and settings service are used only to build
            // this helper and are not stored on the instance.
            this.optionalDataService = new OptionalDataService(apiPluginService, settingsSafe, settingsService);
        }

        //Get company data
        public PRACODAWCA GetCompanyData()
        {
            // Expects the procedure to yield one row mapped onto PRACODAWCA; the company data is
            // not masked by optional-data settings.
            return storedProcedureManager.RunProcedureWithSingleResult<PRACODAWCA>("[KD].[kd_PPK_GetCompanyData]");
        }

        //Get Main Data For Participants
        public List<UCZESTNIK> GetMainDataForEmployees(List<int> listIds)
        {
            // Distinct drops repeated ids before they become the table parameter, so ids [5, 5, 7]
            // are sent as [5, 7]; a null list is passed through as null rather than replaced with
            // an empty list. The second argument is null here, whereas GetContributionsPPK passes
            // "periods" for its second table.
            List<UCZESTNIK> mainData = storedProcedureManager.RunProcedure<UCZESTNIK>("[KD].[kd_PPK_GetEmployeesForIdsMainData]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null)).ToList();

            // Options are loaded once per call, after the query, and shared by every row in the
            // loop; when the result is null, no field is cleared.
            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in mainData)
            {
                // A field is cleared only when its option exists and Selected is false. If
                // FirstOrDefault finds no matching item, the ?. yields null and null == false is
                // false, so the field is kept; Selected true also keeps it.
                if(listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.SecondName)?.Selected == false)
                    item.IMIE_2 = string.Empty;
                if(listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Sex)?.Selected == false)
                    item.PLEC = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.IDPPK)?.Selected == false)
                    item.ID_PPK = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.PZIFRachPPK)?.Selected == false)
                    item.PZIF_RACH_PPK = string.Empty;
            }

            return mainData;
        }

        //Get id ppk for participants
        public List<ParticipantIDPPK> GetIDPPKs(List<int> listIds, DateTime date)
        {
            // Same id handling as GetMainDataForEmployees, plus the date sent as the "date"
            // parameter.
            List<ParticipantIDPPK> IDPPK = storedProcedureManager.RunProcedure<ParticipantIDPPK>("[KD].[kd_PPK_GetIDPPKForEmployees]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null),
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();

            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in IDPPK)
            {
                // Only the IDPPK and PZIF account fields are subject to masking here, under the
                // same rule as in GetMainDataForEmployees.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.IDPPK)?.Selected == false)
                    item.IDPPK = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.PZIFRachPPK)?.Selected == false)
                    item.PZIF_RACH_PPK = string.Empty;
            }

            return IDPPK;
        }

        //Get join ppk date to ppk
        public List<DateOfJoinToPPK> GetDateJoinToPPK(List<int> listIds)
        {
            // Returns the rows unchanged; no optional-data masking applies to join dates.
            return storedProcedureManager.RunProcedure<DateOfJoinToPPK>("[KD].[kd_PPK_GetDateOfJoinToPPK]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null)).ToList();
        }

        //Get Main Data For Participants with Change Date
        public List<UCZESTNIK_ZMIANA> GetMainDataWithChangeDateForEmployees(List<int> listIds)
        {
            List<UCZESTNIK_ZMIANA> mainData = storedProcedureManager.RunProcedure<UCZESTNIK_ZMIANA>("[KD].[kd_PPK_GetEmployeesForIdsChangeParticipant]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null)).ToList();

            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in mainData)
            {
                // Only second name and sex are masked here; unlike GetMainDataForEmployees, IDPPK
                // and PZIF account fields on these rows are left as the procedure returned them.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.SecondName)?.Selected == false)
                    item.IMIE_2 = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Sex)?.Selected == false)
                    item.PLEC = string.Empty;
            }

            return mainData;
        }

        //Get contact data
        public List<DANE_ZMIANA> GetContactData(List<int> listIds)
        {
            List<DANE_ZMIANA> contactData = storedProcedureManager.RunProcedure<DANE_ZMIANA>("[KD].[kd_PPK_GetEmployeesForIdsChangeData]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null)).ToList();

            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in contactData)
            {
                // Email and phone options clear the contact fields; GetRegistrationData applies
                // the same two options to its own contact fields.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Email)?.Selected == false)
                    item.KONTAKT_EMAIL = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Phone)?.Selected == false)
                    item.KONTAKT_TEL = string.Empty;
            }

            return contactData;
        }

        //Get registration data
        public List<REJESTRACJA> GetRegistrationData(List<int> listIds)
        {
            List<REJESTRACJA> registrationData = storedProcedureManager.RunProcedure<REJESTRACJA>("[KD].[kd_PPK_GetEmployeesForIdsRegistration]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null)).ToList();

            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in registrationData)
            {
                // Each check pairs one option with one field, so adding an option means adding its
                // own line here; the reason-of-obligation option clears DATA_OBOWIAZKU.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.ReasonObligation)?.Selected == false)
                    item.DATA_OBOWIAZKU = string.Empty;
                // The employment date is cleared to null rather than to an empty string, unlike
                // the other fields in this loop.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.EmploymentDate)?.Selected == false)
                    item.DATA_ZATRUDNIENIA = null;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Email)?.Selected == false)
                    item.KONTAKT_EMAIL = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.Phone)?.Selected == false)
                    item.KONTAKT_TEL = string.Empty;
                // Of the residence address, only the postal-town and apartment-number fields are
                // masked; the other residence fields pass through unchanged.
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.ResidenceCity)?.Selected == false)
                    item.ADR_ZAM_POCZ = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.ResidenceApartamentNo)?.Selected == false)
                    item.ADR_ZAM_NR_MIESZ = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondenceCountry)?.Selected == false)
                    item.ADR_KOR_KRAJ = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondencePostalCode)?.Selected == false)
                    item.ADR_KOR_KOD_POCZ = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondenceCity)?.Selected == false)
                    item.ADR_KOR_POCZ = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondenceMunicipalities)?.Selected == false)
                    item.ADR_KOR_MSC = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondenceHouseNo)?.Selected == false)
                    item.ADR_KOR_NR_DOMU = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.CorrespondenceApartamentNo)?.Selected == false)
                    item.ADR_KOR_NR_MIESZ = string.Empty;
            }

            return registrationData;
        }

        //Get all IDPPKs
        public List<ParticipantIDPPK> GetAllIDPPK(DateTime date)
        {
            // Takes no id list; the procedure chooses the participants from the date alone, and
            // the returned rows are masked like those from GetIDPPKs.
            List<ParticipantIDPPK> IDPPK = storedProcedureManager.RunProcedure<ParticipantIDPPK>("[KD].[kd_PPK_GetAllIDPPK]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();

            var listOptionalData = optionalDataService.LoadOptionalDataitems();

            foreach (var item in IDPPK)
            {
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.IDPPK)?.Selected == false)
                    item.IDPPK = string.Empty;
                if (listOptionalData != null && listOptionalData.FirstOrDefault(x => x.EnumType == OptionalDataItemsEnum.PZIFRachPPK)?.Selected == false)
                    item.PZIF_RACH_PPK = string.Empty;
            }

            return IDPPK;
        }

        //Get All Declarations
        public List<ParticipantDeclarationPPK> GetDecalarationPPK(List<int> listIds, DateTime date)
        {
            // Declarations are returned without any optional-data masking, even though the ids and
            // date are filtered as in the other queries.
            return storedProcedureManager.RunProcedure<ParticipantDeclarationPPK>("[KD].[kd_PPK_GetEmployeesForIdsAllDeclaration]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null),
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<ParticipantDeclarationPPK> GetAccessOrDeniedDecalarationPPK(DateTime date)
        {
            // Only the date is sent; the procedure decides which declarations are included.
            return storedProcedureManager.RunProcedure<ParticipantDeclarationPPK>("[KD].[kd_PPK_GetEmployessToSend]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }


        //Get all contributions from periods
        public List<SKLADKA> GetContributionsPPK(List<int> listIdsPeriods, DateTime date, List<int> employeesChoosed)
        {
            // Sends two table parameters, the employee ids unnamed and the period ids named
            // "periods", each with duplicates removed and null passed through, followed by the
            // date.
            return storedProcedureManager.RunProcedure<SKLADKA>("[KD].[kd_PPK_GetContributions]",
                    StoredProcedureManager.GetTableParameter(employeesChoosed != null ? employeesChoosed.Distinct().ToList() : null, null),
                    StoredProcedureManager.GetTableParameter(listIdsPeriods != null ? listIdsPeriods.Distinct().ToList() : null, "periods"),
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        //Get Employees to Join from
        public List<ParticipantInfo> GetEmployessToJoin(DateTime date)
        {
            // Date-only query; no ids are passed and no fields are masked.
            return storedProcedureManager.RunProcedure<ParticipantInfo>("[KD].[kd_PPK_GetEmployessToRegistration]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }
        //Get Employees want to join
        public List<ParticipantInfo> GetEmployeesNew(DateTime date)
        {
            return storedProcedureManager.RunProcedure<ParticipantInfo>("[KD].[kd_PPK_GetEmployeesNew]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }
        public List<ParticipantDeclarationPPK> GetEmployessJoinedNotRegistered()
        {
            // Uses ExecuteQuery with no parameters, unlike the RunProcedure calls elsewhere.
            return storedProcedureManager.ExecuteQuery<ParticipantDeclarationPPK>("[KD].[kd_PPK_GetEmployessJoinedNotRegistered]").ToList();
        }

        public List<ZWOLNIENIE> GetEmployeesFired(DateTime date)
        {
            // Returns ZWOLNIENIE rows for the given date without masking.
            return storedProcedureManager.RunProcedure<ZWOLNIENIE>("[KD].[kd_PPK_GetEmployeesFired]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<ParticipantInfo> GetParticipantInfo(List<int> listIds, DateTime date)
        {
            // Same deduplicated id table and date parameters as GetIDPPKs, returned without
            // masking.
            return storedProcedureManager.RunProcedure<ParticipantInfo>("[KD].[kd_PPK_GetParticipantInfo]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null),
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<RightToEmployees> GetRightsToEmployees()
        {
            // Reads loginService.CurrentUser.Id on every call, so a null CurrentUser throws
            // NullReferenceException; the rights value 32 is sent unchanged to the procedure.
            return storedProcedureManager.RunProcedure<RightToEmployees>("[KD].[kd_PPK_GetEmployessRights]",
                    new System.Data.SqlClient.SqlParameter("user_id", loginService.CurrentUser.Id),
                    new System.Data.SqlClient.SqlParameter("rights", 32)).ToList();
        }

        public List<int> GetAllEmployees(DateTime date)
        {
            // Returns plain employee ids, which can be passed as the id list to the methods above.
            return storedProcedureManager.RunProcedure<int>("[KD].[kd_PPK_GetAllEmployees]",
                   new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<int> GetEmployeesWithEndedPPK()
        {
            // Parameterless ExecuteQuery call returning ids.
            return storedProcedureManager.ExecuteQuery<int>("[KD].[kd_PPK_GetEmployessEndedPPK]").ToList();
        }

        public void SetParticipantsToLog(List<int> listIds)
        {
            // Sends the deduplicated ids with the current user's login string (not the numeric Id
            // used in GetRightsToEmployees); nothing is returned, and a null CurrentUser throws
            // before the procedure runs.
            storedProcedureManager.RunProcedure("[KD].[kd_PPK_SetParticipantsToLog]",
                    StoredProcedureManager.GetTableParameter(listIds != null ? listIds.Distinct().ToList() : null, null),
                    new System.Data.SqlClient.SqlParameter("user", loginService.CurrentUser.Login));
        }

        public List<int> GetNotProcessedEmployees(DateTime date)
        {
            // Date-only query returning ids.
            return storedProcedureManager.RunProcedure<int>("[KD].[kd_PPK_GetNotProcessedEmployees]", new System.Data.SqlClient.SqlParameter("date", date)).ToList();

        }

        public List<ParticipantDeclarationPPK> GetAccessOrDeniedDecalarationForFiredPPK(DateTime date)
        {
            // Returns declaration rows for the date, mapped onto the same type as
            // GetAccessOrDeniedDecalarationPPK.
            return storedProcedureManager.RunProcedure<ParticipantDeclarationPPK>("[KD].[kd_PPK_GetEmployessHiredOneMoreTime]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        //Get employees with contributions
        public List<int> GetEmployeesWithContribution(DateTime date)
        {
            // Returns ids of employees for the given date as reported by the procedure.
            return storedProcedureManager.RunProcedure<int>("[KD].[kd_PPK_GetParticipantWithSkladniki]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<DictInfo> GetPeriodWithContribution(DateTime date)
        {
            // Period rows come back as DictInfo, whose ids can feed the period list of
            // GetContributionsPPK.
            return storedProcedureManager.RunProcedure<DictInfo>("[KD].[kd_PPK_GetPeriodWithContributions]",
                    new System.Data.SqlClient.SqlParameter("date", date)).ToList();
        }

        public List<TRANSFER> GetTransferPayment(List<int> selectedEmployees)
        {
            // Unlike the other queries, the result is returned directly without ToList, so this
            // RunProcedure overload's result is used as the List<TRANSFER> itself.
            return storedProcedureManager.RunProcedure<TRANSFER>("[KD].[kd_PPK_GetTransferPayment]",
                    StoredProcedureManager.GetTableParameter(selectedEmployees != null ? selectedEmployees.Distinct().ToList() : null, null));
        }

        public List<int> GetEmployeeTransferPaymentNotAccount()
        {
            // Parameterless ExecuteQuery call returning employee ids.
            return storedProcedureManager.ExecuteQuery<int>("[KD].[kd_PPK_GetParticipantWithTransferPayment]").ToList();

        }
    }
}
