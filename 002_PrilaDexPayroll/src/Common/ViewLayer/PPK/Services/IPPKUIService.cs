/*
 * Declares the two PPK dialog entry points used by the payroll views. Each method takes every
 * repository, manager and service it needs as an argument instead of resolving them, so the caller
 * must have all of them ready before opening a dialog. ShowGeneratePaymentsDialog works from one
 * selected month, its periods and its contribution summaries, and also hands back an
 * IContributionParametr through its out parameter. ShowHistoricalPaymentsDialog needs only a
 * document id and its send date with a smaller set of services. Both return a nullable bool and
 * take an optional owner window.
 */
using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The PPK dialogs the shell opens: generating the contributions for the institution, and the
    /// details of a document already sent.
    /// </summary>
    public interface IPPKUIService
    {
        /// <summary>
        /// The out parameter sits before commonLayoutSettingsRepository and owner, so positional
        /// callers must pass it there. The owner may be left out and defaults to null. apiMode is a
        /// value fixed at the call, while isApiModeEnabledDelegate lets the implementation ask
        /// again whenever it calls it.
        /// </summary>
        bool? ShowGeneratePaymentsDialog(
            IStoredProcedureManager storedProcedureManager, IPrepareDateToSend prepareDataToSend,
            List<IDictInfo> periodsForSelectedMonth, List<IContributionsToSendSummaryExtended> contributionsToSend,
            object document, DateTime selectedMonth, List<int> rightsEmployees, IPpkFileRepository iPpkFileRepository,
            IPpkParticipantRepository ppkParticipantRepository, IPPKParticipantDateRepository ppkParticipantDateRepository,
            IPpkContributionRepository ppkContributionRepository, IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkContributionCorrectionRepository ppkContributionCorrectionRepository, IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository,
            IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository, IPpkRecivedDataRepository ppkRecivedDataRepository,
            IRefundToDisplay refundToDisplay,
            ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService, ICppEmployeeMgr cppEmployeeMgr, ILockService lockService,
            ILoginService loginService, IHRMgr hrMgr, IEventMgr eventMgr, IPeriodMgr periodMgr, IEmployeeMgr employeeMgr,
            Func<bool> isApiModeEnabledDelegate, IApplicationInfo applicationInfo, IKDApplicationInfo iKDApplicationInfo, bool apiMode,
            out IContributionParametr contributionParametr, ICommonLayoutSettingsRepository commonLayoutSettingsRepository,
            System.Windows.Interop.IWin32Window owner = null);

        /// <summary>
        /// This dialog takes no month, periods or contribution lists, only the document id and its
        /// send date. The owner again defaults to null.
        /// </summary>
        bool? ShowHistoricalPaymentsDialog(
            int idDokumentu, DateTime sendDate,
            IPrepareDateToSend prepareDataToSend, IStoredProcedureManager storedProcedureManager,
            ILoginService loginService, IEmployeeMgr employeeMgr, ICppEmployeeMgr cppEmployeeMgr, IHRMgr hrMgr,
            IEventMgr eventMgr, IPpkParticipantRepository ppkParticipantRepository, IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkRecivedDataRepository ppkRecivedDataRepository,
            ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService,
            bool apiMode, ICommonLayoutSettingsRepository commonLayoutSettingsRepository, System.Windows.Interop.IWin32Window owner = null);
    }
}
