/*
 * Hosts the PPK payment-generation screen as a WPF user control. The parameterized constructor
 * first chains to the parameterless one so the XAML content is built. It then keeps the Unity
 * container and makes a GeneratePaymentsViewModel from every other argument. That view model
 * becomes the DataContext, so bindings in the XAML talk to it rather than to this class.
 * ControlParams separately tells the hosting window what size and title to use when it opens the
 * control.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Controls
{
	/// <summary>
	/// Interaction logic for GeneratePaymentsControl.xaml
	/// </summary>
	public partial class GeneratePaymentsControl : UserControl, IHasControlParams
	{
		/// <summary>
		/// Unity container.
		/// </summary>
		protected IUnityContainer container;

		/// <summary>
		/// Only loads the XAML-defined content, and the full constructor runs this first through
		/// this(), so the visual tree exists before the DataContext is assigned.
		/// </summary>
		public GeneratePaymentsControl()
		{
			InitializeComponent();		
		}

		/// <summary>
		/// Every argument except container is handed on unchanged and in the same order to the view
		/// model. Owner defaults to null when the caller gives no parent window.
		/// </summary>
		public GeneratePaymentsControl(
			IUnityContainer container,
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
			IWin32Window owner = null
		) : this()
		{
			this.container = container;

			// ViewModelSource.Create builds a DevExpress POCO proxy of the view model, which adds
			// property-change notification and commands, rather than a plain instance. Assigning
			// it after InitializeComponent lets existing bindings pick it up at once.
			this.DataContext = ViewModelSource.Create(() => new GeneratePaymentsViewModel(
				storedProcedureManager,
				prepareDataToSend,
				periodsForSelectedMonth,
				contributionsToSend,
				document,
				selectedMonth,
				rightsEmployees,
				iPpkFileRepository,
				ppkParticipantRepository,
				ppkParticipantDateRepository,
				ppkContributionRepository,
				ppkContributionTransferRepository,
				ppkContributionCorrectionRepository,
				ppkContributionCorrectionSentRepository,
				ppkContributionCorrectionAccountRepository,
				ppkRecivedDataRepository,
				apiPluginService,
				refundToDisplay,
				iSettingsSafe,
				ppkSettingsService,
				cppEmployeeMgr,
				lockService,
				loginService,
				hrMgr,
				eventMgr,
				periodMgr,
				employeeMgr,
				isApiModeEnabledDelegate,
				applicationInfo,
				iKDApplicationInfo,
				apiMode,
				contributionParametr,
				commonLayoutSettingsRepository,
				owner
			));
		}

		/// <summary>
		/// Each read builds a new ControlParams with an empty string argument, a desired size of
		/// 900 by 600 and a fixed title. Changes made by a caller to one returned instance
		/// therefore never affect later reads.
		/// </summary>
		public ControlParams ControlParams
		{
			get
			{
				return new ControlParams(string.Empty)
				{
					DesiredSize = new Size(900, 600),
					Title = "Generowanie wpłat"
				};
			}
		}
	}
}
