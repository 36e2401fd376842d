/*
 * Hosts the collective absence registration screen: it builds the models and the view model for
 * one absence category and makes that view model the control's DataContext. The two-argument
 * constructor sets up exception handling and stores the Unity container. InitializeControl must
 * run next, because it resolves every manager from that container. Later calls from the host
 * window (employee checks, external event changes, closing) are passed on to the view model. Two
 * static helpers list the absence types, either the predefined ones per category or configurable
 * ones read from a dictionary.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.Administration.ApplicationLayer.Dna;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.IndividualLeaves;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using Lorvomex.Common.Dictionaries;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Controls
{
    public partial class CollectiveAbsenceRegistrationControl : UserControl
    {
        /// <summary>
        /// Label passed to AssignHandling when the exception handlers are registered.
        /// </summary>
        private const string _name = "rejestrację nieobecności";
        protected IUnityContainer container;

        #region Fields
        /// <summary>
        /// Assigned only in InitializeControl. OnCloseWindow and DataInstantEventHasChanged use
        /// null-conditional access and tolerate it being unset, but HasEmployee does not.
        /// </summary>
        private CollectiveAbsenceRegistrationViewModel collectiveVM;
        private readonly AppExceptionHandling exceptionHandling;
        private readonly ISageMessageBoxService msgService = new SageMessageBoxServiceBase();
        #endregion

        #region Constructors
        public CollectiveAbsenceRegistrationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before any fields are set.
        /// The same closed handler goes to AppExceptionHandling and, later, to the view model.
        /// </summary>
        public CollectiveAbsenceRegistrationControl(IUnityContainer container, EventHandler closed)
            : this()
        {
            this.closed = closed;

            // AssginamnetHandling
            exceptionHandling = new AppExceptionHandling(closed);
            exceptionHandling.AssignHandling(_name);

            this.container = container;
        }
        #endregion

        /// <summary>
        /// Resolves the managers, picks a model factory and a sub view model from the category
        /// guid, then builds the collective view model. For a guid matching neither branch, model
        /// and subVm stay null and are passed on as such.
        /// </summary>
        public void InitializeControl(string guid, List<EmpDateRanges> ranges)
        {
            #region Initialization
            var eventMgr = container.Resolve<IEventMgr>();
            var eventDefMgr = container.Resolve<IEventDefMgr>();
            var cppEmployeeMgr = container.Resolve<ICppEmployeeMgr>();
            var periodMgr = container.Resolve<IPeriodMgr>();
            var empMgr = container.Resolve<IEmployeeMgr>();
            var workMgr = container.Resolve<IWorkMgr>();
            var infoPlan = container.Resolve<IInfoPlanPracy>();
            var absenceRepo = container.Resolve<IAbsenceStatesRepo>();
            // Builds one HrDataStorage per employee id. IHRMgr is resolved only when the storage
            // asks for it, and its errors are shown in a new message box.
            Func<int, IHrDataStorage> storageFactory = empId => new HrDataStorage(empId, () => container.Resolve<IHRMgr>(), x => new SageMessageBoxServiceBase().ShowError(x));
            var eventsModel = new EventsModel(eventMgr, eventDefMgr, () => container.Resolve<ITimePeriod>(), periodMgr);
            #endregion
            
            var mainFrame = container.Resolve<IMainFrame>();
            // Kept as a factory, not an instance, so the view model can create a fresh absence
            // model whenever it invokes it.
            Func<IAbsenceModel> model = null;
            ICollectiveSubVM subVm = null;
            // Only the predefined types of this category become dictionary elements, keyed by
            // their name and negative id.
            var absenceTypes = GetPredefinedAbsences(guid)
                .Select(x => new DictionaryElement(x.Item1, x.Item2))
                .ToObservableCollection();
            #region Individual views and models creation
            if (guid == "51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A")
            {
                // Each call builds a new CustomModel around its own EventsModel. The shared
                // eventsModel created above is passed only as VacationModel's last argument.
                model = () => new VacationModel(new CustomModel(new EventsModel(eventMgr, eventDefMgr, () => container.Resolve<ITimePeriod>(), periodMgr),
                    storageFactory, empMgr, workMgr, infoPlan, eventDefMgr, container), absenceRepo, storageFactory, eventsModel);
                subVm = ViewModelSource.Create(() => new CollectiveLeavesViewModel(absenceTypes));
            }
            else if (guid == "9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E")
            {
                model = () => new OtherModel(new CustomModel(new EventsModel(eventMgr, eventDefMgr, () => container.Resolve<ITimePeriod>(), periodMgr),
                    storageFactory, empMgr, workMgr, infoPlan, eventDefMgr, container), absenceRepo, storageFactory);
                subVm = ViewModelSource.Create(() => new CollectiveOthersViewModel(absenceTypes));
            }
            #endregion

            // Receives this control, so the view model can call back into the view.
            collectiveVM = ViewModelSource.Create(() => new CollectiveAbsenceRegistrationViewModel(
                guid,
                closed,
                ranges,
                cppEmployeeMgr,
                mainFrame,
                periodMgr,
                model,
                subVm,
                this
            ));

            #region Setting DataContext
            DataContext = collectiveVM;
            #endregion
        }

        /// <summary> ViewModel implements IHasEmployees, which can check if such an employee is in list. </summary>
        /// <param name="empId">Employee's id.</param>
        public bool HasEmployee(int empId) => collectiveVM.HasEmployee(empId);

        #region Window handling
        /// <summary>
        /// Dispatcher.Invoke runs the handler synchronously on the UI thread, so an exception from
        /// SetTitle reaches the caller.
        /// </summary>
        protected void SetWindowTitle(string title)
        {
            if (SetTitle != null)
            {
                // Exception within might get swallowed otherwise
                Dispatcher.Invoke(new Action(() => { SetTitle(title); }));
            }
        }

        public bool CanCloseWindow() => true;

        /// <summary>
        /// Unassigns the handlers registered in the constructor and clears the buttons panel, if
        /// the view model exists.
        /// </summary>
        public void OnCloseWindow()
        {
            exceptionHandling.UnassignHandling();
            collectiveVM?.ButtonsPanel?.Clear();
        }
        #endregion
        #region Events
        public event TitleEventHandler SetTitle;
        private event EventHandler closed;
        #endregion

        /// <summary>Passes event change info from hosting viewmodel.</summary>
        /// <param name="code">This event's code.</param>
        /// <param name="evInstance">Instance of the changed event.</param>
        public void DataInstantEventHasChanged(SigOptCodes code, IEventInstance evInstance) =>
            collectiveVM?.UpdateOnExternalAbsenceChange(code, evInstance);

        /// <summary>
        /// Flattens the configured type names of the matching category, or of all categories when
        /// categoryGuid is null, and the key match ignores case. Ids count down from -1 across the
        /// whole result, so three names give -1, -2 and -3. The flag is always false.
        /// </summary>
        public static IEnumerable<Tuple<string, int, bool>> GetPredefinedAbsences(string categoryGuid = null)
        {
            int i = -1;
            return AbsenceConfiguration.CategoryGuidToPredefinedTypes
                .Where(x => categoryGuid == null || string.Equals(x.Key, categoryGuid, StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Value.Select(y => new Tuple<string, int, bool>(y, i--, false)));
        }

        /// <summary>
        /// For each dictionary element whose GuidId matches (or all of them when categoryGuid is
        /// null), collects the absence settings of its ValueId and keeps the configurable ones.
        /// Each yields its name, its id cast to int, and true when flagi1 has the 32768 bit set;
        /// flagi1 = 32769, for example, gives true.
        /// </summary>
        public static IEnumerable<Tuple<string, int, bool>> GetCustomAbsences(
            KipDictionary absenceCategoryDict, IEventDefMgr eventDefMgr, string categoryGuid = null)
        {
            return absenceCategoryDict.Elements
                .Where(x => categoryGuid is null || string.Equals(categoryGuid, x.GuidId?.ToString(), StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => eventDefMgr.GetAbsenceSettingForCategory(x.ValueId))
                .Where(x => x.isAbsenceConfigurable)
                .Select(x => new Tuple<string, int, bool>(x.nazwa, (int)x.id, (x.flagi1 & 32768) == 32768))
            ;
        }
    }
}
