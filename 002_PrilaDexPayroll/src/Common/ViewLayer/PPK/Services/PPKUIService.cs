/*
 * Opens the two PPK payment dialogs as modal windows through the shell navigator. Each method
 * builds its control from the dependencies the caller passes in. It adds this service's container
 * and an ApiPluginService resolved from that container at call time. The navigator's nullable
 * result is then returned unchanged. The generate dialog also hands the caller a fresh
 * contribution-parameter object through an out argument, and that same instance is shared with the
 * control. The historical dialog identifies its data by document id and send date. Its window
 * title is the product name, where the generate dialog uses a fixed caption.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.ViewLayer.PPK.Controls;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Windows;
using Unity;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Services
{
    public class PPKUIService : IPPKUIService
    {
        #region Properties
        /// <summary>
        /// These fields are public and assignable, so a caller that replaces them changes what
        /// later dialogs use.
        /// </summary>
        public IUnityContainer container;
        public IShellNavigator shellNavigator;
        public IApplicationInfo appInfo;
        #endregion Properties

        #region Constructos
        public PPKUIService(IUnityContainer container, IShellNavigator shellNavigator, IApplicationInfo appInfo)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = appInfo;
        }
        #endregion Constructos


        public bool? ShowGeneratePaymentsDialog(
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
            System.Windows.Interop.IWin32Window owner = null)
        {
            // The out value is assigned before the view exists so it is set on every return path.
            // Because the same instance goes into the control, anything the control writes to it
            // during the dialog can be read by the caller after ShowDialog returns.
            contributionParametr = new ContributionParametr();
            // Arguments are positional and must follow the control constructor's order exactly.
            // Many share interface shapes, so a swap may still compile.
            var view = new GeneratePaymentsControl(
                container, storedProcedureManager, prepareDataToSend, periodsForSelectedMonth, contributionsToSend,
                document, selectedMonth, rightsEmployees, iPpkFileRepository, ppkParticipantRepository, ppkParticipantDateRepository,
                ppkContributionRepository, ppkContributionTransferRepository, ppkContributionCorrectionRepository, ppkContributionCorrectionSentRepository,
                ppkContributionCorrectionAccountRepository, ppkRecivedDataRepository, container.Resolve<ApiPluginService>(), refundToDisplay, iSettingsSafe, settingsService, cppEmployeeMgr, lockService, loginService, hrMgr,
                eventMgr, periodMgr, employeeMgr, isApiModeEnabledDelegate, applicationInfo, iKDApplicationInfo, apiMode, contributionParametr, commonLayoutSettingsRepository, owner);

            // ShowDialog blocks until the window closes; its nullable result is passed through, so
            // callers must handle null as well as true and false.
            return shellNavigator.ShowDialog(view, "Generowanie wpłaty do instytucji", App.Interfaces.Enums.WindowLayoutType.Small);
        }

        public bool? ShowHistoricalPaymentsDialog(
            int idDokumentu, DateTime sendDate,
            IPrepareDateToSend prepareDataToSend, IStoredProcedureManager storedProcedureManager,
            ILoginService loginService, IEmployeeMgr employeeMgr, ICppEmployeeMgr cppEmployeeMgr, IHRMgr hrMgr, 
            IEventMgr eventMgr, IPpkParticipantRepository ppkParticipantRepository, IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkRecivedDataRepository ppkRecivedDataRepository,
            ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService, 
            bool apiMode, ICommonLayoutSettingsRepository commonLayoutSettingsRepository, System.Windows.Interop.IWin32Window owner = null)
        {
            // Same construction pattern as the generate dialog, but no contribution parameters are
            // created or returned here.
            var view = new GenerateHistoricalPaymentsControl(container, idDokumentu, sendDate, prepareDataToSend, storedProcedureManager,
                loginService, employeeMgr, cppEmployeeMgr, hrMgr, eventMgr, ppkParticipantRepository,
                ppkContributionTransferRepository, ppkRecivedDataRepository, iSettingsSafe, settingsService, container.Resolve<ApiPluginService>(), apiMode, commonLayoutSettingsRepository, owner);

            // Unlike the generate dialog, the title comes from appInfo.ProductName.
            return shellNavigator.ShowDialog(view, appInfo.ProductName, App.Interfaces.Enums.WindowLayoutType.Small);
        }
    }
}
