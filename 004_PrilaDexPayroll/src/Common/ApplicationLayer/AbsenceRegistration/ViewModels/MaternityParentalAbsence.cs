/*
 * Backs the editing of one maternity/parental absence for one employee. It ties together a
 * parental application view model, a parental model that holds the events, a child selector, a
 * date-range selector and a summary table. The constructor builds these parts, fills them from an
 * existing event or from employee defaults, and only then subscribes to date and application
 * changes. Changes of dates, type or employee flow into ReadApplication and CanSave, which also
 * refreshes the selector's messages. CanSave stores a warning that SaveEvents later returns, so
 * CanSave should run before SaveEvents for that warning to reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Interfaces;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces.SqlCommands;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.BusinessLayer;
using Lorvomex.Accounting.Modules.HRAndPayroll.Base;
using System.Linq.Expressions;
using PrilaDex.Interfaces.Users;
using PrilaDex.Common.Styles.Generic.Services;
using System.Windows;
using PrilaDex.Common.Interfaces.AppInteraction;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class MaternityParentalAbsence : IParentalModel
    {
        /// <summary>
        /// The constructor sets this to the same instance it stores in parentalApplication, so
        /// CanSave's CanBeSaved check covers that application unless a caller replaces the
        /// property.
        /// </summary>
        public virtual IParentalAdditionalModel AnotherTypeViewModel { get; set; }
        /// <summary>
        /// Set true by SaveEvents and false by Clear; while true, date changes no longer reload
        /// application data.
        /// </summary>
        public virtual bool IsSaved { get; set; }
        public string AbsenceName { get; }

        public bool HasSummaryTable { get { return true; } }

        protected IUnityContainer container;
        private IKipDictionaryStorage dictionaryStorage;
        private ParentalApplication parentalApplication;
        private ApplicationModel applicationModel;
        private ParentalModel parentalModel;

        private readonly IReportMgr reportMgr;


        /// <summary>
        /// Its ShowError is the error callback for every HrDataStorage and HrComponentStorage this
        /// class creates.
        /// </summary>
        private readonly SageMessageBoxServiceBase msgService = new SageMessageBoxServiceBase();

        private int idEmployee;
        /// <summary>
        /// Written by CanSave only when the model reports a warning; SaveEvents uses it when the
        /// save itself returned no message.
        /// </summary>
        private string warningOnSave = string.Empty;
        private Action absenceEdited;


        /// <summary>
        /// Column settings for the summary table, keyed by numeric ids. Each entry gives the header
        /// text, whether the column is editable, whether it shows in the short version, and
        /// optionally a width or a money-format flag. The whole map goes to SummaryTableViewModel
        /// in GetSummaryTable.
        /// </summary>
        private Dictionary<int, SummaryColDisplayConfig> summaryAttrs = new Dictionary<int, SummaryColDisplayConfig>
        {
            [14305] = new SummaryColDisplayConfig
            {
                IsColEnabled = false,
                IsVisibleInShortVersion = true,
                StrColName = "Tytuł zasiłku"
            },
            [14304] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Procent zasiłku",
                IsMoneyIfDoubleValue = false
            },

            [14300] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Liczba dni zasiłku",
                IsMoneyIfDoubleValue = false
            },
            [15004] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "(UP) podstawa za dzień"
            },
            [15003] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "(UCP) podstawa za dzień"
            },
            [14303] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Podstawa za dzień"
            },
            [14306] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Stawka za dzień zwolnienia"
            },
            [14307] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Kwota brutto zasiłku"
            },
            [14333] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Potrącenie wynagrodzenia za zasiłek",
                InitialWidth = 100
            },
            [14309] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = true,
                StrColName = "Kod RSA"
            },
            [14323] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Wynagrodzenie/przychód za"
            },
            [14324] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Wynagrodzenie/przychód przeciętne",
                InitialWidth = 100
            },
            [8427] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Imię dziecka"
            },
            [8431] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Nazwisko dziecka"
            },
            [16126] = new SummaryColDisplayConfig
            {
                IsColEnabled = true,
                IsVisibleInShortVersion = false,
                StrColName = "Data urodzenia dziecka"
            }
        };


        public MaternityParentalAbsence(int idEmpl, bool isSaved, IKipDictionaryStorage dictStorage, IEventsModel eventsModel,
            IUnityContainer container, IReportMgr reportMgr, IEventInstance eventInstance, DateRange selectedRange, Action absenceEdited)
        {
            this.absenceEdited = absenceEdited;

            idEmployee = idEmpl;

            this.container = container;
            this.dictionaryStorage = dictStorage;
            this.reportMgr = reportMgr;

            // Each call builds a new HrDataStorage for the given employee id and resolves IHRMgr
            // only when the storage asks for it. The lambda parameter hides the idEmployee field.
            Func<int, IHrDataStorage> del = (idEmployee) => new HrDataStorage(idEmployee, () => this.container.Resolve<IHRMgr>(), (x) => msgService.ShowError(x));

            applicationModel = new ApplicationModel(del, this.container.Resolve<IHRMgr>(), idEmployee);

            // ViewModelSource.Create from DevExpress builds the POCO proxy that raises property
            // notifications. The proxy is kept both as the field and as AnotherTypeViewModel.
            this.AnotherTypeViewModel = parentalApplication = ViewModelSource.Create(() => new ParentalApplication(this.dictionaryStorage, applicationModel, eventInstance, eventsModel));

            // Must come after the line above, because the parental model takes the application's
            // TypesOfApplication.
            this.parentalModel = new ParentalModel(parentalApplication.TypesOfApplication, eventsModel, this.container.Resolve<IAbsenceStatesRepo>(), idEmployee);

            this.AbsenceName = "Urlop macierzyński/rodzicielski";

            SelectChildVM = ViewModelSource.Create(() => new SelectChildViewmodel(true));

            SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(eventsModel, idEmpl, selectedRange, true));

            // Runs before the handlers below are attached, so filling dates from the event does
            // not trigger BeginDateChanging, DateRangeChanging or the edited callback.
            ReadDataFromEvent(eventInstance);

            SelectDateVM.OnBeginDateChangedAction += BeginDateChanging;
            SelectDateVM.OnDateChangedAction += DateRangeChanging;
            // Starting a new application wipes the child picked for the previous one.
            parentalApplication.OnAddNewApplicationAction += SelectChildVM.ClearData;
            parentalApplication.OnIsExpandedApplicationChanged += onExpandedApplicationChanged;

            IsSaved = isSaved;
        }

        private void onExpandedApplicationChanged()
        {
            // IsApplicationVisible is computed with no setter, so the view only learns of a change
            // through this explicit notification.
            this.RaisePropertyChanged(x => x.IsApplicationVisible);
        }



        #region Public

        public virtual MaternityParentalEnum? SelectedAbsenceType { get; set; }

        public virtual SelectChildViewmodel SelectChildVM { get; set; }

        public virtual DateRangeWithSelector SelectDateVM { get; set; }

        public int[] GetEventIds()
        {
            return parentalModel.GetEventIds();
        }

        public virtual bool IsApplicationVisible
        {
            get
            {
                // A null SelectedAbsenceType is not equal to UrlopPrzedPorodem, so an expanded
                // application stays visible before a type is chosen.
                return parentalApplication?.IsExpandedApplication == true && SelectedAbsenceType != MaternityParentalEnum.UrlopPrzedPorodem;
            }

        }

        #endregion Public

        #region Private

        /// <summary>
        /// Заполняет данные окна соответсвующего типу события (если они не null)
        /// </summary>
        /// <param name="eventInstance">Событие из которого заполняем данные</param>
        private void ReadDataFromEvent(IEventInstance eventInstance)
        {
            if (eventInstance != null)
            {
                // Switches the application model to the event's own employee before the type and
                // dates are derived from the event. The idEmployee field is left as it was.
                applicationModel?.ChangeEmp((int)eventInstance.IdPracownika, container);

                // Returns the absence type and gives back the period bounds, which then become the
                // selector's application period.
                var typeParental = parentalModel.GetTypeAndDateFromIntance(eventInstance, out DateTime? dateFrom, out DateTime? dateTo, applicationModel);

                SelectDateVM.ApplicationPeriodFrom = dateFrom;
                SelectDateVM.ApplicationPeriodTo = dateTo;

                SelectDateVM.SetDateEditFromInstance(eventInstance);

                this.SelectedAbsenceType = typeParental;
            }
            else
            {
                // With no event, the selector only gets the employee's allowed begin and end
                // dates, and no type is selected.
                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }
        }

        /// <summary>
        /// Срабатывает при изменении выбранного типа события
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()
        {
            // Under the DevExpress POCO convention, the proxy calls this after SelectedAbsenceType
            // changes. The model is refreshed for the current employee first, then ReadApplication
            // is told that the type changed.
            parentalModel.ChangeEmp(idEmployee);
            UpdateApplicationData(true);
        }

        /// <summary>
        /// Устанавливает дату окончания в зависимости от типа события при изменении даты его начала
        /// </summary>
        private void BeginDateChanging()
        {
            if (SelectedAbsenceType == MaternityParentalEnum.UrlopMacierzynskiIRodzicielski)
            {
                if (SelectDateVM.ApplicationPeriodFrom.HasValue)
                {
                    // Example: a begin date D gives an end of D plus 363 days, so the period
                    // covers 364 calendar days counting both ends. Other types leave the end date
                    // as the user set it.
                    SelectDateVM.ApplicationPeriodTo = SelectDateVM.ApplicationPeriodFrom.Value.AddDays(363);
                }
            }
        }

        private void DateRangeChanging()
        {
            if (!IsSaved)
            {
                UpdateApplicationData(false);
            }

            // HasEvent is checked first, so the checks only run for an absence already backed by
            // events. CanSave runs here for its result and also refreshes the selector's messages
            // and warningOnSave. The callback fires only when all three checks pass.
            if (parentalModel.HasEvent() && CanSave(false, out _) && parentalModel.IsEditAndChange(false))
            {
                absenceEdited?.Invoke();
            }
        }

        private void UpdateApplicationData(bool isAbsenceTypeChange)
        {
            parentalApplication?.ReadApplication(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, SelectedAbsenceType, SelectChildVM, isAbsenceTypeChange: isAbsenceTypeChange);
        }

        /// <summary>
        /// Меняет сотрудника на указанного и обновляет данные
        /// </summary>
        /// <param name="employeeId"></param>
        public void ChangeEmp(int employeeId)
        {
            // The field is updated first because every step below reads idEmployee.
            this.idEmployee = employeeId;

            SelectChildVM.ClearData();



            parentalModel.ChangeEmp(idEmployee);

            parentalApplication?.ChangeEmp(idEmployee, container);

            // Reloads the application with the current period and type, using the default for
            // isAbsenceTypeChange.
            parentalApplication?.ReadApplication(SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, this.SelectedAbsenceType, SelectChildVM);

            // If the new employee has no event, the selector is collapsed and its date bounds are
            // reset for that employee.
            if (!parentalModel.HasEvent())
            {
                SelectDateVM.IsExpanded = false;

                SelectDateVM.SetBeginAndEndPossibleDate(idEmployee);
            }
        }

        public bool CanSave(bool toConfirmed, out ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr = false)
        {
            string message =null, warningMessage =null;
            bool isWarning = false;

            // Gives back an error message, a warning message, a warning flag and any conflicting
            // absences for the current period, type and child.
            var canSaveEvents = parentalModel.CanSaveEvents(this.SelectDateVM.ApplicationPeriodFrom, this.SelectDateVM.ApplicationPeriodTo, SelectedAbsenceType, SelectChildVM, out message, out warningMessage, out isWarning, out conflictedAbsences, forceCanSaveViaEventMgr: forceCanSaveViaEventMgr);
            // Saving needs valid selector dates, a chosen type and the model's approval.
            var canSave = SelectDateVM.CanBeSaved() && SelectedAbsenceType.HasValue && canSaveEvents;

            // Messages are only touched when the model flags a warning. Otherwise the selector's
            // messages and warningOnSave keep their earlier values.
            if (isWarning)
            {
                warningOnSave = !string.IsNullOrEmpty(warningMessage) ? warningMessage : string.Empty;
                if (canSave) //можно сохранить, но показывать ошибку
                {

                    // When saving is allowed, the error text is still shown, even if empty. The
                    // warning is shown only when there is no error text.
                    SelectDateVM.SetErrorMessage(message);
                    if (string.IsNullOrEmpty(message))
                    {
                        SelectDateVM.SetWarningMessage(warningMessage);
                    }
                }
                else if (!string.IsNullOrEmpty(message)) //нельзя сохранять только при ошибке
                {
                    SelectDateVM.SetErrorMessage(message);
                }
                else if (!string.IsNullOrEmpty(warningMessage)) //можно, но показывать предупреждение
                {
                    SelectDateVM.SetWarningMessage(warningMessage);
                }
                else
                {
                    // Neither text is present, so any earlier warning is cleared.
                    SelectDateVM.SetWarningMessage("");

                }
            }

            // Even when the period and type are valid, the application view model must accept its
            // data and the model must report an edit or change for the given confirmation mode.
            return canSave && AnotherTypeViewModel.CanBeSaved() && parentalModel.IsEditAndChange(toConfirmed);
        }

        public bool Save()
        {
            // Saves the application together with the child's birth date, first name and surname
            // from the child selector.
            return parentalApplication.Save(SelectChildVM.BirthdayDate, SelectChildVM.Name, SelectChildVM.Surname);
        }

        public bool HasEventsConfirmed { get { return parentalModel.HasEventsConfirmed; } }

        public void Clear()
        {
            // Resets this view's flag and selection, then each part. The model is cleared last.
            IsSaved = false;
            SelectedAbsenceType = null;
            SelectDateVM.Clear();
            SelectChildVM.ClearData();
            parentalApplication.Clear();


            parentalModel.Clear();
        }

        public bool SaveEvents(out string message)
        {
            // Saves with the same period, type and child that CanSave checked.
            var saved = parentalModel.SaveEvents(this.SelectDateVM.ApplicationPeriodFrom, this.SelectDateVM.ApplicationPeriodTo, SelectedAbsenceType, SelectChildVM, out message);

            if (saved)
            {
                this.IsSaved = true;

                // A message from the model takes precedence over the stored warning. Example: an
                // empty message plus a stored warning returns that warning.
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(warningOnSave))
                {
                    message = warningOnSave;
                }
            }

            return saved;
        }

        public bool ConfirmEvents(out string message)
        {
            return parentalModel.ConfirmEvents(out message);
        }

        public bool CanRemoveEvents()
        {
            // True only when the selector and its DateConst exist and allow editing of the begin
            // date; any null gives false.
            return SelectDateVM?.DateConst?.CanEditBegin == true;
        }

        public bool RemoveEvents(out string message)
        {
            return parentalModel.RemoveEvents(out message);
        }

        public DateTime? GetFirstDate()
        {
            return SelectDateVM?.ApplicationPeriodFrom;
        }

        public DateTime? GetLastDate()
        {
            return SelectDateVM?.ApplicationPeriodTo;
        }

        public SummaryTableViewModel GetSummaryTable()
        {
            var from = GetFirstDate();
            var to = GetLastDate();

            // Returns null, and builds no table, when there is no valid employee id (below 1) or
            // either date of the period is missing.
            if (idEmployee < 1 || from == null || to == null)
            {
                return null;
            }

            var rng = new DateRange(from.Value, to.Value);

            // Each call creates a component storage for one employee, component id and range,
            // backed by a freshly resolved IHRMgr.
            Func<int, int, DateRange, IHrComponentStorage> componentFactory =
                (idEmployee, compId, range) => new HrComponentStorage(
                    container.Resolve<IHRMgr>(),
                    idEmployee, compId, range,
                    x => msgService.ShowError(x));

            // Built through ViewModelSource for the same POCO proxy behaviour. It gets the column
            // map, the period, one component storage, the report manager and the employee.
            return ViewModelSource.Create(()=>new SummaryTableViewModel(
                this.summaryAttrs,
                rng,
                componentFactory.Invoke(this.idEmployee, 15571, rng),
                reportMgr,
                this.idEmployee)
                );
        }

        public void Update()
        {
            // The result is discarded. The call only refreshes the selector's error and warning
            // messages and warningOnSave, with forceCanSaveViaEventMgr set.
            CanSave(false, out _, true);
        }

        #endregion Private
    }
}
