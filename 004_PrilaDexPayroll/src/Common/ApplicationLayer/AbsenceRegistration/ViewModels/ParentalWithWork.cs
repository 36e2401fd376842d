/*
 * Registers parental leave combined with work: it assembles a child-data view model, a date-range
 * selector, working-time templates and a parental application view model. Validation, saving,
 * confirming and removal are passed to ParentalWithWorkModel using the selected dates, child and
 * working time. The constructor wires these parts, loads any existing event through
 * ReadDataFromEvent, and subscribes to date changes only after that first load. Date edits and
 * employee switches re-read the application. CanSave writes error or warning text back into the
 * date selector and keeps a warning that SaveEvents returns when the model gives no message of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Infrastructure;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Parameters.Settings;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.MaternityAndParental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.BusinessLayer;
using System.Collections.ObjectModel;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class ParentalWithWork: IParentalModel
    {
        /// <summary>
        /// Used to resolve IHRMgr and IAbsenceStatesRepo, and passed on to the application view
        /// model and the application model when the employee changes.
        /// </summary>
        protected IUnityContainer container;
        private ITemplateMgr tempMgr;
        private IKipDictionaryStorage dictionaryStorage;
        readonly IReportMgr reportMgr;

        /// <summary>
        /// Shows errors reported by the HR data and component storages created in the constructor
        /// and in GetSummaryTable.
        /// </summary>
        private readonly SageMessageBoxServiceBase msgService = new SageMessageBoxServiceBase();

        /// <summary>
        /// Holds the same instance as AnotherTypeViewModel, kept with its concrete type for
        /// reading, saving and clearing the application.
        /// </summary>
        private ParentalApplication parentalApplication;

        //Modele
        private ApplicationModel applicationModel;
        private ParentalWithWorkModel parentalWithWorkModel;

        /// <summary>
        /// Is false while no application view model exists; onExpandedApplicationChanged raises the
        /// change notification, since this property has no setter.
        /// </summary>
        public virtual bool IsApplicationVisible => parentalApplication?.IsExpandedApplication ?? false;

        public virtual IParentalAdditionalModel AnotherTypeViewModel { get ; set ; }
        /// <summary>
        /// When true, DateRangeChanging stops re-reading the application. SaveEvents sets it on
        /// success, and Clear resets it.
        /// </summary>
        public virtual bool IsSaved { get; set; }

        private int idEmployee;
        /// <summary>
        /// Holds the last warning from CanSave, and only when the model flagged a warning.
        /// SaveEvents uses it as the message when the model returns none.
        /// </summary>
        private string warningOnSave = string.Empty;

        /// <summary>
        /// Callback run by DateRangeChanging when an existing event has been changed and still
        /// passes CanSave.
        /// </summary>
        private Action absenceEdited;

        /// <summary>
        /// Column setup for the summary table, keyed by SummaryDisplayColumns cast to int. Each
        /// entry sets whether the column is enabled, its header text, and optionally its width and
        /// money formatting. The collection initializer calls Add, so a duplicate key would throw
        /// ArgumentException when an instance is constructed.
        /// </summary>
        private Dictionary<int, SummaryColDisplayConfig> summaryAttrs = new Dictionary<int, SummaryColDisplayConfig>()
        {
			//IsVisibleInShortVersion - atrbuty które sa wyświetlane w wersji krotkiej raportu
            {(int)SummaryDisplayColumns.ATRunkOtrzymywan, new SummaryColDisplayConfig{IsColEnabled = false,
                                                                                        IsVisibleInShortVersion = true,
                                                                                        StrColName = "Tytuł zasiłku"}},
            {(int)SummaryDisplayColumns.ATprocenty, new SummaryColDisplayConfig{IsColEnabled = true,
                                                                                    IsVisibleInShortVersion = true,
                                                                                    StrColName = "Procent zasiłku",
                                                                                    IsMoneyIfDoubleValue = false } },
            {(int)SummaryDisplayColumns.ATdefinicjaEtyt, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Wymiar czasu pracy podczas nieobecności",
               IsMoneyIfDoubleValue = false,
               InitialWidth = 120d
            } },
            {(int)SummaryDisplayColumns.ATilosc, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Liczba dni zasiłku",
                IsMoneyIfDoubleValue = false

            } },
             {(int)SummaryDisplayColumns.ATppNadRyczN, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "(UP) podstawa za dzień",

            } },
              {(int)SummaryDisplayColumns.ATpodstawaDniowkiZaDzienUcp, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "(UCP) podstawa za dzień",

            } },
             {(int)SummaryDisplayColumns.ATpodstawaDniowki, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Podstawa za dzień",

            } },
            {(int)SummaryDisplayColumns.ATstawkaZaDzien, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Stawka za dzień zwolnienia",

            } },
             {(int)SummaryDisplayColumns.ATzasilekBrutto, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Kwota brutto zasiłku",

            } },
             {(int)SummaryDisplayColumns.ATpotracenieZasilekNalezny, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Potrącenie wynagrodzenia za zasiłek",
                InitialWidth = 100d

            } },
          {(int)SummaryDisplayColumns.ATkodRSA, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Kod RSA",

            } },
           {(int)SummaryDisplayColumns.ATdochodZaPoprzDzienP, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Wynagrodzenie/przychód za",

            } },
            {(int)SummaryDisplayColumns.ATdochodPrzec, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Wynagrodzenie/przychód przeciętne",
                InitialWidth = 100d

            } }, {(int)SummaryDisplayColumns.ATimieDzieciecia, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Imię dziecka",

            } },{(int)SummaryDisplayColumns.ATkodTypuNieobec, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Nazwisko dziecka",

            } },
            {(int)SummaryDisplayColumns.ATwynTerminNast, new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Data urodzenia dziecka",

            } }
        };

        /// <summary>
        /// Is always true, but GetSummaryTable can still return null when the dates or the employee
        /// id are missing.
        /// </summary>
        public bool HasSummaryTable => true;

        public virtual SelectChildViewmodel SelectChildVM { get; set; }

        public virtual DateRangeWithSelector SelectDateVM { get; set; }

        /// <summary>
        /// Stays null when the template manager returns no templates; otherwise it holds them
        /// ordered by Name.
        /// </summary>
        public virtual ObservableCollection<ITemplate> WorkingTimes { get; set; }

        /// <summary>
        /// CanSave requires a selected working time. Whether one is selected is also passed as the
        /// last flag to ReadApplication in DateRangeChanging and ChangeEmp.
        /// </summary>
        public virtual ITemplate SelectedWorkingTime { get; set; }

        public ParentalWithWork(int idEmpl, bool isSaved, IKipDictionaryStorage dictStorage, ITemplateMgr tempMgr, IEventsModel eventsModel, IEventMgr eventMgr, IUnityContainer container,
            IReportMgr reportMgr,
            IEventInstance eventInstance, DateRange selectedRange, Action absenceEdited)
        {
            this.idEmployee = idEmpl;
            this.container = container;
            this.tempMgr = tempMgr;
            this.dictionaryStorage = dictStorage;
            this.absenceEdited = absenceEdited;
            this.reportMgr = reportMgr;

            // The application model gets a factory that builds an HrDataStorage for any employee
            // id. IHRMgr is resolved inside that factory each time it runs, and storage errors go
            // to msgService.
            applicationModel = new ApplicationModel(employee_id=> new HrDataStorage(employee_id, () => container.Resolve<IHRMgr>(), x => msgService.ShowError(x)), container.Resolve<IHRMgr>(), idEmployee);
            // The same proxy is stored in both places, so CanSave's
            // AnotherTypeViewModel.CanBeSaved check covers the application that Save writes.
            // ViewModelSource.Create builds a DevExpress POCO proxy whose virtual properties raise
            // change notifications.
            AnotherTypeViewModel = parentalApplication = ViewModelSource.Create(() => new ParentalApplication(dictionaryStorage, applicationModel, eventInstance, eventsModel));
            // The model gets this unsorted list, which may be null; only the bound WorkingTimes
            // copy is sorted.
            var workingTimes = ((ITemplateMgrUnsafe)tempMgr).GetTemplateByClass((int)eKat.etGodzinyNieobecnosci);
            if (workingTimes?.Count > 0)
                WorkingTimes = new ObservableCollection<ITemplate>(
                    workingTimes.OrderBy(x => x.Name));
            parentalWithWorkModel = new ParentalWithWorkModel(workingTimes, eventMgr, eventsModel, container.Resolve<IAbsenceStatesRepo>(), idEmployee);

            AbsenceName = "Urlop rodzicielski łączony z pracą";
            SelectChildVM = ViewModelSource.Create(() => new SelectChildViewmodel(true));
            SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(eventsModel, idEmpl, selectedRange, true));

            // Must run after SelectChildVM and SelectDateVM are created, because it writes dates
            // and the working time into them.
            ReadDataFromEvent(eventInstance);

            // Attached after the initial load, so values set by ReadDataFromEvent do not reach
            // DateRangeChanging through this subscription.
            SelectDateVM.OnDateChangedAction += DateRangeChanging;

            parentalApplication.OnIsExpandedApplicationChanged += onExpandedApplicationChanged;

            IsSaved = isSaved;
        }

        public int[] GetEventIds() => parentalWithWorkModel.GetEventIds();

        private void onExpandedApplicationChanged()
        {
            this.RaisePropertyChanged(x => x.IsApplicationVisible);
        }


        /// <summary>
        /// For an existing event, it takes the dates and working time from the model. Without an
        /// event, the date selector works out possible dates for the current employee. In both
        /// cases the application is then read for the resulting period with the working-time flag
        /// set to true.
        /// </summary>
        private void ReadDataFromEvent(IEventInstance eventInstance)
        {
            if (eventInstance != null)
            {
                // The application model follows the event's employee id; the idEmployee field
                // keeps the value passed to the constructor.
                applicationModel?.ChangeEmp(eventInstance.IdPracownika, container);
                // GetDateFromEvent returns the event's working-time template and outputs its first
                // and last day.
                var tmp = parentalWithWorkModel.GetDateFromEvent(eventInstance,
                    out DateTime? beginDay, out DateTime? finalDay);

                SelectDateVM.ApplicationPeriodFrom = beginDay;
                SelectDateVM.ApplicationPeriodTo = finalDay;
                SelectDateVM.SetDateEditFromInstance(eventInstance);
                SelectedWorkingTime = tmp;
            }
            else
            {
                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }


            parentalApplication?.ReadApplication(SelectDateVM.ApplicationPeriodFrom,
                SelectDateVM.ApplicationPeriodTo, null, SelectChildVM, true);
        }

        /// <summary>
        /// Once the absence is saved, the application is no longer re-read. The edited callback
        /// fires only when the model holds an event, CanSave(false) passes and
        /// IsEditAndChange(false) is true. Short-circuiting means CanSave, and its message updates,
        /// run here only for an existing event; its conflict output is discarded.
        /// </summary>
        public void DateRangeChanging()
        {
            if (!IsSaved)
                parentalApplication?.ReadApplication(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo,
                    null, SelectChildVM, SelectedWorkingTime != null);
            if(parentalWithWorkModel.HasEvent() && CanSave(false, out var conflictEvents)
                && parentalWithWorkModel.IsEditAndChange(false))
            {
                absenceEdited?.Invoke();
            }
        }

        /// <summary>
        /// Clears the child data, moves both models to the new employee, and re-reads the
        /// application for the current dates. If the model holds no event for that employee, the
        /// date selector collapses and recomputes its possible dates.
        /// </summary>
        public void ChangeEmp(int employeeId)
        {
            idEmployee = employeeId;
            SelectChildVM.ClearData();
            parentalWithWorkModel.ChangeEmp(idEmployee);
            parentalApplication?.ChangeEmp(idEmployee, container);
            parentalApplication?.ReadApplication(SelectDateVM.ApplicationPeriodFrom,
                SelectDateVM.ApplicationPeriodTo, null, SelectChildVM, SelectedWorkingTime != null);
            if (!parentalWithWorkModel.HasEvent())
            {
                SelectDateVM.IsExpanded = false;
                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }
        }

        /// <summary>
        /// Saving is allowed only when all of these pass: the date selector accepts its values, a
        /// working time is selected, the model's CanSaveEvents passes, the application view model
        /// can be saved, and IsEditAndChange(toConfirmed) is true. conflictedAbsences comes
        /// straight from the model.
        /// </summary>
        public bool CanSave(bool toConfirmed, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr = false)
        {
            string errorMessage = null;
            string warningMessage = null;
            bool warning = false;
            var canSaveEvents = parentalWithWorkModel.CanSaveEvents(SelectDateVM.ApplicationPeriodFrom,
                SelectDateVM.ApplicationPeriodTo, SelectChildVM, SelectedWorkingTime, out errorMessage,
                out warningMessage, out warning, out conflictedAbsences, forceCanSaveViaEventMgr);
            var canSave = SelectDateVM.CanBeSaved() && SelectedWorkingTime != null && canSaveEvents;

            // Messages are pushed only when the model flags a warning. Otherwise the selector
            // keeps its messages and warningOnSave keeps its previous value.
            if (warning)
            {
                if (!string.IsNullOrEmpty(warningMessage))
                    warningOnSave = warningMessage;
                else
                    warningOnSave = string.Empty;
                
                // When saving is allowed, the error is always set, even when empty, and the
                // warning is shown only if there is no error. When saving is blocked, an error
                // wins; otherwise the warning, or an empty warning, is shown. Example: blocked,
                // error null, warning "W" leaves the error as it was and shows "W".
                if (canSave)
                {
                    SelectDateVM.SetErrorMessage(errorMessage);
                    if(string.IsNullOrEmpty(errorMessage))
                        SelectDateVM.SetWarningMessage(warningMessage);
                }
                else
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                        SelectDateVM.SetErrorMessage(errorMessage);
                    else
                    {
                        if (!string.IsNullOrEmpty(warningMessage))
                            SelectDateVM.SetWarningMessage(warningMessage);
                        else
                            SelectDateVM.SetWarningMessage("");
                    }

                }
            }

            // The checks short-circuit, so IsEditAndChange runs only when every earlier check has
            // passed.
            return canSave && AnotherTypeViewModel.CanBeSaved()
                && parentalWithWorkModel.IsEditAndChange(toConfirmed);
        }
        public bool HasEventsConfirmed => parentalWithWorkModel.HasEventsConfirmed;

        /// <summary>
        /// Saves only the application with the child's birth date, name and surname; absence events
        /// are saved separately by SaveEvents.
        /// </summary>
        public bool Save()
        {
            return parentalApplication.Save(SelectChildVM.BirthdayDate, SelectChildVM.Name, SelectChildVM.Surname);
        }
        public void Clear()
        {
			// Resetting IsSaved lets later date changes re-read the application again.
			IsSaved = false;
            SelectedWorkingTime = null;
            SelectDateVM.Clear();
            SelectChildVM.ClearData();
            parentalApplication.Clear();
            parentalWithWorkModel.Clear();
        }

        /// <summary>
        /// On success the absence is marked saved. If the model gave no message, an earlier CanSave
        /// warning is returned instead; for example, an empty message plus a stored warning "W"
        /// yields "W". On failure, IsSaved is left unchanged.
        /// </summary>
        public bool SaveEvents(out string message)
        {
            var result = parentalWithWorkModel.SaveEvents(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo,
                SelectChildVM, SelectedWorkingTime, out message);

            if(result)
            {
                IsSaved = true;
                if(string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(warningOnSave))
                {
                    message = warningOnSave;
                }
            }

            return result;
        }
        public bool ConfirmEvents(out string message)
        {
            return parentalWithWorkModel.ConfirmEvents(out message);
        }

        public bool CanRemoveEvents()
        {
            // Returns false when the date selector or its DateConst is null, and true only when
            // CanEditBegin is true.
            return SelectDateVM?.DateConst?.CanEditBegin == true;
        }

        public bool RemoveEvents(out string message)
        {
            return parentalWithWorkModel.RemoveEvents(out message);
        }

        public string AbsenceName { get; }

        public DateTime? GetFirstDate() => SelectDateVM?.ApplicationPeriodFrom;
        public DateTime? GetLastDate() => SelectDateVM?.ApplicationPeriodTo;

        /// <summary>
        /// Returns null for an employee id below 1 or a missing date. Otherwise it builds the range
        /// and a component storage for the CompExtraNames.NieobecnoscNaZadanie component, which the
        /// summary table uses with summaryAttrs.
        /// </summary>
        public SummaryTableViewModel GetSummaryTable()
        {
            var dateFrom = GetFirstDate();
            var dateTo = GetLastDate();

            if (idEmployee < 1 || !dateFrom.HasValue || !dateTo.HasValue)
                return null;

            var rng = new DateRange(dateFrom.Value, dateTo.Value);

            // The factory's first parameter shadows the idEmployee field, but the call below
            // passes the field's value.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory =
                (idEmployee, compId, range) => new HrComponentStorage(
                    container.Resolve<IHRMgr>(),
                    idEmployee,
                    compId,
                    range,
                    x => msgService.ShowError(x)
                );

            return ViewModelSource.Create(
                () => new SummaryTableViewModel(summaryAttrs, rng, componentFactory(idEmployee, (int)CompExtraNames.NieobecnoscNaZadanie, rng), reportMgr, idEmployee));
        }

        public void Update()
        {
            // Runs only to refresh the selector messages and warningOnSave through the event
            // manager. The result and the conflicts are discarded.
            CanSave(false, out var errors, forceCanSaveViaEventMgr: true);
        }
    }
}
