/*
 * View model for registering a new "other" absence, or editing a saved one, for the selected
 * employee, covering the five types built by CreateAbsenceTypes. Both public constructors chain to
 * the private one, which builds the subtype lists, wires the button panel and subscribes to
 * employee changes. The new-absence constructor presets ranges from the calendar; the edit
 * constructor loads a saved instance and rebuilds type and subtype from its event name. A type or
 * subtype change writes the mapped event name into the shared absenceModel and rebuilds
 * DateRangesVM's ranges as hourly or daily, keeping the dates already entered. Save, confirm,
 * remove and external calendar changes are all handed on to DateRangesVM.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Users.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// Type and subtype selections are kept in sync with the event name held by absenceModel, so
    /// each combination maps to exactly one event.
    /// </summary>
    public class OtherAbsencesViewModel : BaseAbsenceViewModel
    {
        /// <summary>
        /// These display strings double as keys in absenceNameMapping and summaryMapping and as
        /// DictionaryElement values, so editing one text without the others breaks the lookups.
        /// </summary>
        public const string NieobecnoscNieusprawiedliwiona = "Nieobecność nieusprawiedliwiona";
        public const string NieobecnoscUsprawiedliwionaPlatna = "Nieobecność usprawiedliwiona płatna";
        public const string NieobecnoscUsprawiedliwionaNiePlatna = "Nieobecność usprawiedliwiona niepłatna";
        public const string Godzinowa = "Godzinowa";
        public const string Calodzienna = "Całodzienna";
        public const string DlaWynagrodzenStalych = "Dla wynagrodzeń stałych";
        public const string DlaAkordowychIProwizyjnych = "Dla wynagrodzeń akordowych i prowizyjnych";
        public const string SpoznieniaDni = "Liczba dni ze spóźnieniami:";
        public const string SpoznieniaGodziny = "Łączny czas spóźnień w godzinach:";
        public const string NieobecnosciDni = "Rejestrowana nieobecność:";
        public const string NieobecnosciGodziny = "Łączny czas rejestrowanej nieobecności w godzinach:";
        public const string PrzestojDni = "Łączna liczba dni przestoju w pracy:";

        /// <summary>
        /// Type and subtype to the event name; the collective registration maps them the same way.
        /// </summary>
        internal static readonly Dictionary<Tuple<string, string>, string> absenceNameMapping = new Dictionary<Tuple<string, string>, string>
        {
            [Tuple.Create(NieobecnoscUsprawiedliwionaPlatna, Calodzienna)] = AbsenceNames.NieobecnoscCalodziennaUsprawiedliwionaPlatna,
            [Tuple.Create(NieobecnoscUsprawiedliwionaPlatna, Godzinowa)] = AbsenceNames.NieobecnoscUsprawiedliwionaGodzinowaPlatna,
            [Tuple.Create(NieobecnoscUsprawiedliwionaNiePlatna, Calodzienna)] = AbsenceNames.NieobecnoscCalodziennaUsprawiedliwionaNieplatna,
            [Tuple.Create(NieobecnoscUsprawiedliwionaNiePlatna, Godzinowa)] = AbsenceNames.NieobecnoscUsprawiedliwionaGodzinowaNieplatna,
            [Tuple.Create(NieobecnoscNieusprawiedliwiona, Calodzienna)] = AbsenceNames.NieobecnoscCalodziennaNieusprawiedliwiona,
            [Tuple.Create(NieobecnoscNieusprawiedliwiona, Godzinowa)] = AbsenceNames.NieobecnoscNieusprawiedliwionaGodzinowa,
            [Tuple.Create(AbsenceNames.Spoznienie, Godzinowa)] = AbsenceNames.Spoznienie,
            [Tuple.Create(AbsenceNames.PrzestujWPrac, DlaWynagrodzenStalych)] = AbsenceNames.PrzestujWPrac,
            [Tuple.Create(AbsenceNames.PrzestujWPrac, DlaAkordowychIProwizyjnych)] = AbsenceNames.PrzestujWPracDlaAkordowychIprowizji
        };
        /// <summary>
        /// Subtypes offered only for work downtime; ValueId 3 is the default chosen by
        /// SetSelectedSubType.
        /// </summary>
        private readonly ObservableCollection<DictionaryElement> workDownTimeSubTypes;
        /// <summary>
        /// Full-day (ValueId 1) and hourly (ValueId 2) subtypes, used for every type except
        /// downtime.
        /// </summary>
        private readonly ObservableCollection<DictionaryElement> dayOrHourSubTypes;
        /// <summary>
        /// Absence type to its pair of summary labels: Item1 for days, Item2 for hours.
        /// </summary>
        private readonly Dictionary<String, Tuple<String, String>> summaryMapping;
        private readonly IAbsenceModel absenceModel;
        private readonly IMainFrame mainFrame;
        /// <summary>
        /// Fixed by which public constructor ran and exposed as IsSaved.
        /// </summary>
        private readonly bool isEditMode;
        private readonly WindowAbsenceListEvent openAbsenceListWindow;
        /// <summary>
        /// Assigned only in the edit constructor, so it stays null for a new absence when passed to
        /// UpdateOnCalendarChange.
        /// </summary>
        private readonly ISageMessageBoxService msgService;
        private IWorkMgr workMgr;
        private IInfoPlanPracy infoPlan;

        /// <summary>
        /// A new absence of the first type; each date range picked in the calendar is preset.
        /// </summary>
        public OtherAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            IMainFrame mainFrame, List<DateRange> selectedDates, IWorkMgr workMgr, EventHandler close,
            Tuple<string, int, bool>[] absenceNamesAndIds, Unity.IUnityContainer container)
            : this(selectEmpVM, openAbsenceListWindow, absenceModel, mainFrame, workMgr, close, container, false)
        {
            // The model must know the employee before the ranges view model is built and before
            // the type is set, since setting the type pushes an event name into the model.
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM = ViewModelSource.Create(() => new AddDateRangesOtherViewModel(absenceModel, mainFrame));
            // The first type is "Nieobecność usprawiedliwiona płatna", so the change callbacks
            // choose the full-day subtype and build daily ranges; PresetRanges then replaces them
            // with the calendar selection.
            SelectedAbsenceType = AbsenceTypes.First();
            DateRangesVM.PresetRanges(selectedDates);

            ButtonsPanel.SetInitialState(ButtonsPanelState.PlainAdd);
        }

        /// <summary>
        /// A saved absence: type and subtype come from the loaded event's name.
        /// </summary>
        public OtherAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            int instanceId, IMainFrame mainFrame, EventHandler close, Tuple<string, int, bool>[] absenceNamesAndIds, Unity.IUnityContainer container)
            : this(selectEmpVM, openAbsenceListWindow, absenceModel, mainFrame, container.Resolve<IWorkMgr>(), close, container, true)
        {
            // The saved instance must be loaded before its name and downtime payment are read.
            absenceModel.AddSavedAbsece(instanceId);
            var payment = absenceModel.PaymentForDowntime;
            DateRangesVM = ViewModelSource.Create(() => new EditDateRangesOtherViewModel(absenceModel, mainFrame));
            // Only the edited ranges report an absence removed elsewhere.
            msgService = new SageMessageBoxServiceBase();
            // Runs after DateRangesVM exists, so the subtype callback can rebuild its ranges.
            ConvertFromAbsenceName(absenceModel.AbsenceName);
            PaymentForDowntime = payment;
            ButtonsPanel.SetInitialStateForPlainEdit(DateRangesVM.IsConfirmed);
        }

        /// <summary>
        /// Shared setup for both public constructors; the base receives the model's permission flag
        /// and the close handler.
        /// </summary>
        private OtherAbsencesViewModel(SelectEmployeeViewmodel selectEmpVM, WindowAbsenceListEvent openAbsenceListWindow, IAbsenceModel absenceModel,
            IMainFrame mainFrame, IWorkMgr workMgr, EventHandler close, Unity.IUnityContainer container, bool isEditMode)
            : base(absenceModel.HasPermissionToExecuteEvent(), close)
        {
            this.absenceModel = absenceModel;
            this.mainFrame = mainFrame;
            this.workMgr = workMgr;
            this.isEditMode = isEditMode;
            this.openAbsenceListWindow = openAbsenceListWindow;
            infoPlan = container.Resolve<IInfoPlanPracy>();
            // Event ids come from the values of AbsenceMappings.OtherLeaveToEventId.
            EventIds = AbsenceMappings.OtherLeaveToEventId.Values.ToArray();

            dayOrHourSubTypes = new ObservableCollection<DictionaryElement>
            {
                new DictionaryElement(DictionaryName.BrakSłownika, Calodzienna, 0, 1),
                new DictionaryElement(DictionaryName.BrakSłownika, Godzinowa, 0, 2)
            };
            workDownTimeSubTypes = new ObservableCollection<DictionaryElement>
            {
                new DictionaryElement(DictionaryName.BrakSłownika, DlaWynagrodzenStalych, 0, 3),
                new DictionaryElement(DictionaryName.BrakSłownika, DlaAkordowychIProwizyjnych, 0, 4)
            };
            // Downtime has no hours label, so SummaryAbsenceHours is empty for it.
            summaryMapping = new Dictionary<string, Tuple<string, string>>
            {
                [NieobecnoscUsprawiedliwionaPlatna] = Tuple.Create(NieobecnosciDni, NieobecnosciGodziny),
                [NieobecnoscUsprawiedliwionaNiePlatna] = Tuple.Create(NieobecnosciDni, NieobecnosciGodziny),
                [NieobecnoscNieusprawiedliwiona] = Tuple.Create(NieobecnosciDni, NieobecnosciGodziny),
                [AbsenceNames.Spoznienie] = Tuple.Create(SpoznieniaDni, SpoznieniaGodziny),
                [AbsenceNames.PrzestujWPrac] = Tuple.Create(PrzestojDni, string.Empty)
            };

            SelectEmpVM = selectEmpVM;
            // The handler reloads ranges through DateRangesVM, which the public constructors
            // assign after this constructor returns.
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;
            AbsenceTypes = CreateAbsenceTypes();

            // Panel commands are routed to this view model's methods.
            ButtonsPanel.SaveAbsence += Save;
            ButtonsPanel.CanSaveAbsence += CanSave;
            ButtonsPanel.ConfirmAbsence += Confirm;
            ButtonsPanel.CanConfrimAbsence += CanConfirm;
            ButtonsPanel.RemoveAbsence += RemoveAbsence;
            ButtonsPanel.ClearForNewAbsence += ClearData;
        }

        #region properties

        public override int HrCompId
        {
            get { return 0; } //wszystkie firmy
        }

        public override int[] EventIds { get; }

        public override string Title => "Inne";

        public virtual AddDateRangesOtherViewModel DateRangesVM { get; set; }

        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; set; }

        /// <summary>
        /// The list depends on the current type: downtime gets workDownTimeSubTypes; a null type or
        /// any other type gets dayOrHourSubTypes.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> SubTypes
        {
            get
            {
                if (SelectedAbsenceType != null && SelectedAbsenceType.Value == "Przestój w pracy")
                    return workDownTimeSubTypes;
                else
                    return dayOrHourSubTypes;
            }
        }

        public override DictionaryElement SelectedAbsenceType { get; set; }

        public virtual DictionaryElement SelectedSubType { get; set; }

        public virtual string SummaryName => "Podsumowanie";

        /// <summary>
        /// Looks up the labels for the current type. For "Spóźnienie", Item1 is "Liczba dni ze
        /// spóźnieniami:" and Item2 is "Łączny czas spóźnień w godzinach:".
        /// </summary>
        public virtual string SummaryAbsenceDays => summaryMapping.FirstOrDefault(x => x.Key == SelectedAbsenceType.Value).Value.Item1;

        public virtual string SummaryAbsenceHours => summaryMapping.FirstOrDefault(x => x.Key == SelectedAbsenceType.Value).Value.Item2;

        public virtual string DateHeaderName => SetHeaderName();

        public virtual string DaySuffix => SetDaySuffix();

        public override bool IsSaved => isEditMode;

        /// <summary>
        /// "Spóźnienie" always gets the hourly subtype from SetSelectedSubType, so the picker is
        /// hidden for it.
        /// </summary>
        public virtual bool IsSubTypeVisible => SelectedAbsenceType.Value != "Spóźnienie";

        public virtual double PaymentForDowntime { get; set; }

        /// <summary>
        /// The payment field is shown only for the piece-rate and commission downtime subtype.
        /// </summary>
        public virtual bool IsPaymentForDowntimeVisible => SelectedSubType.Value == DlaAkordowychIProwizyjnych;

        private string SetHeaderName()
        {
            if (SelectedSubType?.Value == Godzinowa)
                return "Data i godzina";
            else
                return "Data";
        }

        /// <summary>
        /// An hourly subtype shows no day suffix; otherwise downtime counts working days and every
        /// other type counts calendar days.
        /// </summary>
        private string SetDaySuffix()
        {
            if (SelectedSubType?.Value == Godzinowa)
                return string.Empty;
            else if (SelectedAbsenceType?.Value == "Przestój w pracy")
                return "robocze";
            else
                return "kalendarzowe";
        }

        #endregion

        /// <summary>
        /// Called on a SelectedAbsenceType change under the DevExpress POCO convention. The subtype
        /// callback is invoked explicitly because the event name depends on the type too. For
        /// example, switching from paid to unpaid justified absence keeps "Całodzienna", so no
        /// subtype change fires, yet the model's event name must change.
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()
        {
            SetSelectedSubType();
            OnSelectedSubTypeChanged();
            PaymentForDowntime = 0;

            this.RaisePropertyChanged(x => x.SummaryName);
            this.RaisePropertyChanged(x => x.DaySuffix);
            this.RaisePropertyChanged(x => x.IsSubTypeVisible);
            this.RaisePropertyChanged(x => x.SubTypes);
            this.RaisePropertyChanged(x => x.SummaryAbsenceDays);
            this.RaisePropertyChanged(x => x.SummaryAbsenceHours);
        }

        /// <summary>
        /// Order matters: the summary is converted and the model gets the new event name before the
        /// ranges update and are rebuilt in the new mode; the ?. calls tolerate DateRangesVM not
        /// yet being assigned.
        /// </summary>
        protected void OnSelectedSubTypeChanged()
        {
            DateRangesVM?.ConvertDoubleToAbsentDaysSummary();
            ChangeAbsenceInModel();
            DateRangesVM?.Update();
            SetDateRangeType();
            this.RaisePropertyChanged(x => x.IsPaymentForDowntimeVisible);
            this.RaisePropertyChanged(x => x.DateHeaderName);
            PaymentForDowntime = 0;
        }

        /// <summary>
        /// A missing end is filled from the other end, and the current time is used when neither
        /// exists. A range with only a last date therefore opens the list on that single day.
        /// </summary>
        public virtual void OpenEmplAbsences()
        {
            var FirstDate = DateRangesVM.GetFirstDate();
            var LastDate = DateRangesVM.GetLastDate();
            openAbsenceListWindow?.Invoke(SelectEmpVM.EmployeeId, FirstDate ?? LastDate ?? DateTime.Now, LastDate ?? FirstDate ?? DateTime.Now);
        }

        #region event handlers

        /// <summary>
        /// The model is switched first so that Update(true) reloads ranges for the new employee.
        /// </summary>
        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM.Update(true);
        }

        #endregion

        #region handle change of date type in date ranges

        /// <summary>
        /// Dates are captured while IsHourlyOnly still has its old value, because
        /// GetHoursOrDaysFromRanges casts the ranges by that value; a null subtype counts as
        /// hourly.
        /// </summary>
        private void SetDateRangeType()
        {
            if (DateRangesVM != null)
            {
                DateTime?[] savedDates = GetBeginDatesFromRanges();
                List<Tuple<DateTime?, DateTime?>> savedHoursOrDays = null;
                savedHoursOrDays = GetHoursOrDaysFromRanges();
                DateRangesVM.IsHourlyOnly = SelectedSubType == null || SelectedSubType.Value.Equals(Godzinowa);
                ChangeRangeType(savedDates, savedHoursOrDays);
            }
        }

        /// <summary>
        /// Rebuilds one range per captured range; savedDates and hours come from the same list, so
        /// their indices align.
        /// </summary>
        private void ChangeRangeType(DateTime?[] savedDates, List<Tuple<DateTime?, DateTime?>> hours)
        {
            DateRangesVM.DateRangeVMs.Clear();
            for (int i = 0; i < savedDates.Count(); i++)
            {
                DateRangesVM.AddRange();
                if (DateRangesVM.IsHourlyOnly)
                {
                    ((DateRangeViewModel)DateRangesVM.DateRangeVMs.Last()).SetDate(savedDates[i]);
                    // Times are copied only when both are set and the start is not midnight. A
                    // range captured in daily mode carries a midnight date, so switching it to
                    // hourly keeps the day and leaves the times empty.
                    if (hours[i].Item1 != null && hours[i].Item2 != null && !hours[i].Item1.Value.TimeOfDay.ToString().Equals("00:00:00"))
                    {
                        DateRangesVM.DateRangeVMs.Cast<TimeRangeViewModel>().Last().From = hours[i].Item1;
                        DateRangesVM.DateRangeVMs.Cast<TimeRangeViewModel>().Last().To = hours[i].Item2;
                    }
                }
                else
                {
                    // A null second value marks a single day; otherwise the captured pair becomes
                    // Begin and End. In daily mode a multi-day range is restored whole, whereas
                    // hourly mode keeps only its first day.
                    if (hours[i].Item2 == null)         //zakres pojedynczego dnia
                        ((DateRangeViewModel)DateRangesVM.DateRangeVMs.Last()).SetDate(savedDates[i]);
                    else //zakres wielu dni
                    {
                        ((DateRangeViewModel)DateRangesVM.DateRangeVMs.Last()).Begin = hours[i]?.Item1;
                        ((DateRangeViewModel)DateRangesVM.DateRangeVMs.Last()).End = hours[i]?.Item2;
                    }
                }
            }

            // At least one empty range is kept so the user always has a row to fill in.
            if (!DateRangesVM.DateRangeVMs.Any())
                DateRangesVM.AddRange();
        }

        /// <summary>
        /// The current subtype is kept if the new type's list contains it, except for "Spóźnienie",
        /// which is always forced to hourly. Switching from downtime to an absence type drops "Dla
        /// wynagrodzeń stałych" and selects full-day (ValueId 1).
        /// </summary>
        private void SetSelectedSubType()
        {
            if (!SubTypes.Contains(SelectedSubType) || SelectedAbsenceType.Value == "Spóźnienie")
            {
                if (SelectedAbsenceType.Value == "Przestój w pracy")
                    SelectedSubType = SubTypes?.FirstOrDefault(x => x.ValueId == 3);
                else if (SelectedAbsenceType.Value == "Spóźnienie")
                    SelectedSubType = SubTypes?.FirstOrDefault(x => x.ValueId == 2);
                else
                    SelectedSubType = SubTypes?.FirstOrDefault(x => x.ValueId == 1);
            }
        }

        /// <summary>
        /// The time is dropped and nulls are kept so each entry lines up with
        /// GetHoursOrDaysFromRanges.
        /// </summary>
        private DateTime?[] GetBeginDatesFromRanges()
        {
            return DateRangesVM.DateRangeVMs.Select(x => x.Begin?.Date).ToArray();
        }

        /// <summary>
        /// Hourly ranges keep their full From/To times; daily ranges keep only the dates.
        /// </summary>
        private List<Tuple<DateTime?, DateTime?>> GetHoursOrDaysFromRanges()
        {
            List<Tuple<DateTime?, DateTime?>> timeRanges = new List<Tuple<DateTime?, DateTime?>>();
            if (DateRangesVM.IsHourlyOnly)
            {
                foreach (var dateRange in DateRangesVM.DateRangeVMs.Cast<TimeRangeViewModel>())
                {
                    timeRanges.Add(Tuple.Create(dateRange.From, dateRange.To));
                }
            }
            else
            {
                foreach (var dateRange in DateRangesVM.DateRangeVMs.Cast<DateRangeViewModel>())
                {
                    timeRanges.Add(Tuple.Create(dateRange.Begin?.Date, dateRange.End?.Date));
                }
            }
            return timeRanges;
        }

        #endregion

        #region absence name handling

        /// <summary>
        /// A reverse lookup on the mapping values; a name not in the mapping leaves the selection
        /// unchanged. The type is set first because SubTypes follows it, so a downtime name finds
        /// its subtype in workDownTimeSubTypes.
        /// </summary>
        public void ConvertFromAbsenceName(string absenceName)
        {
            if (absenceNameMapping.ContainsValue(absenceName))
            {
                Tuple<string, string> typeAndSubtype = absenceNameMapping.First(x => x.Value == absenceName).Key;
                SelectedAbsenceType = AbsenceTypes.First(x => x.Value == typeAndSubtype.Item1);
                SelectedSubType = SubTypes.First(x => x.Value == typeAndSubtype.Item2);
            }
        }

        /// <summary>
        /// "Spóźnienie" returns before the subtype is read; any other pair missing from the mapping
        /// yields null, which is then passed to the model as the event name.
        /// </summary>
        public string ConvertToAbsenceName(DictionaryElement AbsenceType, DictionaryElement AbsenceSubType)
        {
            if (AbsenceType.Value == "Spóźnienie")
                return "Spóźnienie";

            Tuple<string, string> key = Tuple.Create(AbsenceType.Value, AbsenceSubType.Value);
            if (!absenceNameMapping.TryGetValue(key, out string absName))
                return null;

            return absName;
        }

        #endregion

        #region methods called from client

        /// <summary>
        /// Asks workMgr to load the schedule for the given date.
        /// </summary>
        public void GetEmployeeWorkHours(DateTime date) => workMgr.LoadSchedule(date);

        /// <summary>
        /// Every change is written to the model, including the resets to 0 made by the type and
        /// subtype callbacks.
        /// </summary>
        protected void OnPaymentForDowntimeChanged()
        {
            absenceModel.ChangePaymentForDowntime(PaymentForDowntime);
        }

        /// <summary>
        /// Needs a selected employee, a type, and ranges that DateRangesVM judges ready to confirm.
        /// </summary>
        public bool CanConfirm()
        {
            return SelectEmpVM.IsEmployeeSelected && SelectedAbsenceType != null && DateRangesVM.AreRangesValidToConfirm();
        }

        public bool Confirm()
        {
            return DateRangesVM.Confirm();
        }

        /// <summary>
        /// Same as CanConfirm, except it uses the ranges' save-validity rule.
        /// </summary>
        public bool CanSave()
        {
            return SelectEmpVM.IsEmployeeSelected && SelectedAbsenceType != null && DateRangesVM.AreRangesValidToSave();
        }

        public bool Save()
        {
            return DateRangesVM.Save();
        }

        /// <summary>
        /// Empties the model, then restores the current event name and employee before clearing
        /// ranges; ranges are reloaded only when an employee is selected.
        /// </summary>
        public override void ClearData()
        {
            absenceModel.ClearAbsences();
            absenceModel.ChangeAbsence(ConvertToAbsenceName(SelectedAbsenceType, SelectedSubType));
            absenceModel.ChangeEmp(SelectEmpVM.EmployeeId);
            DateRangesVM.ClearRanges();
            PaymentForDowntime = 0;
            if (SelectEmpVM.IsEmployeeSelected)
                DateRangesVM.Update(true);
        }

        /// <summary>
        /// Leaves the type null when no type carries that name.
        /// </summary>
        public override void SetSelectedAbsence(string absenceName)
        {
            SelectedAbsenceType = AbsenceTypes.FirstOrDefault(x => x.Value == absenceName);
        }

        /// <summary>
        /// Only the ranges are cleared, and true is returned unconditionally.
        /// </summary>
        public bool RemoveAbsence()
        {
            DateRangesVM.ClearRanges();
            return true;
        }

        /// <summary>
        /// Hands the change to the ranges with msgService, which is null for a new absence, and the
        /// panel's close action.
        /// </summary>
        public override void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            DateRangesVM.UpdateOnCalendarChange(code, evInstance, msgService, ButtonsPanel.Close);
        }

        private void ChangeAbsenceInModel()
        {
            absenceModel.ChangeAbsence(ConvertToAbsenceName(SelectedAbsenceType, SelectedSubType));
        }

        #endregion

        #region methods
        /// <summary>
        /// Returns a new collection on every call. The list order, not ValueId, decides the default
        /// type: the new-absence constructor takes the first entry, even though "Spóźnienie" has
        /// ValueId 1.
        /// </summary>
        public static ObservableCollection<DictionaryElement> CreateAbsenceTypes()
        {
            return new ObservableCollection<DictionaryElement>()
            {
                new DictionaryElement(DictionaryName.BrakSłownika, NieobecnoscUsprawiedliwionaPlatna, 0, 2),
                new DictionaryElement(DictionaryName.BrakSłownika, NieobecnoscUsprawiedliwionaNiePlatna, 0, 3),
                new DictionaryElement(DictionaryName.BrakSłownika, NieobecnoscNieusprawiedliwiona, 0, 4),
                new DictionaryElement(DictionaryName.BrakSłownika, "Przestój w pracy", 0, 5),
                new DictionaryElement(DictionaryName.BrakSłownika, "Spóźnienie",0,1)
            };
        }


        #endregion

    }
}
