/*
 * Hosts one absence-entry form at a time inside a window and swaps it when the user picks another
 * absence. The caller runs `SetParams` (and `SetEditAbsence` when editing), then
 * `InitializeControl`. `InitializeControl` resolves services from the Unity container, loads the
 * category dictionary and picks a factory by category id to build the sub-view model. That
 * sub-view model goes into an `AbsenceRegistrationViewModel` set as `DataContext`.
 * `OnAbsenceChanged` rebuilds the sub-view model for the chosen absence and carries over the
 * selected employee. When the control was opened on the all-absences list, finishing or cancelling
 * a form restores that list. Absence lists are cached per category in
 * `_CategoryGuidToAbsenceTypes`.
 */
using DevExpress.Mvvm.POCO;
using Prism.Properties;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.Dictionary;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Helpers;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Data;
using PrilaDex.Payroll.Interfaces.Enums;
using Lorvomex.Common.Dictionaries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Controls
{
    /// <summary>
    /// Interaction logic for AbsenceRegistrationControl.xaml
    /// </summary>
    public partial class AbsenceRegistrationControl : UserControl
    {
        /// <summary>
        /// Passed to `AssignHandling` in the container constructor to label this control's error
        /// handling.
        /// </summary>
        private const string _Name = "rejestrację nieobecności";

        /// <summary>
        /// Built around the window's close callback; its `ClosedCalledOnError` flag lets
        /// `CanCloseWindow` skip the exit question.
        /// </summary>
        private readonly AppExceptionHandling _ExceptionHandling;
        private readonly PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService _MsgService = new SageMessageBoxServiceBase();

        protected Unity.IUnityContainer Container;
        protected string WindowTitlePrefix;

        /// <summary>
        /// The form currently shown; it is replaced whenever the user switches absence, and
        /// `OnAbsenceChanged` is subscribed to this instance only.
        /// </summary>
        private BaseAbsenceViewModel _CurrentAbsenceSubViewModel;
        /// <summary>
        /// Non-null only when the control was opened with category -1, so the list form can be
        /// restored after a form picked from it closes.
        /// </summary>
        private BaseAbsenceViewModel _AllAbsencesSubViewModel;
        private IEventsModel _EvModel;
        /// <summary>
        /// Carries category, employee and instance id from `SetParams` and `SetEditAbsence` into
        /// the view model factories.
        /// </summary>
        private BasicAbsenceData _AbsenceToEdit = new BasicAbsenceData();
        private PrilaDex.Payroll.Interfaces.Business.IEventDefMgr _EventDefMgr;
        private KipDictionary _AbsenceCategoryDict;
        private bool _FromCalendar;
        /// <summary>
        /// Kept only when opened from the calendar; otherwise null, and the factories then pass
        /// null dates.
        /// </summary>
        private List<DateRange> _SelectedDates;
        private string _SelectedAbsenceType;
        /// <summary>
        /// Cache keyed by the lower-cased category GUID, or "all" for every category, holding the
        /// predefined entries followed by the custom ones from `GetAbsencesNamesAndIds`.
        /// </summary>
        private Dictionary<string, Tuple<string, int, bool>[]> _CategoryGuidToAbsenceTypes = new Dictionary<string, Tuple<string, int, bool>[]>();
        /// <summary>
        /// Handed to every sub-view model and to the exception handling so they can close the host
        /// window.
        /// </summary>
        private event EventHandler _Closed;

        public event WindowAbsenceListEvent OpenAbsenceListWindow;
        public event TitleEventHandler SetTitle;
        /// <summary>
        /// Fall back to 0 or an empty array until `InitializeControl` has created a form.
        /// </summary>
        public int EmpId => _CurrentAbsenceSubViewModel?.EmpId ?? 0;
        public int HrCompId => _CurrentAbsenceSubViewModel?.HrCompId ?? 0;
        public int[] EventIds => _CurrentAbsenceSubViewModel?.EventIds ?? System.Array.Empty<int>();
        /// <summary>
        /// True when an existing absence instance is being edited rather than a new one registered.
        /// </summary>
        public bool HasIdInst => _AbsenceToEdit.IsEdit;
        public long GetIdPrac => _AbsenceToEdit.EmpId;

        public AbsenceRegistrationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so `InitializeComponent` runs before the
        /// handling and the container are set.
        /// </summary>
        public AbsenceRegistrationControl(Unity.IUnityContainer container, EventHandler closed) : this()
        {
            _Closed = closed;

            _ExceptionHandling = new AppExceptionHandling(closed);
            _ExceptionHandling.AssignHandling(_Name);

            this.Container = container;
        }

        /// <summary>
        /// Only the first employee id is used; a null or empty list leaves the employee id at 0, so
        /// no employee is preselected.
        /// </summary>
        public void SetParams(int categoryId, List<int> empIds, bool fromCalendar, List<DateRange> selectedDates, string absenceType)
        {
            _AbsenceToEdit.CategoryId = categoryId;
            _AbsenceToEdit.EmpId = empIds?.FirstOrDefault() ?? 0;
            _FromCalendar = fromCalendar;
            // Dates from any other source are dropped, so forms start without a preset range.
            _SelectedDates = fromCalendar ? selectedDates : null;
            _SelectedAbsenceType = absenceType;
        }

        /// <summary>
        /// Must run before `InitializeControl`, because each factory reads the instance id when it
        /// picks between the new and the edit constructors.
        /// </summary>
        public void SetEditAbsence(long idInst)
        {
            _AbsenceToEdit.InstanceId = idInst;
            SetWindowTitle("Edycja nieobecności");
        }

        /// <summary>
        /// Call this once, after SetParams and SetEditAbsence: it builds the form of the category,
        /// or of the absence to edit, and the window's view model around it.
        /// </summary>
        public void InitializeControl()
        {
            // The category dictionary must be loaded before `CreateAbsenceViewModel`, because
            // `GetDictElementId` and `CreateCustomAbsences` search it.
            _EvModel = Container.Resolve<IEventsModel>();
            _EventDefMgr = Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IEventDefMgr>();
            _AbsenceCategoryDict = new KipDictionaryDbStorage().Read(DictionaryName.KategorieNieobecnosci);

            _CurrentAbsenceSubViewModel = CreateAbsenceViewModel(_AbsenceToEdit.CategoryId);
            // Opened for all absences, the list is the first form, and the forms picked on it
            // return to it.
            _AllAbsencesSubViewModel = _CurrentAbsenceSubViewModel as AllAbsencesViewModel;
            // Switching absence on the first form rebuilds the form through `OnAbsenceChanged`.
            _CurrentAbsenceSubViewModel.AbsenceChanged += new EventHandler<string>(OnAbsenceChanged);

            // The outer view model receives `SetWindowTitle`, so sub-forms can retitle the window.
            DataContext = ViewModelSource.Create(() => new AbsenceRegistrationViewModel(SetWindowTitle, _CurrentAbsenceSubViewModel,
                Container.Resolve<System.Windows.Interop.IWin32Window>()));
        }

        /// <summary>
        /// `Dispatcher.Invoke` runs the handler synchronously on the UI thread, so callers on other
        /// threads can retitle safely; without subscribers nothing happens.
        /// </summary>
        protected void SetWindowTitle(string title)
        {
            if (SetTitle != null)
            {
                this.Dispatcher.Invoke(() => SetTitle.Invoke(title));
            }
        }

        /// <summary>
        /// The prefix is joined with a single space; a null prefix yields " " + title.
        /// </summary>
        protected void SetWindowTitleWithDefaultPrefix(string title)
        {
            if (SetTitle != null)
            {
                this.Dispatcher.Invoke(() => SetTitle.Invoke(WindowTitlePrefix + " " + title));
            }
        }

        /// <summary>
        /// Returns true without asking after an error-triggered close or when the form's own panel
        /// closed it. Otherwise the user is asked, and only Yes allows closing. If the check
        /// throws, the error is handled and closing is allowed so the window cannot get stuck.
        /// </summary>
        public bool CanCloseWindow()
        {
            if (_ExceptionHandling.ClosedCalledOnError) return true;

            try
            {
                if (!_CurrentAbsenceSubViewModel.IsClosedFromPanel)
                {
                    if (_MsgService.ShowQuestion("Czy chcesz wyjść?", System.Windows.MessageBoxResult.Yes) == System.Windows.MessageBoxResult.Yes)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                _ExceptionHandling.HandleException(ex, nameof(CanCloseWindow));
                return true;
            }
        }

        /// <summary>
        /// Releases the error handling registered in the constructor and clears the current form's
        /// buttons panel; both calls tolerate a form that was never created.
        /// </summary>
        public void OnCloseWindow()
        {
            _ExceptionHandling.UnassignHandling();
            _CurrentAbsenceSubViewModel?.ButtonsPanel?.Clear();
        }

        /// <summary>
        /// Maps category ids to factories; -1 opens the all-absences list and any id not in the map
        /// is treated as a custom category. Index initializers assign rather than add, so GUIDs
        /// that resolve to the same id do not throw. For example, two GUIDs missing from the
        /// dictionary both give 0, and the later factory wins.
        /// </summary>
        protected BaseAbsenceViewModel CreateAbsenceViewModel(int categoryId)
        {
            var fOpen = new Dictionary<int, Func<BaseAbsenceViewModel>>()
            {
                [-1] = CreateAllAbsencesViewModel,
                [GetDictElementId("51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A")] = CreateHolidayAbsenceViewModel,
                [GetDictElementId("832354CD-7572-471B-9A42-702CFCF1B625")] = CreateSickLeavesViewModel,
                [GetDictElementId("DEB5656A-7CD2-4885-A9AD-758459033BF9")] = CreateParentalAbsencesViewModel,
                [GetDictElementId("9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E")] = CreateOtherAbsencesViewModel,
            };

            if (!fOpen.TryGetValue(categoryId, out var createFunc))
            {
                return CreateCustomAbsences(categoryId);
            }

            return createFunc();
        }

        private AllAbsencesViewModel CreateAllAbsencesViewModel()
        {
            // Each factory builds its own employee selector, so the title-refresh handler is
            // hooked to every form.
            var selectEmpVM = CreateSelectEmpViewModel();

            // An employee passed through `SetParams` is preselected; the stored long id is cast to
            // int for the lookup.
            if (_AbsenceToEdit.EmpId > 0)
            {
                var empMgr = this.Container.Resolve<IEmployeeMgr>();
                var empData = empMgr.GetEmployeeById((int)_AbsenceToEdit.EmpId);
                selectEmpVM.SetEmployee(empData);
            }

            return ViewModelSource.Create(() =>
                new AllAbsencesViewModel(selectEmpVM, OpenAbsenceListWindow, _Closed, GetAbsencesNamesAndIds(null)));            
        }

        /// <summary>
        /// If <paramref name="categoryId"/> does not match a predefined category, an absence of that custom category is created.
        /// </summary>
        /// <param name="categoryId">Category type of passed absence.</param>
        /// <returns>Absence of custom type.</returns>
        private BaseAbsenceViewModel CreateCustomAbsences(int categoryId)
        {
            // `categoryId` must exist in the category dictionary; `First` throws
            // `InvalidOperationException` otherwise. The GUID selects the absence list and the
            // value becomes the form's category name.
            var guid = _AbsenceCategoryDict.Elements.First(x => x.ValueId == categoryId).GuidId.ToString();
            var catName = _AbsenceCategoryDict.Elements.First(x => x.ValueId == categoryId).Value;
            var empMgr = Container.Resolve<IEmployeeMgr>();
            var workMgr = Container.Resolve<IWorkMgr>();
            var infoPlanPracy = Container.Resolve<IInfoPlanPracy>();
            var cppElement = Container.Resolve<ICppElementMgr>();
            var elementMgr = Container.Resolve<IElementMgr>();
            var statesRepo = Container.Resolve<IAbsenceStatesRepo>();
            var cppHrValue = Container.Resolve<ICppHrValue>();
            var periodMgr = Container.Resolve<IPeriodMgr>();
            var eventDefMgr = Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IEventDefMgr>();

            var selectEmpVM = CreateSelectEmpViewModel();
            if (_AbsenceToEdit.EmpId > 0)
            {
                selectEmpVM.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById((int)_AbsenceToEdit.EmpId));
            }

            // Creates HR data storage per employee id. It resolves the HR manager only when needed
            // and reports storage errors in a message box.
            Func<int, IHrDataStorage> factory = (empId) => new HrDataStorage(empId,
                () => Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>(),
                (x) => _MsgService.ShowError(x));

            var customModel = new CustomModel(_EvModel, factory, empMgr, workMgr, infoPlanPracy, eventDefMgr, Container);
            var mainFrame = Container.Resolve<IMainFrame>();
            var hrDataModel = new CustomHrDataModel(_EventDefMgr, elementMgr, factory, statesRepo, _EvModel, periodMgr);
            var hrDataViewModel = ViewModelSource.Create(() => new CustomAbsenceHrDataViewModel(hrDataModel, cppHrValue));
            // Registers this form's HR data view model as `IDictionaryRefreshable` in the shared
            // container, so later resolutions get the most recently created custom form.
            Container.RegisterInstance<IDictionaryRefreshable>(hrDataViewModel);
            // Custom forms receive only the first selected date range, or null when there is none.
            var dates = _SelectedDates?.FirstOrDefault();
            // New entries get the preset date range and the work manager, while edits get the
            // instance id instead.
            if (!_AbsenceToEdit.IsEdit)
            {
                return ViewModelSource.Create(() => new CustomAbsencesViewModel(catName, selectEmpVM, OpenAbsenceListWindow,
                    customModel, mainFrame, dates, workMgr, _Closed, GetAbsencesNamesAndIds(guid), hrDataViewModel));
            }
            else
            {
                return ViewModelSource.Create(() => new CustomAbsencesViewModel(catName, selectEmpVM, OpenAbsenceListWindow,
                    customModel, (int)_AbsenceToEdit.InstanceId, mainFrame, _Closed, GetAbsencesNamesAndIds(guid), hrDataViewModel));
            }
        }

        private BaseAbsenceViewModel CreateParentalAbsencesViewModel()
        {
            var empMgr = Container.Resolve<IEmployeeMgr>();
            var templateMgr = Container.Resolve<ITemplateMgr>();
            var stateRepo = Container.Resolve<IAbsenceStatesRepo>();
            var reportMgr = Container.Resolve<IReportMgr>();
            var selectEmpVM = CreateSelectEmpViewModel();

            if (_AbsenceToEdit.EmpId > 0)
            {
                selectEmpVM.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById((int)_AbsenceToEdit.EmpId));
            }
            // Unlike the other factories, the instance id is passed here on both paths; for a new
            // absence it is whatever `_AbsenceToEdit` holds.
            var dates = _SelectedDates?.FirstOrDefault();

            return ViewModelSource.Create(() => new ParentalAbsencesViewModel(Container, selectEmpVM, OpenAbsenceListWindow,
                new KipDictionaryDbStorage(null, null), _EvModel, (int)_AbsenceToEdit.InstanceId, dates, _Closed, GetAbsencesNamesAndIds("DEB5656A-7CD2-4885-A9AD-758459033BF9")));
        }

        private BaseAbsenceViewModel CreateHolidayAbsenceViewModel()
        {
            var empMgr = Container.Resolve<IEmployeeMgr>();
            var statesRepo = Container.Resolve<IAbsenceStatesRepo>();
            var workMgr = Container.Resolve<IWorkMgr>();
            var infoPlanPracy = Container.Resolve<IInfoPlanPracy>();
            var eventDefMgr = Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IEventDefMgr>();
            // The vacation model gets its own `EventsModel`, built from container services, in
            // addition to the shared `_EvModel` used inside `CustomModel`.
            var eventModel = new EventsModel(Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IEventMgr>(), eventDefMgr, () => Container.Resolve<ITimePeriod>(), Container.Resolve<IPeriodMgr>());
            var selectEmpVM = CreateSelectEmpViewModel();

            if (_AbsenceToEdit.EmpId > 0)
            {
                selectEmpVM.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById((int)_AbsenceToEdit.EmpId));
            }

            Func<int, IHrDataStorage> factory = (empId) => new HrDataStorage(empId,
                () => Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>(),
                (x) => _MsgService.ShowError(x));
            var customModel = new CustomModel(_EvModel, factory, empMgr, workMgr, infoPlanPracy, eventDefMgr, Container);
            var vacationModel = new VacationModel(customModel, statesRepo, factory, eventModel);
            var kipDict = new KipDictionaryDbStorage();
            var mainFrame = Container.Resolve<IMainFrame>();

            // Only new holiday entries receive the whole list of calendar ranges and the absence
            // type preset by `SetParams`.
            if (!_AbsenceToEdit.IsEdit)
            {
                return ViewModelSource.Create(() => new AbsenceViewModel(selectEmpVM, OpenAbsenceListWindow,
                  vacationModel, kipDict, mainFrame, this._SelectedDates, _Closed, GetAbsencesNamesAndIds("51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A"),
                    _SelectedAbsenceType));
            }
            else
            {
                return ViewModelSource.Create(() => new AbsenceViewModel(selectEmpVM, OpenAbsenceListWindow,
                    vacationModel, kipDict, (int)_AbsenceToEdit.InstanceId, mainFrame, _Closed, GetAbsencesNamesAndIds("51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A")));
            }
        }

        private BaseAbsenceViewModel CreateOtherAbsencesViewModel()
        {
            var empMgr = Container.Resolve<IEmployeeMgr>();
            var statesRepo = Container.Resolve<IAbsenceStatesRepo>();
            var workMgr = Container.Resolve<IWorkMgr>();
            var infoPlanPracy = Container.Resolve<IInfoPlanPracy>();
            var eventDefMgr = Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IEventDefMgr>();
            var selectEmpVM = CreateSelectEmpViewModel();

            if (_AbsenceToEdit.EmpId > 0)
            {
                selectEmpVM.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById((int)_AbsenceToEdit.EmpId));
            }

            Func<int, IHrDataStorage> factory = (empId) => new HrDataStorage(empId,
                () => Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>(),
                (x) => _MsgService.ShowError(x));
            var customModel = new CustomModel(_EvModel, factory, empMgr, workMgr, infoPlanPracy, eventDefMgr, Container);
            var otherModel = new OtherModel(customModel, statesRepo, factory);
            var mainFrame = Container.Resolve<IMainFrame>();
            // Other absences receive all selected ranges, not just the first.
            var dates = _SelectedDates;

            if (!_AbsenceToEdit.IsEdit)
            {
                return ViewModelSource.Create(() => new OtherAbsencesViewModel(selectEmpVM, OpenAbsenceListWindow,
                    otherModel, mainFrame, dates, workMgr, _Closed, GetAbsencesNamesAndIds("9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E"), Container));
            }
            else
            {
                return ViewModelSource.Create(() => new OtherAbsencesViewModel(selectEmpVM, OpenAbsenceListWindow,
                   otherModel, (int)_AbsenceToEdit.InstanceId, mainFrame, _Closed, GetAbsencesNamesAndIds("9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E"),
                   Container));
            }
        }

        private BaseAbsenceViewModel CreateSickLeavesViewModel()
        {
            var empMgr = Container.Resolve<IEmployeeMgr>();
            var hrMgr = Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>();
            var periodMgr = Container.Resolve<IPeriodMgr>();
            var statesRepo = Container.Resolve<IAbsenceStatesRepo>();
            var reportMgr = Container.Resolve<IReportMgr>();
            var pracownikiServis = Container.Resolve<IEzlaRepository>();
            var selectEmpVm = CreateSelectEmpViewModel();

            if (_AbsenceToEdit.EmpId > 0)
            {
                selectEmpVm.SetEmployee(Container.Resolve<IEmployeeMgr>().GetEmployeeById((int)_AbsenceToEdit.EmpId));
            }

            var kipDict = new KipDictionaryDbStorage();

            Func<int, IHrDataStorage> factory = (empId) => new HrDataStorage(empId,
               () => Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>(),
               (x) => _MsgService.ShowError(x));
            // Builds HR component storage for one employee, component and date range. It is needed
            // only on the edit path, where the form loads the stored component.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory = (empId, compId, range) =>
                new HrComponentStorage(Container.Resolve<PrilaDex.Payroll.Interfaces.Business.IHRMgr>(), empId, compId, range, (x) => _MsgService.ShowError(x));
            var sickLeavesModel = new SickLeavesModel(_EvModel, factory, kipDict, hrMgr, statesRepo, empMgr,
                periodMgr, reportMgr, pracownikiServis);

            // A new sick leave starts from the first selected range, or null.
            var dates = _SelectedDates?.FirstOrDefault();

            if (!_AbsenceToEdit.IsEdit)
            {
                return ViewModelSource.Create(() => new SickLeavesViewModel(_Closed, selectEmpVm, sickLeavesModel, OpenAbsenceListWindow,
                    dates, GetAbsencesNamesAndIds("832354CD-7572-471B-9A42-702CFCF1B625")));
            }
            else
            {
                return ViewModelSource.Create(() => new SickLeavesViewModel(_Closed, selectEmpVm, sickLeavesModel, OpenAbsenceListWindow,
                    componentFactory, (int)_AbsenceToEdit.InstanceId, GetAbsencesNamesAndIds("832354CD-7572-471B-9A42-702CFCF1B625")));
            }
        }

        /// <summary>
        /// Rebuilds the form for the absence chosen on the current one. A null name is ignored.
        /// </summary>
        private void OnAbsenceChanged(object sender, string absenceName)
        {
            if (absenceName == null) return;

            // Only cached category lists are searched, skipping the "all" entry. If no list
            // contains the name, the default pair gives a null GUID, which `GetDictElementId`
            // turns into id 0.
            var categoryGuid = _CategoryGuidToAbsenceTypes
                .Where(x => !string.Equals("all", x.Key))
                .FirstOrDefault(x => x.Value.Any(y => y.Item1 == absenceName)).Key;
            var catId = GetDictElementId(categoryGuid);

            // Unsubscribes before replacing the form so the old one can no longer trigger a
            // switch. A new delegate removes the old one because delegates compare by target and
            // method.
            _CurrentAbsenceSubViewModel.AbsenceChanged -= new EventHandler<string>(OnAbsenceChanged);
            // Detaches the old form's button actions when running inside the all-absences list,
            // before they are rebound on the new form.
            if (_AllAbsencesSubViewModel != null)
            {
                _CurrentAbsenceSubViewModel.ButtonsPanel.ClearForNewAbsence = null;
                _CurrentAbsenceSubViewModel.ButtonsPanel.Cancel = null;
            }

            // Captured before the replacement so the same employee stays selected on the new form.
            var empData = _CurrentAbsenceSubViewModel.SelectEmpVM.SelectedEmployee;

            // Names found among the predefined types of any category go through the category
            // factories. Every other name is built as a custom category.
            var isUnnionAbsence = PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.AbsenceConfiguration.CategoryGuidToPredefinedTypes
                .Any(x => x.Value.Contains(absenceName));

            _CurrentAbsenceSubViewModel = isUnnionAbsence ? CreateAbsenceViewModel(catId) : CreateCustomAbsences(catId);
            _CurrentAbsenceSubViewModel.SelectEmpVM.SetEmployee(empData);
            // The employee is set first, then the chosen absence is preselected on the new form.
            _CurrentAbsenceSubViewModel.SetSelectedAbsence(absenceName);
            _CurrentAbsenceSubViewModel.AbsenceChanged += new EventHandler<string>(OnAbsenceChanged);

            // Inside the all-absences list, finishing or cancelling the new form brings the list
            // back.
            if (_AllAbsencesSubViewModel != null)
            {
                _CurrentAbsenceSubViewModel.ButtonsPanel.ClearForNewAbsence += ClearForNewAbsence_AllAbsences;
                _CurrentAbsenceSubViewModel.ButtonsPanel.Cancel += ClearForNewAbsence_AllAbsences;
            }

            (this.DataContext as AbsenceRegistrationViewModel).AbsenceViewModel = _CurrentAbsenceSubViewModel;
        }

        /// <summary>
        /// Restores the all-absences list after a form picked from it finishes or is cancelled. It
        /// detaches the current form's handlers first so that form cannot fire again.
        /// </summary>
        private void ClearForNewAbsence_AllAbsences()
        {
            _CurrentAbsenceSubViewModel.ButtonsPanel.ClearForNewAbsence -= ClearForNewAbsence_AllAbsences;
            _CurrentAbsenceSubViewModel.ButtonsPanel.Cancel -= ClearForNewAbsence_AllAbsences;

            _CurrentAbsenceSubViewModel.AbsenceChanged -= new EventHandler<string>(OnAbsenceChanged);

            // Copies the employee chosen on the form back to the list and clears its type
            // selection so the list starts fresh.
            _AllAbsencesSubViewModel.SelectEmpVM.SetEmployee(this._CurrentAbsenceSubViewModel.SelectEmpVM.SelectedEmployee);
            _AllAbsencesSubViewModel.SelectedAbsenceType = null;

            // The handler was removed when the list was left; removing before adding guarantees
            // exactly one subscription either way.
            _AllAbsencesSubViewModel.AbsenceChanged -= new EventHandler<string>(OnAbsenceChanged);
            _AllAbsencesSubViewModel.AbsenceChanged += new EventHandler<string>(OnAbsenceChanged);

            _CurrentAbsenceSubViewModel = _AllAbsencesSubViewModel;

            (this.DataContext as AbsenceRegistrationViewModel).AbsenceViewModel = _CurrentAbsenceSubViewModel;
        }

        #region EmployeeSelectionViewModel handling

        /// <summary>
        /// The selector's selection event is hooked here, so every form created by this control
        /// keeps the window title in step with the employee.
        /// </summary>
        private SelectEmployeeViewmodel CreateSelectEmpViewModel()
        {
            var cppEmpMgr = Container.Resolve<ICppEmployeeMgr>();
            var selectEmpVM = ViewModelSource.Create(() => new SelectEmployeeViewmodel(cppEmpMgr));
            selectEmpVM.EmployeeSelectionChanged += EmployeeViewModel_EmployeeSelectionChanged;

            return selectEmpVM;
        }

        private void EmployeeViewModel_EmployeeSelectionChanged(object sender, EventArgs e)
        {
            if (sender is SelectEmployeeViewmodel selectEmpViewModel)
            {
                // Builds "- Surname Name1" for a selected employee, or an empty suffix when the
                // selection is cleared.
                string empName = selectEmpViewModel.SelectedEmployee != null ? "- " + selectEmpViewModel.SelectedEmployee.Surname + " " + selectEmpViewModel.SelectedEmployee.Name1 : string.Empty;
                SetWindowTitleWithDefaultPrefix(empName);
            }
        }

        #endregion
        /// <summary>
        /// Compares GUIDs as strings ignoring case; elements without a GUID compare as empty. A
        /// missing or null GUID returns 0.
        /// </summary>
        private int GetDictElementId(string guid)
        {
            return this._AbsenceCategoryDict.Elements.FirstOrDefault(x => (x.GuidId?.ToString() ?? string.Empty)
                .Equals(guid, System.StringComparison.OrdinalIgnoreCase))?.ValueId ?? 0;
        }

        /// <summary>
        /// A null GUID means every category and is cached under "all". Keys are lower-cased, so the
        /// same GUID in any casing hits one entry. The first call per category builds the list, and
        /// later calls return the same array.
        /// </summary>
        private Tuple<string, int, bool>[] GetAbsencesNamesAndIds(string categoryGuid = null)
        {
            var guid = (categoryGuid ?? "all").ToLower();
            if (_CategoryGuidToAbsenceTypes.TryGetValue(guid, out var cachedAbsences))
            {
                return cachedAbsences;
            }

            // The GUID is passed on in its given casing, or as null for all categories.
            var predefinedAbsences = CollectiveAbsenceRegistrationControl.GetPredefinedAbsences(categoryGuid);

            var customAbsences = CollectiveAbsenceRegistrationControl.GetCustomAbsences(_AbsenceCategoryDict,
                _EventDefMgr, categoryGuid);

            _CategoryGuidToAbsenceTypes[guid] = predefinedAbsences.Concat(customAbsences).ToArray();

            return _CategoryGuidToAbsenceTypes[guid];
        }

        /// <summary>
        /// External HR data changes are forwarded to the form currently shown; before
        /// `InitializeControl` they are ignored.
        /// </summary>
        public void DataHrHasChanged(SigOptCodes code, IHRValue hrValue, bool isExternal)
        {
            _CurrentAbsenceSubViewModel?.UpdateOnExternalHrDataChange(code, hrValue, isExternal);
        }

        /// <summary>
        /// External changes to absence instances go to the current form only; a form replaced
        /// earlier no longer receives them.
        /// </summary>
        public void DataInstantEventHasChanged(SigOptCodes code, IEventInstance evInstance)
        {
            _CurrentAbsenceSubViewModel?.UpdateOnExternalAbsenceChange(code, evInstance);
        }
    }
}
