using System;
using System.Collections.Generic;
using System.Windows.Interop;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels
{
    /// <summary>
    /// View model of the dialog generating the contributions for the institution. Only the form its
    /// view creates it with is known.
    /// </summary>
    public class GeneratePaymentsViewModel
    {
        public GeneratePaymentsViewModel(
            IStoredProcedureManager storedProcedureManager,
            IPrepareDateToSend prepareDataToSend,
            List<IDictInfo> periodsForSelectedMonth,
            List<IContributionsToSendSummaryExtended> contributionsToSend,
            object document,
            DateTime selectedMonth,
            List<int> rightsEmployees,
            IPpkFileRepository iPpkFileRepository,
            IPpkParticipantRepository ppkParticipantRepository,
            IPPKParticipantDateRepository ppkParticipantDateRepository,
            IPpkContributionRepository ppkContributionRepository,
            IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkContributionCorrectionRepository ppkContributionCorrectionRepository,
            IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository,
            IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository,
            IPpkRecivedDataRepository ppkRecivedDataRepository,
            ApiPluginService apiPluginService,
            IRefundToDisplay refundToDisplay,
            ISettingsSafe iSettingsSafe,
            IPpkSettingsService ppkSettingsService,
            ICppEmployeeMgr cppEmployeeMgr,
            ILockService lockService,
            ILoginService loginService,
            IHRMgr hrMgr,
            IEventMgr eventMgr,
            IPeriodMgr periodMgr,
            IEmployeeMgr employeeMgr,
            Func<bool> isApiModeEnabledDelegate,
            IApplicationInfo applicationInfo,
            IKDApplicationInfo iKDApplicationInfo,
            bool apiMode,
            IContributionParametr contributionParametr,
            ICommonLayoutSettingsRepository commonLayoutSettingsRepository,
            IWin32Window owner)
        {
        }
    }
}
