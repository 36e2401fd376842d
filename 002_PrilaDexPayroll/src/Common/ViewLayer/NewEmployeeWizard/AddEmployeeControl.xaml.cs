/*
 * Hosts the multi-page new-employee wizard and manages its lifetime. The constructors chain so
 * that the richest one also sets up exception handling, subscribes the control's own SetLock
 * handler and hooks Loaded. On load it resolves services from the Unity container, builds lazy
 * storages, eight page view models and the wizard model, then restores the saved wizard state into
 * AddEmployeeViewModel. The host window calls CanCloseWindow and then OnCloseWindow, which saves
 * state, may pull the employee out of the archive, raises Refresh and records telemetry. Loaded
 * must run before closing, because it assigns dbStateStorage and the view model.
 */
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.BusinessLayer;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Unity;
using Unity.Resolution;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.Models;
using DevExpress.Xpf.Core.Native;

namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard
{
	/// <summary>
	/// Interaction logic for AddEmployeeControl.xaml
	/// </summary>
	public partial class AddEmployeeControl : UserControl
	{
		/// <summary>
		/// Passed to AssignHandling, which receives it as the name for this wizard's exception
		/// handling.
		/// </summary>
		private const string _name = "proces zatrudniania";
		private event EventHandler closed; 
		private readonly IUnityContainer container;
		private readonly AppExceptionHandling exceptionHandling;
		/// <summary>
		/// Assigned only in the Loaded handler. OnCloseWindow reads it when saving state.
		/// </summary>
		private IWizardStateStorage dbStateStorage;
		private AddEmployeeViewModel addEmplViewModel;
		private readonly bool hireExistingEmp;
		public event EmpEventHandler SetLock;
		public event EmpEventHandler Unlock;
		public event PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.RefreshEventHandler Refresh;
		public event TitleEventHandler SetTitle;
		public event EmpEventHandler ChangeWindowId;
				
		/// <summary>
		/// Changes after construction when the SetLock handler adopts a new id.
		/// </summary>
		public int EmployeeId { get; private set; }

		public AddEmployeeControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The constructor subscribes AddEmployeeControl_SetLock first, so it is on the SetLock
		/// event before any page or model can raise it.
		/// </summary>
		public AddEmployeeControl(EventHandler closed)
		{
			this.closed = closed;
			this.exceptionHandling = new AppExceptionHandling(closed);
			this.exceptionHandling.AssignHandling(_name);
			this.SetLock += this.AddEmployeeControl_SetLock;
			InitializeComponent();
		}

		public AddEmployeeControl(IUnityContainer container, EventHandler closed) : this(closed)
		{
			this.container = container;
			this.Loaded += this.AddEmployeeControl_Loaded;
		}

		public AddEmployeeControl(IUnityContainer container, EventHandler closed, int employeeId, bool hireExistingEmp = false) : this(container, closed)
		{
			this.EmployeeId = employeeId;
			this.hireExistingEmp = hireExistingEmp;
		}

		public bool CanCloseWindow()
		{
			// After an error-driven close, or when the view model asks to close without saving,
			// the window may close without consulting the view model.
			if (exceptionHandling.ClosedCalledOnError || (this.addEmplViewModel?.CLoseWithoutSaveAnything ?? false))
			{
				return true;
			}
			try
			{
				// With no view model yet, for example when Loaded never ran, closing is allowed.
				return this.addEmplViewModel?.CanBeClosed() ?? true;
			}
			catch (Exception e)
			{
				this.exceptionHandling.HandleException(e, nameof(this.CanCloseWindow));
				return true;
			}
		}

		/// <summary>
		/// Executes when user closes the form
		/// </summary>
		public void OnCloseWindow()
		{
			this.SetLock -= this.AddEmployeeControl_SetLock;
			exceptionHandling.UnassignHandling();

			if (this.exceptionHandling.ClosedCalledOnError)
			{
				return;
			}

			// An id below 1 means no employee was locked or created, so there is no state to save,
			// no refresh and no telemetry.
			if (this.EmployeeId < 1)
			{
				return;
			}

			try
			{
				if (this.addEmplViewModel?.CLoseWithoutSaveAnything ?? false)
				{
					return;
				}
				this.addEmplViewModel?.SaveOnClose();
				var state = this.addEmplViewModel?.ReadState(this.EmployeeId);
				
				// The state is persisted, and the archive is checked, only once an employment
				// record exists. An archived employee is restored as of the state's employment
				// date.
				if (this.addEmplViewModel?.EmploymentAdded ?? false)
				{
					state?.Save(this.dbStateStorage);
					var empMgr = this.container.Resolve<IEmployeeMgr>();
					var empId = (ulong)EmployeeId;

					if (empMgr.IsArchive(empId))
					{
						empMgr.PullFromArchives(empId, state.EmploymentDate);
					}
				}
				
				// Subscribers receive true only when a state was read and reports itself
				// completed.
				this.Refresh?.Invoke(this.EmployeeId, state != null && state.IsCompleted());
			}
			catch (Exception e)
			{
				this.exceptionHandling.HandleException(e, nameof(this.OnCloseWindow));
			}

			// This is reached after a handled exception too, but not after any early return above.
			this.UpdateTelemetry();
		}

		private void UpdateTelemetry()
		{
			SqlParameter[] parameters = new[]
			{
				new SqlParameter("idType", 2),
				new SqlParameter("iCount", 1),
				new SqlParameter("id1", 1),
				new SqlParameter("name", "zatrudnienieKreator")
			};

			var spMgr = this.container.Resolve<IStoredProcedureManager>();
			spMgr.RunProcedure("[KD].[kd_update_telemetry_month]", parameters);
		}
		
		/// <summary>
		/// Updates the window titles of the wizard.
		/// </summary>
		public void SetFirstTitle()
		{
			this.addEmplViewModel?.UpdateWindowTitles();
		}

		/// <summary>
		/// On the first load SetLock fires before addEmplViewModel exists, so the control's handler
		/// updates the id and window but skips SaveEmpIdentity.
		/// </summary>
		private void AddEmployeeControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Ids of 1 and above are locked on load; an id below 1 is not locked here.
			if (this.EmployeeId >= 1)
			{
				this.SetLock?.Invoke(this.EmployeeId);
			}

			var messageBoxService = new SageMessageBoxServiceBase();
			var empMgr = this.container.Resolve<IEmployeeMgr>();

			var templateMgr = container.Resolve<ITemplateMgr>();
			
			var wizardStateRepo = container.Resolve<IEmployeeWizardStateRepository>();
			var appInfo = container.Resolve<IApplicationInfo>();
			var productName = appInfo?.ProductName;
			var reportMgr = container.Resolve<IReportMgr>();

			var taxOfficeMgr = container.Resolve<ITaxOfficeMgr>();
			var wizardUIService = container.Resolve<INewEmployeeWizardUIService>();

			var eventMgr = this.container.Resolve<IEventMgr>();
			var eventDefMgr = this.container.Resolve<IEventDefMgr>();

			var zipCodeMgr = container.Resolve<IZipCodeMgr>();
			var periodMgr = container.Resolve<IPeriodMgr>();

			// The lambda reads this.EmployeeId when Value is first used, not now. An id set later
			// through SetLock is therefore the one the storage gets. The same holds for the two
			// lazy event objects below.
			var lazyHrDataStorage = new Lazy<IHrDataStorage>(() => new HrDataStorage(this.EmployeeId,
				() => this.container.Resolve<IHRMgr>(),
				(x) => messageBoxService.ShowError(x)));

			var lazyWizardHrDataStorage = new Lazy<IWizardHrDataStorage>(() => new WizardHrDataCachedStorage(new WizardHrDataStorage(lazyHrDataStorage)));
			var validator = new HrDataValidator(lazyWizardHrDataStorage, messageBoxService);

			var kipDictionaryStorage = new KipDictionaryCachedStorage(new KipDictionaryDbStorage(templateMgr, taxOfficeMgr));
			this.dbStateStorage = new WizardStateDbStorage(wizardStateRepo, WizardConfiguration.PageTitleToCompIds.Keys.ToArray());

			var empEvents = new Lazy<IEmployeeEvents>(() => new EmployeeEvents(this.EmployeeId, eventMgr, eventDefMgr, messageBoxService) as IEmployeeEvents);
			var hireEvents = new HireEvents(empEvents, lazyWizardHrDataStorage, messageBoxService);
			var wizardEvents = new Lazy<IWizardEvents>(() => new EmployeeWizardEvents(this.EmployeeId, empEvents, wizardStateRepo, hireEvents) as IWizardEvents);

			var empTemplates = new EmployeeTemplates(templateMgr, TaxDataViewModel.UsedTemp);

			// Array order sets the page order, starting with identification data and ending with
			// the summary. Each page is created through ViewModelSource. The SetLock value passed
			// is the delegate as it stands now. For an id of 1 or above the control's handler has
			// already removed itself. For a new employee it is still attached, so a page that
			// raises SetLock hands the new id to this control.
			var pocoPages = new WizardPageViewModel[]
			{
				ViewModelSource.Create(() => new IdentificationDataViewModel(messageBoxService,
					zipCodeMgr,
					wizardUIService,
					this.SetLock,
					this.Unlock)),
				ViewModelSource.Create(() => new EmploymentViewModel(
					empTemplates,
					hireEvents,
					messageBoxService,
					wizardUIService,
					this.SetLock,
					this.Unlock)),
				ViewModelSource.Create(() => new TaxDataViewModel(
					messageBoxService,
					wizardUIService,
					this.SetLock,
					this.Unlock)),
				ViewModelSource.Create(() => new InsuranceDataViewModel(
					messageBoxService,
					hireEvents,
					wizardEvents)),
				ViewModelSource.Create(() => new EducationViewModel(
					messageBoxService)),
				ViewModelSource.Create(() => new QualificationsViewModel(
					messageBoxService)),
				ViewModelSource.Create(() => new EmploymentHistoryViewModel(
					messageBoxService)),
				ViewModelSource.Create(() => new SummaryViewModel(
					empTemplates,
					hireEvents,
					wizardEvents,
					messageBoxService))
			};

			var empWizardModel = new EmpWizardModel(
				pocoPages,
				lazyWizardHrDataStorage,
				kipDictionaryStorage,
				empTemplates,
				wizardEvents,
				empMgr,
				periodMgr,
				this.SetLock, (ISageMessageBoxService)messageBoxService);
			this.addEmplViewModel = ViewModelSource.Create(() => new AddEmployeeViewModel(
				pocoPages,
				empWizardModel,
				lazyHrDataStorage,
				validator,
				reportMgr,
				periodMgr,
				templateMgr,
				messageBoxService,
                this.SafeSetTitle,
				this.closed,
				productName));

			// The opened state is written into the view model, which may set
			// CLoseWithoutSaveAnything.
			this.GetStateOnOpen().Save(this.addEmplViewModel);
			// When that flag is set the DataContext stays empty and the Loaded handler stays
			// attached.
			if (!this.addEmplViewModel.CLoseWithoutSaveAnything)
			{
				this.SetViewModelToDataContext();
			}
		}

		private void SetViewModelToDataContext()
		{
			// Detaching prevents a later Loaded from rebuilding the whole wizard and discarding
			// its state.
			this.Loaded -= this.AddEmployeeControl_Loaded;
			// The view model is registered as the container's IDictionaryRefreshable, so it is
			// what the container returns for that interface.
			this.container.RegisterInstance<IDictionaryRefreshable>(this.addEmplViewModel);
			this.DataContext = this.addEmplViewModel;
		}

		/// <summary>
		/// Hiring an existing employee starts from a fresh state on the identification step with a
		/// minimum employment date. Otherwise the saved state for the id is read.
		/// </summary>
		private IWizardState GetStateOnOpen()
		{
			if (!this.hireExistingEmp)
			{
				return this.dbStateStorage.ReadState(this.EmployeeId);
			}

			var newState = new WizardState();
			newState.SetEmployee(this.EmployeeId);
			newState.SetCurrentTabName(NewEmployeeResources.IdentificationDataStepTitle);
			newState.SetEmploymentDate(DateTime.MinValue);
			newState.SetExistedEmployeeState(true);

			return newState;
		}

		/// <summary>
		/// This handler unsubscribes itself, so it acts on the first SetLock only. It returns true.
		/// </summary>
		private bool AddEmployeeControl_SetLock(int empId)
		{
			this.SetLock -= this.AddEmployeeControl_SetLock;
			this.ChangeWindowId?.Invoke(empId);
			this.EmployeeId = empId;
			// The ?. makes this a no-op when the handler runs before the view model is built, as
			// on first load.
			this.addEmplViewModel?.SaveEmpIdentity(this.EmployeeId, DateTime.MinValue, false);
			return true;
		}

		/// <summary>
		/// The title is set through Dispatcher.Invoke, so it runs on the UI thread and the caller
		/// waits. With no subscribers nothing is invoked.
		/// </summary>
		private void SafeSetTitle(string title)
		{
			if (this.SetTitle != null)
			{
				this.Dispatcher.Invoke(new System.Action(() => this.SetTitle(title)));
			}
		}
	}
}
