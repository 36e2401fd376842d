namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The keys of the settings kept by the shell's settings store (ISettingsSafe).
    /// </summary>
    public enum SettingsType
    {
        A176,
        A180,
        A182,
        A183,
        BazaJednostkowa_WyszukajByJMtodajUmowaOprace,
        BazaJednostkowa_WyszukajByJMtodajUmowaUCP,
        COUNT_REFUND_DATE,
        Debug_Mode,
        DocumentTypesVersion,
        EvlaRixApiProjectCode,
        EvlaRixApiRequestKey,
        EvlaRixApiResponseKey,
        EvlaRixInstanceStatus,

        /// <summary>The instance status written once the instance is active; the loader reads it as EvlaRixInstanceStatus.</summary>
        EvlaRixActive = EvlaRixInstanceStatus,
        EvlaRixPullFlag,
        EvlaRixServer,

        /// <summary>The address of each server type the configuration stores as EvlaRixServer.</summary>
        EvlaRixServerPaid,
        EvlaRixServerStaging,
        EvlaRixServerTest,
        EvlaRixUseMaintanceMode,
        EvlaRixValidLicence,

        /// <summary>The licence date the service writes once sent; the loader reads it as EvlaRixValidLicence.</summary>
        EvlaRixValidToDate = EvlaRixValidLicence,
        EvlarixCompanyAlias,

        /// <summary>The company alias the configuration saves; the connection reads it as EvlarixCompanyAlias.</summary>
        HSysAlias = EvlarixCompanyAlias,
        EzlaApiURL,
        EzlaChildcareDefinitionId,
        EzlaEmail,
        EzlaFamilyMemberCareDefinitionId,
        EzlaHospitalStayDefinitionId,
        EzlaLastSynchronize,
        EzlaPassword,
        EzlaPueReportFileName,
        EzlaSicknessDefinitionId,
        EzlaValidateEvents,
        FirstPersonalFilesType,
        OBLIGATION_PPK_DATE,
        PAYMENT_AFTER60_DATE,
        PPK_Enabled,

        /// <summary>The exchange mode the PPK settings save as PPK_Enabled; the plug-in service reads it under this name.</summary>
        PPKInstitutionApiStatus = PPK_Enabled,

        /// <summary>The exchange mode (PPK_Enabled) as the optional data service reads it: 2 is the API mode.</summary>
        PPK_WarunekPracyNaUmowieZlecenie = PPK_Enabled,
        PPK_Enabled_Api_AgreementUrl,
        PPK_Enabled_Api_PlugginGuid,

        /// <summary>The plug-in chosen in the PPK settings (PPK_Enabled_Api_PlugginGuid).</summary>
        PPKPlugin = PPK_Enabled_Api_PlugginGuid,
        PPK_Enabled_Api_PlugginName,

        /// <summary>The file of the plug-in chosen in the PPK settings (PPK_Enabled_Api_PlugginName).</summary>
        PPKPluginFileName = PPK_Enabled_Api_PlugginName,
        PasswordEncryptPassword,
        Payroll_SendEmailSubject,
        Payroll_SendEmailText,
        PersonalFiles,
    }
}
