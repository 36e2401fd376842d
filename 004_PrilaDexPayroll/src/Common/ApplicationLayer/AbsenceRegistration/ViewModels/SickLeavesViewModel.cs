using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Calendar.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// Zakładka Choroby
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class SickLeavesViewModel : BaseAbsenceViewModel
    {
        private readonly ISageMessageBoxService msgService = new SageMessageBoxServiceBase();

        private readonly ISickLeavesModel sickLeavesModel;

        private readonly WindowAbsenceListEvent openAbsenceListWindow;

        /// <summary>
        /// Flaga blokująca SummaryTableDataChanged w czasie zapisu zmian.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Flaga informująca o odświeżaniu danych.
        /// </summary>
        private bool isRefreshing;

        /// <summary>
        /// Event: okno zamknięto.
        /// </summary>
        private EventHandler closed;

        /// <summary>
        /// Czy można edytować wartości internetowe na początku (gdy wstawiamy zwolnienie, nie czytamy istniejącego)
        /// (bo później ustawimy je na disabled gdy nie zaznaczymy pobytu w szpitalu).
        /// </summary>
        private bool RehabilitationBenefitEnabledOnStart;

        /// <summary>
        /// Czy można edytować wartości internetowe na początku (gdy wstawiamy zwolnienie, nie czytamy istniejącego)
        /// (bo później ustawimy je na disabled gdy nie zaznaczymy niezdolności do pracy).
        /// </summary>
        private bool SickCodeEnabledOnStart;

        /// <summary>
        /// Czy można edytować wartości internetowe na początku (gdy wstawiamy zwolnienie, nie czytamy istniejącego).
        /// </summary>
        private bool SeriesEnabledOnStart;

        /// <summary>
        /// Czy można edytować wartości internetowe na początku (gdy wstawiamy zwolnienie, nie czytamy istniejącego).
        /// </summary>
        private bool NumberEnabledOnStart;

        /// <summary>
        /// Czy została wstępnie wybrana marker 'Niepełnosprawne dziecko', po odczytaniu lub wstawieniu nowego rekordu.
        /// </summary>
        private bool isDisabilitySet;

        /// <inheritdoc/>
        public override string Title => "Choroby";

        /// <inheritdoc/>
        public override int HrCompId
        {
            get
            {
                if (!ShowSummaryTable)
                {
                    return 0;
                }
                return SummaryTable.HrCompId;
            }
        }

        /// <inheritdoc/>
        public override int[] EventIds => sickLeavesModel?.GetInstanceIds() ?? Array.Empty<int>();

        /// <summary>
        /// Gets or sets data od.
        /// </summary>
        public virtual DateTime? DateFrom { get; set; }

        /// <summary>
        /// Gets bład z walidacji danych od.
        /// </summary>
        public virtual string DateFromError { get; set; }

        /// <summary>
        /// Gets czy data od jest niepoprawna.
        /// </summary>
        public virtual bool DateFromHasError => DateFromError != null;

        /// <summary>
        /// Gets or sets data do.
        /// </summary>
        public virtual DateTime? DateTo { get; set; }

        /// <summary>
        /// Gets bład z walidacji danych okres oczekiwania do.
        /// </summary>
        public virtual string DateToError { get; set; }

        /// <summary>
        /// Gets czy data do jest niepoprawna.
        /// </summary>
        public virtual bool DateToHasError => DateToError != null;

        /// <summary>
        /// Gets or sets data oczekiwania od.
        /// </summary>
        public virtual DateTime? WaitingPeriodDateFrom { get; set; }

        /// <summary>
        /// Gets bład z walidacji danych okres oczekiwania od.
        /// </summary>
        public virtual string WaitingPeriodDateFromError { get; set; }

        /// <summary>
        /// Gets czy data oczekiwania od jest niepoprawna.
        /// </summary>
        public virtual bool WaitingPeriodDateFromHasError => WaitingPeriodDateFromError != null;

        /// <summary>
        /// Gets or sets data oczekiwania do.
        /// </summary>
        public virtual DateTime? WaitingPeriodDateTo { get; set; }

        /// <summary>
        /// Gets bład z walidacji danych okres oczekiwania od.
        /// </summary>
        public virtual string WaitingPeriodDateToError { get; set; }

        /// <summary>
        /// Gets czy data oczekiwania od jest niepoprawna.
        /// </summary>
        public virtual bool WaitingPeriodDateToHasError => WaitingPeriodDateToError != null;

        /// <summary>
        /// Gets a value indicating whether flaga informuje o dostępności daty oczekiwania do.
        /// </summary>
        public virtual bool WaitingPeriodEnabled => WaitingPeriodDatesVisibility && EventsEnabled;

        /// <summary>
        /// Gets a value indicating flaga informuje o dostępności daty oczekiwania do.
        /// </summary>
        public virtual bool WaitingPeriodDatesVisibility => EmployeeInWaitingPeriod;

        /// <summary>
        /// Gets flaga informuje o dostępności liczby dni pobytu w szpitalu.
        /// </summary>
        public virtual bool HospitalDaysEnabled => datesEnabled && isRangeValid && !ChildOrMemberCare
                && !Covid19
                && !WayToWorkAccident
                && !WorkAccident
                && !WorkDisease
                && SelectedSickCode?.Value != "B";

        /// <summary>
        /// Gets flaga informuje o dostępności flagi 'Świadczenie rehabilitacyjne'.
        /// </summary>
        public virtual bool RehabilitationBenefitEnabled => RehabilitationBenefitEnabledOnStart && !ChildOrMemberCare && !Covid19;

        /// <summary>
        /// Gets flaga informuje o dostępności flagi 'Pracownik objęty okresem wyrównawczym'.
        /// </summary>
        public virtual bool EmployeeInWaitingPeriodEnabled => EventsEnabled && !ChildOrMemberCare && !WayToWorkAccident && !WorkAccident && !WorkDisease && !RehabilitationBenefit && !Covid19;

        /// <summary>
        /// Gets flaga informuje o dostępności dla pola 'Diagnoza'.
        /// </summary>
        public virtual bool SickCodeEnabled => SickCodeEnabledOnStart && !ChildOrMemberCare && !Covid19;

        /// <summary>
        /// Gets flaga informuje o dostępności dla pola 'Seria'.
        /// </summary>
        public virtual bool SeriesEnabled => SeriesEnabledOnStart && !Covid19;

        /// <summary>
        /// Gets flaga informuje o dostępności dla pola 'Nr'.
        /// </summary>
        public virtual bool NumberEnabled => NumberEnabledOnStart && !Covid19;

        /// <summary>
        /// Gets or sets flaga informuje o dostępności dla pola 'Kod pokrewienstwa'.
        /// </summary>
        public virtual bool RelationshipCodeEnabled { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje o dostępności dla pola 'Data urodzenia'.
        /// </summary>
        public virtual bool FamilyMemberBirthdateEnabled { get; set; }

        /// <summary>
        /// Gets flaga informuje o dostępności zmian.
        /// </summary>
        public virtual bool EventsEnabled => sickLeavesModel.IsAllInstancesInActivePeriod;

        /// <summary>
        /// Gets a value indicating whether flaga informuje o dostępności dat od/do.
        /// </summary>
        private bool datesEnabled => (DateConst?.CanEditBegin ?? true) || (DateConst?.CanEditEnd ?? true);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji zakładki.
        /// </summary>
        public virtual string ErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu błędu z walidacji zakładki.
        /// </summary>
        public virtual bool IsErrorVisible => !string.IsNullOrEmpty(ErrorText);

        /// <summary>
        /// Gets or sets tekst ostrzegający z walidacji zakładki.
        /// </summary>
        public virtual string WarningText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu ostrzegającego z walidacji zakładki.
        /// </summary>
        public virtual bool IsWarningVisible => !string.IsNullOrEmpty(WarningText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string SeriesErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu błędu z walidacji danych nieobecności.
        /// </summary>
        public virtual bool IsSeriesErrorVisible => !string.IsNullOrEmpty(SeriesErrorText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string NumberErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu błędu z walidacji danych nieobecności.
        /// </summary>
        public virtual bool IsNumberErrorVisible => !string.IsNullOrEmpty(NumberErrorText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string SickCodeErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool IsSickCodeErrorVisible => !string.IsNullOrEmpty(SickCodeErrorText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string RelationshipCodeErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool IsRelationshipCodeErrorVisible => !string.IsNullOrEmpty(RelationshipCodeErrorText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string FamilyMemberBirthdateErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool IsFamilyMemberBirthdateErrorVisible => !string.IsNullOrEmpty(FamilyMemberBirthdateErrorText);

        /// <summary>
        /// Gets or sets tekst informujący o błędzie z walidacji danych nieobecności.
        /// </summary>
        public virtual string RehabilitationBenefitErrorText { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool IsRehabilitationBenefitErrorVisible => !string.IsNullOrEmpty(RehabilitationBenefitErrorText);

        /// <summary>
        /// Gets or sets seria zasiłku zwolnienia.
        /// </summary>
        public virtual string Series { get; set; }

        /// <summary>
        /// Gets or sets numer zasiłku zwolnienia.
        /// </summary>
        public virtual string Number { get; set; }

        /// <summary>
        /// Gets or sets lista słownikowa 'Kody pokrewienstwa'.
        /// </summary>
        public virtual ObservableCollection<RelationshipCodeDictionaryElement> RelationshipCodes { get; set; }

        /// <summary>
        /// Gets or sets wybrany element słownikowy 'Kody pokrewienstwa'.
        /// </summary>
        public virtual RelationshipCodeDictionaryElement SelectedRelationshipCode { get; set; }

        /// <summary>
        /// Gets or sets bład z walidacji wybranego elementu 'Kody pokrewienstwa'.
        /// </summary>
        public virtual string RelationshipCodeError { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool RelationshipCodeHasError => RelationshipCodeError != null;

        /// <summary>
        /// Gets or sets data urodzenia członka rodziny nad którym przysługuje opieka.
        /// </summary>
        public virtual DateTime? FamilyMemberBirthdate { get; set; }

        /// <summary>
        /// Gets or sets bład z walidacji wybranego elementu 'Kody pokrewienstwa'.
        /// </summary>
        public virtual string FamilyMemberBirthdateError { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool FamilyMemberBirthdateHasError => FamilyMemberBirthdateError != null;

        /// <summary>
        /// Gets or sets lista słownikowa 'Kody chorób (ICD10)'.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> SickCodes { get; set; }

        /// <summary>
        /// Gets or sets wybrany element słownikowy 'Kody chorób (ICD10)'.
        /// </summary>
        public virtual DictionaryElement SelectedSickCode { get; set; }

        /// <summary>
        /// Gets or sets czy ustawić marker 'Niepełnosprawne dziecko' podczas wstawiania nowego normalnego zwolnienia.
        /// </summary>
        public virtual bool Disability { get; set; }

        /// <summary>
        /// Gets czy pokazać widoczność flagi 'Niepełnosprawne dziecko'.
        /// </summary>
        public virtual bool DisabilityVisibility => SelectedRelationshipCode?.DictionaryElement?.Attribute == "1"
                && memberIsOver(14)
                && memberIsUnder(18);

        /// <summary>
        /// Gets or sets czy pokazać komunikat ostrzegający o wartościach z EZŁA.
        /// </summary>
        public virtual bool EzlaWarningVisible
        {
            get
            {
                // Shown only for a disability marker that was set when the record was opened, on
                // editable events with an existing child-care instance whose relationship code and
                // birthdate both come from EZLA.
                if (!EventsEnabled || !Disability || !isDisabilitySet)
                {
                    return false;
                }

                sickLeavesModel.GetInstance(out IEventInstance r, "Opieka nad dzieckiem");

                if (r == null)
                {
                    return false;
                }

                return sickLeavesModel.IsFromEzla(r, 14771, 16124)
                    && sickLeavesModel.IsFromEzla(r, 14771, 16125);
            }
        }

        /// <summary>
        /// Gets or sets w tym czasie pacjent przebywał w szpitalu.
        /// </summary>
        public virtual int HospitalDays { get; set; }

        /// <summary>
        /// Gets or sets bład z walidacji liczby dni pobytu w szpitalu.
        /// </summary>
        public virtual string HospitalDaysError { get; set; }

        /// <summary>
        /// Gets flaga informuje o widoczności komunikatu z błędu z walidacji.
        /// </summary>
        public virtual bool HospitalDaysHasError => HospitalDaysError != null;

        /// <summary>
        /// Gets or sets obiekt z datami 'BeginDate' i 'EndDate' przepisanymi z modelu.
        /// </summary>
        public virtual DateConstraintsWithNotify DateConst { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje czy wybrany zasiłek to 'Opieka nad chorym członkiem rodziny'.
        /// </summary>
        public virtual bool ChildOrMemberCare { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje czy wybrany zasiłek to 'Wypadek w drodze do/z pracy'.
        /// </summary>
        public virtual bool WayToWorkAccident { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje czy wybrany zasiłek to 'Wypadek przy pracy'.
        /// </summary>
        public virtual bool WorkAccident { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje czy wybrany zasiłek to 'Choroba zawodowa'.
        /// </summary>
        public virtual bool WorkDisease { get; set; }

        /// <summary>
        /// Gets or sets flaga informuje czy wybrany zasiłek to 'Opieka nad dzieckiem COVID-19'.
        /// </summary>
        public virtual bool Covid19 { get; set; }

        /// <summary>
        /// Gets or sets flaga 'Swiadczenie rehabilitacyjnie'.
        /// </summary>
        public virtual bool RehabilitationBenefit { get; set; }

        /// <summary>
        /// Gets or sets flaga 'Pracownik z okresem wyrównawczym'.
        /// </summary>
        public virtual bool EmployeeInWaitingPeriod { get; set; }

        /// <summary>
        /// Gets or sets tabela z datami wszystkich konfliktów.
        /// </summary>
        public virtual ObservableCollection<ConflictData> ConflictedAbsences { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether czy zakładka ma pola do edycji (przed zapisem).
        /// </summary>
        public virtual bool IsConflictTableVisible => ConflictedAbsences?.Any() ?? false;

        /// <inheritdoc/>
        public override bool IsSaved => sickLeavesModel.HasEvents;

        /// <summary>
        /// Gets or sets model podsumowania.
        /// </summary>
        public SummaryTableViewModel SummaryTable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether czy istnieją niezapisane zmainy.
        /// </summary>
        public virtual bool HasChanged { get; set; }

        /// <summary>
        /// Gets a value indicating whether czy zakładka jest w trybie do edycji
        /// (przed zapisem lub po zapisie i przed wykonaniem).
        /// </summary>
        public virtual bool IsConfirmed => sickLeavesModel.HasEventsConfirmed;

        /// <summary>
        /// Gets or sets a value indicating whether czy widoczne jest podsumowanie.
        /// </summary>
        public virtual bool ShowSummaryTable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether czy nieobecność jest zmieniona z zewnątrz.
        /// </summary>
        public virtual bool IsAbsenceExternalEdited { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether czy dane kadrowe związane z nieobecnością są zmienione z zewnątrz.
        /// </summary>
        public virtual bool IsHrDataExternalEdited { get; set; }

        /// <summary>
        /// Gets or sets komunikat do wyświetlenia, ze dane zostały zmienione z zewnątrz.
        /// </summary>
        public virtual string HrDataEditedText { get; set; }

        /// <summary>
        /// Gets a value indicating whether czy daty od/do są prawodiłowe (do > od).
        /// </summary>
        private bool isRangeValid => DateFrom.HasValue && DateTo.HasValue && DateTo.Value >= DateFrom.Value;

        /// <summary>
        /// Gets a value indicating whether czy daty okresu oczekiwania są prawodiłowe (do > od)
        /// lub pracownik nie jest w okresie oczekiwania.
        /// </summary>
        private bool isWaitingPeriodRangeValid => !EmployeeInWaitingPeriod || (WaitingPeriodDateFrom.HasValue && WaitingPeriodDateTo.HasValue && WaitingPeriodDateTo.Value >= WaitingPeriodDateFrom.Value);

        /// <summary>
        /// Gets a value indicating whether czy dane członka rodziny wskazują na dziecko, w przypadku opieki.
        /// </summary>
        private bool isChild
        {
            // A child relationship code with no birthdate counts as a child; otherwise the member
            // must be under 14, or under 18 with Disability set.
            get
            {
                // jeżeli kodem pokrewieństwa jest dziecko
                if (SelectedRelationshipCode?.DictionaryElement?.Attribute == "1")
                {
                    // jeżeli data urodzenia jest niepodana
                    if (!FamilyMemberBirthdate.HasValue)
                    {
                        return true;
                    }

                    // member is under 14 years old or under 18 with disability
                    return memberIsUnder(14) || (memberIsUnder(18) && Disability);
                }

                return false;
            }
        }

        /// <summary>
        /// Tworzy zakładkę.
        /// </summary>
        /// <param name="closed">Zdarzenie wykonane po wciśnięciu przycisku Anuluj na dole strony.</param>
        /// <param name="selectEmpVm">Pracownik do którego będzie dotyczyć strona.</param>
        /// <param name="sickLeavesModel">Model do obsługi zakładki.</param>
        /// <param name="openAbsenceListWindow">Funkcja otwierająca okno listy nieobecności.</param>
        /// <param name="selectedDates">Daty pobrane w widoku listy nieobecności.</param>
        public SickLeavesViewModel(
            EventHandler closed,
            SelectEmployeeViewmodel selectEmpVm,
            ISickLeavesModel sickLeavesModel,
            WindowAbsenceListEvent openAbsenceListWindow,
            DateRange selectedDates)
            : base(sickLeavesModel.HasPermissionToExecuteEvent(), closed)
        {
            this.closed = closed;
            this.sickLeavesModel = sickLeavesModel;
            SelectEmpVM = selectEmpVm;
            this.openAbsenceListWindow = openAbsenceListWindow;
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;

            ReadDictionaryData();

            HasChanged = false;

            try
            {
                // Setting the employee, event and dates here must not mark the tab as changed.
                isRefreshing = true;
                this.sickLeavesModel.ChangeEmp(SelectEmpVM.EmployeeId);
                this.sickLeavesModel.ChangeSickLeave("Choroba");

                if (SelectEmpVM.IsEmployeeSelected)
                {
                    UpdateEmployeeData();
                }

                SetHrFieldsEnabled();

                DateConst = new DateConstraintsWithNotify(sickLeavesModel.GetDatesConstraints());

                // Dates picked in the absence list prefill the new absence.
                if (selectedDates is not null)
                {
                    DateFrom = selectedDates.Begin;
                    DateTo = selectedDates.End;
                }

                SummaryShow();
            }
            finally
            {
                isRefreshing = false;
            }

            InitializeButtonsPanel();
        }

        /// <summary>
        /// Tworzy zakładkę z istniejacym zwolnieniem.
        /// </summary>
        /// <param name="closed">Zdarzenie wykonane po wciśnięciu przycisku Anuluj na dole strony.</param>
        /// <param name="selectEmpVm">Pracownik do którego będzie dotyczyć strona.</param>
        /// <param name="sickLeavesModel">Model do obsługi zakładki.</param>
        /// <param name="openAbsenceListWindow">Funkcja otwierająca okno listy nieobecności.</param>
        /// <param name="storageFactory">Fabryka obiektu do obsługi nieobecności.</param>
        /// <param name="instanceId">Instancja zdarzenia do otwarcia.</param>
        public SickLeavesViewModel(
            EventHandler closed,
            SelectEmployeeViewmodel selectEmpVm,
            ISickLeavesModel sickLeavesModel,
            WindowAbsenceListEvent openAbsenceListWindow,
            Func<int, int, DateRange, IHrComponentStorage> storageFactory,
            int instanceId)
            : base(sickLeavesModel.HasPermissionToExecuteEvent(), closed)
        {
            this.closed = closed;
            this.sickLeavesModel = sickLeavesModel;
            SelectEmpVM = selectEmpVm;
            this.openAbsenceListWindow = openAbsenceListWindow;
            this.sickLeavesModel.InstanceId = instanceId;
            SelectEmpVM.EmployeeSelectionChanged += SelectEmpVM_EmployeeSelected;

            ReadDictionaryData();

            HasChanged = false;

            // An existing absence is loaded first; isDisabilitySet records whether the disability
            // marker came from the stored data, for the EZLA warning.
            Refresh();
            isDisabilitySet = Disability;

            InitializeButtonsPanel();

            // Checked after loading, so a stored event type that no longer matches the
            // relationship code or birthdate is shown as an error on opening.
            CheckChildOrMemberCareValid();
        }

        /// <summary>
        /// The forms of the registration screen, which also hand over the category's absence names.
        /// </summary>
        public SickLeavesViewModel(EventHandler closed, SelectEmployeeViewmodel selectEmpVm, ISickLeavesModel sickLeavesModel,
            WindowAbsenceListEvent openAbsenceListWindow, DateRange selectedDates, Tuple<string, int, bool>[] absenceNamesAndIds)
            : this(closed, selectEmpVm, sickLeavesModel, openAbsenceListWindow, selectedDates)
        {
        }

        public SickLeavesViewModel(EventHandler closed, SelectEmployeeViewmodel selectEmpVm, ISickLeavesModel sickLeavesModel,
            WindowAbsenceListEvent openAbsenceListWindow, Func<int, int, DateRange, IHrComponentStorage> storageFactory, int instanceId,
            Tuple<string, int, bool>[] absenceNamesAndIds)
            : this(closed, selectEmpVm, sickLeavesModel, openAbsenceListWindow, storageFactory, instanceId)
        {
        }

        /// <summary>
        /// Otwiera okno listy nieobecności.
        /// </summary>
        public virtual void OpenEmplAbsences()
        {
            var selectedDatesFrom = DateFrom;
            var selectedDatesTo = DateTo;

            // A missing date uses the other one, then today.
            openAbsenceListWindow?.Invoke(
                SelectEmpVM.EmployeeId,
                selectedDatesFrom ?? selectedDatesTo ?? DateTime.Now.Date,
                selectedDatesTo ?? selectedDatesFrom ?? DateTime.Now.Date);
        }

        private void CheckChildOrMemberCareValid()
        {
            if (ChildOrMemberCare)
            {
                if (HasEventChange || HasHrDataChange)
                {
                    var msg = "Występują różnice pomiędzy wartością w danych kadrowych a rodzajem nieobecności.";
                    sickLeavesModel.GetInstance(out IEventInstance care, "Opieka nad dzieckiem");
                    sickLeavesModel.GetInstance(out IEventInstance maternity, "Opieka nad chorym członkiem rodziny");
                    // The mismatch is reported on the relationship code when child care no longer
                    // has the child code, or family-member care has it; otherwise it is reported
                    // on the birthdate.
                    if (care is not null && SelectedRelationshipCode?.DictionaryElement?.Attribute != "1"
                    || care is null && maternity is not null && SelectedRelationshipCode?.DictionaryElement?.Attribute == "1")
                    {
                        RelationshipCodeErrorText = msg;
                    }
                    else
                    {
                        FamilyMemberBirthdateErrorText = msg;
                    }

                    RaisePropertiesChanged();
                    AbsenceEdited();
                }
            }
        }

        private void InitializeButtonsPanel()
        {
            var state = IsConfirmed ? ButtonsPanelState.Confirmed :
                        IsSaved ? ButtonsPanelState.NotConfirmed :
                        ButtonsPanelState.NotSaved;

            ButtonsPanel.SetInitialState(state);

            ButtonsPanel.CanConfrimAbsence += CanConfirmAbsence;

            ButtonsPanel.CanSaveAbsence += CanSaveAbsence;

            ButtonsPanel.ClearForNewAbsence += ClearData;

            ButtonsPanel.SaveAbsence += SaveAbsence;

            ButtonsPanel.ConfirmAbsence += ConfirmAbsence;

            ButtonsPanel.RemoveAbsence += Remove;

            ButtonsPanel.SaveSummary += SaveSummary;

            ButtonsPanel.CanSaveSummary += CanSaveSummary;

            ButtonsPanel.ShowSummary += SummaryShow;

            ButtonsPanel.CanRemoveAbsence += CanRemoveAbsence;
        }

        private void SetHrFieldsEnabled()
        {
            SeriesEnabledOnStart = EventsEnabled;
            NumberEnabledOnStart = EventsEnabled;
            RelationshipCodeEnabled = EventsEnabled;
            FamilyMemberBirthdateEnabled = EventsEnabled;
            RehabilitationBenefitEnabledOnStart = EventsEnabled;
            SickCodeEnabledOnStart = EventsEnabled;

            this.RaisePropertyChanged(x => x.SeriesEnabled);
            this.RaisePropertyChanged(x => x.NumberEnabled);
            this.RaisePropertyChanged(x => x.RelationshipCodeEnabled);
            this.RaisePropertyChanged(x => x.FamilyMemberBirthdateEnabled);
            this.RaisePropertyChanged(x => x.RehabilitationBenefitEnabled);
            this.RaisePropertyChanged(x => x.SickCodeEnabled);
        }

        private void SummaryTable_DataChanged(object sender, EventArgs e)
        {
            // Only the first summary edit after confirmation changes the panel state.
            if (ButtonsPanel?.State == ButtonsPanelState.ExtendedConfirmedEditNoChanges)
            {
                ButtonsPanel?.MoveToSummaryEditedState();
            }
        }

        /// <summary>
        /// Reloads all fields from the model under isRefreshing, so the property-change handlers it
        /// triggers do not mark the tab as edited.
        /// </summary>
        private void Refresh()
        {
            try
            {
                isRefreshing = true;
                // SetInstances yields the stored event name, which SetEvent maps back onto the
                // type flags before dates and HR data are read.
                sickLeavesModel.SetInstances(out string code);
                SetEvent(code);

                sickLeavesModel.GetDates(out DateTime? from, out DateTime? to);

                DateFrom = from;
                DateTo = to;

                sickLeavesModel.GetEmpData(out IEmplData empData);

                if (empData != null)
                {
                    SelectEmpVM.SetEmployee(empData);
                }

                SetHrFieldsEnabled();

                DateConst = new DateConstraintsWithNotify(sickLeavesModel.GetDatesConstraints());

                // HR data is read after SetHrFieldsEnabled and DateConst, and before Disability
                // and HospitalDays are derived from it.
                ReadHrData();

                sickLeavesModel.GetInstance(
                    out IEventInstance care,
                    "Opieka nad dzieckiem");

                // The disability marker is restored only when it could be shown and a child-care
                // instance exists, and either the member is at least 14 at the start date or the
                // care instance does not end before DateTo.
                Disability = DisabilityVisibility
                    && care is not null
                    && (!memberIsUnder(14) || !(care.DataDo < DateTo));

                sickLeavesModel.GetInstance(out IEventInstance r, "Pobyt w szpitalu");
                // Hospital days count both ends of the stored stay, e.g. 3 to 5 March gives 2 + 1
                // = 3 days; no stay gives 0.
                HospitalDays = r == null ? 0 : (int)(r.DataDo.Value - r.DataOd.Value).TotalDays + 1;

                SetErrorOrWarning();

                SummaryShow();
            }
            finally
            {
                isRefreshing = false;
            }
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji zakładki.
        /// </summary>
        protected void OnErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o ostrzeżeniu z walidacji zakładki.
        /// </summary>
        protected void OnWarningTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsWarningVisible);
        }

        #region Checking Events Error

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnSeriesErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsSeriesErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnNumberErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsNumberErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnSickCodeErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsSickCodeErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnRelationshipCodeErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsRelationshipCodeErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnFamilyMemberBirthdateErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsFamilyMemberBirthdateErrorVisible);
        }

        /// <summary>
        /// Powiadamia że zmienił sie text na komunikacie o błędzie z walidacji danych nieobecności.
        /// </summary>
        protected void OnRehabilitationBenefitErrorTextChanged()
        {
            this.RaisePropertyChanged(x => x.IsRehabilitationBenefitErrorVisible);
        }
        #endregion Checking Events Error

        #region Date From|To
        /// <summary>
        /// Wykonana po wyborze nowej daty od do.
        /// </summary>
        protected void OnDateFromChanged()
        {
            // The other date is raised again so its range validation refreshes.
            this.RaisePropertyChanged(x => x.DateTo);

            CheckDateFromError();

            OnDateChanged();
        }

        /// <summary>
        /// Wykonana po wyborze nowej daty od do.
        /// </summary>
        protected void OnDateToChanged()
        {
            this.RaisePropertyChanged(x => x.DateFrom);

            CheckDateToError();

            OnDateChanged();
        }

        /// <summary>
        /// Wykonana po wyborze nowej daty od.
        /// </summary>
        protected void OnWaitingPeriodDateFromChanged()
        {
            WaitingPeriodDateToError = null;

            this.RaisePropertyChanged(x => x.WaitingPeriodDateTo);

            CheckWaitingPeriodDateFromError();

            AbsenceEdited();

            SetErrorOrWarning();
        }

        /// <summary>
        /// Wykonana po wyborze nowej daty do.
        /// </summary>
        protected void OnWaitingPeriodDateToChanged()
        {
            WaitingPeriodDateFromError = null;

            this.RaisePropertyChanged(x => x.WaitingPeriodDateFrom);

            CheckWaitingPeriodDateToError();

            AbsenceEdited();

            SetErrorOrWarning();
        }
        #endregion Date From|To

        #region Hr Fields
        /// <summary>
        /// Wykonana po wyborze nowego kodu pokrowieństwa.
        /// </summary>
        protected void OnSelectedRelationshipCodeChanged()
        {
            RelationshipCodeErrorText = null;

            CheckRelationshipCodeError();

            CheckFamilyMemberBirthdateError();

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po wyborze nowej daty urodzenia.
        /// </summary>
        protected void OnFamilyMemberBirthdateChanged()
        {
            FamilyMemberBirthdateErrorText = null;

            CheckFamilyMemberBirthdateError();

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po wpisaniu nowej wartości w liczbie dni przebytych w szpitalu.
        /// </summary>
        protected void OnHospitalDaysChanged()
        {
            SetEvents();

            AbsenceEdited();

            CheckHospitalDaysError();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi Disability.
        /// </summary>
        protected void OnDisabilityChanged()
        {
            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi ChildOrMemberCare.
        /// </summary>
        protected void OnChildOrMemberCareChanged()
        {
            if (ChildOrMemberCare)
            {
                UnselectAllExcept(nameof(ChildOrMemberCare));
            }

            CheckRelationshipCodeError();

            CheckFamilyMemberBirthdateError();

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi WayToWorkAccident.
        /// </summary>
        protected void OnWayToWorkAccidentChanged()
        {
            if (WayToWorkAccident)
            {
                UnselectAllExcept(nameof(WayToWorkAccident));
            }

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi WorkAccident.
        /// </summary>
        protected void OnWorkAccidentChanged()
        {
            if (WorkAccident)
            {
                UnselectAllExcept(nameof(WorkAccident));
            }

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi WorkDisease.
        /// </summary>
        protected void OnWorkDiseaseChanged()
        {
            if (WorkDisease)
            {
                UnselectAllExcept(nameof(WorkDisease));
            }

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi Covid19.
        /// </summary>
        protected void OnCovid19Changed()
        {
            if (Covid19)
            {
                UnselectAllExcept(nameof(Covid19));
            }

            SetProperties();

            SetEvents();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie zaznaczeniu flagi RehabilitationBenefit.
        /// </summary>
        protected void OnRehabilitationBenefitChanged()
        {
            RehabilitationBenefitErrorText = null;

            SetProperties();

            RaisePropertiesChanged();

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po wybraniu Diagnozy (kodu ICD10).
        /// </summary>
        protected void OnSelectedSickCodeChanged()
        {
            SickCodeErrorText = null;

            SetProperties();

            RaisePropertiesChanged();

            AbsenceEdited();
        }
        #endregion Hr Fields

        /// <summary>
        /// Wykonana gdy zmieni się wartość <see cref="ShowSummaryTable"/>.
        /// </summary>
        protected void OnShowSummaryTableChanged()
        {
            if (!ShowSummaryTable)
            {
                IsHrDataExternalEdited = false;
            }
        }

        /// <summary>
        /// Wykonana po wpisaniu nowej wartości w polu <see cref="Series"/>.
        /// </summary>
        protected void OnSeriesChanged()
        {
            SeriesErrorText = null;

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po wpisaniu nowej wartości w polu <see cref="Number"/>.
        /// </summary>
        protected void OnNumberChanged()
        {
            NumberErrorText = null;

            AbsenceEdited();
        }

        /// <summary>
        /// Wykonana po zmianie flagi <see cref="EmployeeInWaitingPeriod"/>.
        /// </summary>
        protected void OnEmployeeInWaitingPeriodChanged()
        {
            // Waiting-period availability and the other enabled states depend on this flag.
            RaisePropertiesChanged();
        }

        private void SelectEmpVM_EmployeeSelected(object sender, EventArgs e)
        {
            sickLeavesModel.ChangeEmp(SelectEmpVM.EmployeeId);
            UpdateEmployeeData();
            AbsenceEdited();
        }

        /// <summary>
        /// Changes made while refreshing are not treated as user edits; otherwise the first edit
        /// after confirmation hides the summary and moves the buttons panel to the absence-edited
        /// state.
        /// </summary>
        private void AbsenceEdited()
        {
            if (!isRefreshing)
            {
                HasChanged = true;
                if (ButtonsPanel?.State == ButtonsPanelState.ExtendedConfirmedEditNoChanges
                    || ButtonsPanel?.State == ButtonsPanelState.ExtendedConfirmedSummaryEdited)
                {
                    ShowSummaryTable = false;
                    ButtonsPanel?.MoveToAbsenceEditedState();
                }
            }
        }

        /// <summary>
        /// Ustawia dostępność propercji.
        /// </summary>
        private void SetProperties()
        {
            // Each field is cleared only when it was editable at start and is now disabled by the
            // chosen type; a field that was never editable keeps the value read from the record.
            if (!RehabilitationBenefitEnabled && RehabilitationBenefitEnabledOnStart)
            {
                RehabilitationBenefit = false;
            }

            // Hospital days are reset only when the dates can be edited, so a locked record keeps
            // its stored stay.
            if (!HospitalDaysEnabled && datesEnabled)
            {
                HospitalDays = 0;
            }

            if (!SickCodeEnabled && SickCodeEnabledOnStart)
            {
                SelectedSickCode = null;
            }

            if (!SeriesEnabled && SeriesEnabledOnStart)
            {
                Series = null;
            }

            if (!NumberEnabled && NumberEnabledOnStart)
            {
                Number = null;
            }

            if (!DisabilityVisibility)
            {
                Disability = false;
            }

            var isEmployeeInWaitingPeriodEnabled = EmployeeInWaitingPeriodEnabled;

            // With events enabled but the flag unavailable for the chosen type, the flag is forced
            // off; otherwise it is recomputed from the current dates.
            if (!isEmployeeInWaitingPeriodEnabled && EventsEnabled)
            {
                EmployeeInWaitingPeriod = false;
            }
            else
            {
                // wczytanie informacji, czy daty mieszczą się w okresie wyrównawczym
                UpdateEmployeeInWaitingPeriod();
            }
        }

        /// <summary>
        /// Ustawia zdarzenia za pomocą flag.
        /// </summary>
        private void SetEvents()
        {
            // The event name follows the flags, and the model receives the hospital stay and dates
            // with an age limit of 18 when Disability is set and 14 otherwise.
            sickLeavesModel.ChangeSickLeave(GetEventName());

            sickLeavesModel.SetHospitalStayAndSickLeaveDates(DateFrom, DateTo, HospitalDays, FamilyMemberBirthdate, Disability ? 18 : 14);

            SetErrorOrWarning();
        }

        /// <summary>
        /// Wykonane przy zmienie daty od/do.
        /// </summary>
        private void OnDateChanged()
        {
            // aktualizacja flagi EmployeeInWaitingPeriod
            UpdateEmployeeInWaitingPeriod();

            SetEvents();

            AbsenceEdited();

            CheckHospitalDaysError();
        }

        /// <summary>
        /// Powiadamia że zmieniły się proprcje o dostępności.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            this.RaisePropertyChanged(x => x.HospitalDaysEnabled);
            this.RaisePropertyChanged(x => x.RehabilitationBenefitEnabled);
            this.RaisePropertyChanged(x => x.EmployeeInWaitingPeriodEnabled);
            this.RaisePropertyChanged(x => x.WaitingPeriodDatesVisibility);
            this.RaisePropertyChanged(x => x.SickCodeEnabled);
            this.RaisePropertyChanged(x => x.DisabilityVisibility);
            this.RaisePropertyChanged(x => x.IsSaved);
            this.RaisePropertyChanged(x => x.IsConflictTableVisible);
            this.RaisePropertyChanged(x => x.WaitingPeriodEnabled);
            this.RaisePropertyChanged(x => x.SeriesEnabled);
            this.RaisePropertyChanged(x => x.NumberEnabled);
            this.RaisePropertyChanged(x => x.EventsEnabled);
            this.RaisePropertyChanged(x => x.EzlaWarningVisible);
        }

        private void ClearErrors()
        {
            SeriesErrorText = null;
            NumberErrorText = null;
            SickCodeErrorText = null;
            RehabilitationBenefitErrorText = null;
            RelationshipCodeErrorText = null;
            FamilyMemberBirthdateErrorText = null;
        }

        /// <summary>
        /// The five type flags are mutually exclusive; turning one on clears the rest. Passing an
        /// empty name clears all of them.
        /// </summary>
        private void UnselectAllExcept(string name)
        {
            var setFalse = new Dictionary<string, Action>
            {
                { nameof(ChildOrMemberCare), () => ChildOrMemberCare = false },
                { nameof(WayToWorkAccident), () => WayToWorkAccident = false },
                { nameof(WorkAccident), () => WorkAccident = false },
                { nameof(WorkDisease), () => WorkDisease = false },
                { nameof(Covid19), () => Covid19 = false },
            };

            // Setting a flag to false fires its change handler, which does not call this method
            // again because it only unselects when the flag is true.
            foreach (var flag in setFalse.Where(x => x.Key != name))
            {
                flag.Value();
            }
        }

        /// <summary>
        /// True when the member reaches the given age after the reference date, which is DateFrom,
        /// then DateTo, then today. With no birthdate the left side is DateTime.MinValue, so the
        /// result is false.
        /// </summary>
        private bool memberIsUnder(int years)
        {
            return (FamilyMemberBirthdate?.AddYears(years) ?? default) > (DateFrom ?? DateTo ?? DateTime.Now.Date);
        }

        /// <summary>
        /// Compares against DateTo first (then DateFrom, then today), so a member who turns 14
        /// during the leave counts as over 14. False when no birthdate is set.
        /// </summary>
        private bool memberIsOver(int years)
        {
            return FamilyMemberBirthdate.HasValue
                && FamilyMemberBirthdate.Value.AddYears(years) <= (DateTo ?? DateFrom ?? DateTime.Now.Date);
        }

        /// <summary>
        /// Czyta dane słowników o kodzie pokrewieństwa i chorobach ICD-10.
        /// </summary>
        private void ReadDictionaryData()
        {
            RelationshipCodes =
                sickLeavesModel?
                .ReadDictionary(DictionaryName.KodPokrewienstwa)
                .Select(d => new RelationshipCodeDictionaryElement(d))
                .OrderBy(o => o.DisplayText)
                .ToObservableCollection()
                ?? new ObservableCollection<RelationshipCodeDictionaryElement>();

            SickCodes = sickLeavesModel?.ReadDictionary(DictionaryName.KodyChoroby).ToObservableCollection() ?? new ObservableCollection<DictionaryElement>();

            SelectedRelationshipCode = RelationshipCodes.FirstOrDefault(c => c.DictionaryElement?.Attribute == "1");
        }

        /// <summary>
        /// Aktualizuje flagę 'Pracownik objęty okresem wyrównawczym'.
        /// </summary>
        private void UpdateEmployeeData()
        {
            UpdateEmployeeInWaitingPeriod();
            SetErrorOrWarning();
        }

        /// <summary>
        /// Aktualizuje flagę 'Pracownik objęty okresem wyrównawczym'.
        /// </summary>
        private void UpdateEmployeeInWaitingPeriod()
        {
            DateTime? begin = default;
            DateTime? end = default;
            // When no model is present the state falls back to false and both waiting-period dates
            // to null.
            var state = sickLeavesModel?.ReadEmployeeInWaitingPeriod(DateFrom, DateTo, out begin, out end) ?? default;

            // The flag is overwritten only when events are read-only or it may be edited; the
            // waiting-period dates are always replaced with those just read.
            if (!EventsEnabled || EmployeeInWaitingPeriodEnabled)
            {
                EmployeeInWaitingPeriod = state;
            }

            WaitingPeriodDateFrom = begin;
            WaitingPeriodDateTo = end;
        }

        /// <summary>
        /// Gets dane gotowe do zapisania.
        /// </summary>
        private bool IsDataCorrectForSave => !HasValidationError
                    && isRangeValid
                    && isWaitingPeriodRangeValid
                    && string.IsNullOrEmpty(ErrorText)
                    && SelectEmpVM.IsEmployeeSelected;

        /// <summary>
        /// Gets a value indicating whether czy w zakładce występują błędy.
        /// </summary>
        private bool HasValidationError =>
            DateFromHasError ||
            DateToHasError ||
            WaitingPeriodDateFromHasError ||
            WaitingPeriodDateToHasError ||
            RelationshipCodeHasError ||
            FamilyMemberBirthdateHasError ||
            HospitalDaysHasError;

        /// <summary>
        /// Gets a value indicating whether czy zakładka jest w trybie do zmiany zdarzeń.
        /// </summary>
        private bool HasEventChange => sickLeavesModel.HasDatesChanged || sickLeavesModel.HasEventChanged;

        /// <summary>
        /// Gets a value indicating whether czy zakładka jest w trybie do zmiany danych kadrowych.
        /// </summary>
        private bool HasHrDataChange =>
            sickLeavesModel.HasDataChanged(SickLeaveData.SickCode, SelectedSickCode) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.RehabilitationBenefit, RehabilitationBenefit) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.Series, Series) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.Number, Number) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.RelationshipCode, SelectedRelationshipCode?.DictionaryElement) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.FamilyMemberBirthdate, FamilyMemberBirthdate);

        /// <summary>
        /// Gets a value indicating whether czy zakładka jest w trybie do zmiany genczasu wyrównawczego.
        /// </summary>
        private bool HasWaitingPeriodChange =>
            EmployeeInWaitingPeriod
            && (sickLeavesModel.HasDataChanged(SickLeaveData.WaitingPeriodDateFrom, WaitingPeriodDateFrom) ||
            sickLeavesModel.HasDataChanged(SickLeaveData.WaitingPeriodDateTo, WaitingPeriodDateTo));

        /// <summary>
        /// Sprawdza poprawność danych i wystepowanie błędów.
        /// </summary>
        /// <returns>Czy dane poprawne i można je zapisać lub edytować.</returns>
        private bool Validate()
        {
            // Relationship and birthdate checks are rerun first because they depend on the current
            // flags and may not have run since the last change.
            CheckRelationshipCodeError();
            CheckFamilyMemberBirthdateError();

            // Field errors stop validation before the model conflict check runs.
            if (HasValidationError)
            {
                return false;
            }

            SetErrorOrWarning();

            // IsDataCorrectForSave also requires valid ranges, no tab error and a selected
            // employee.
            return IsDataCorrectForSave;
        }

        /// <summary>
        /// Ustawia informacje błędu zakładki. Sprawdza czy wystepuja konflikty.
        /// </summary>
        private void SetErrorOrWarning()
        {
            // Messages and conflicts are cleared first, so an invalid range leaves the tab with no
            // error, warning or conflict table.
            ErrorText = null;
            WarningText = null;
            ConflictedAbsences = null;

            if (!isRangeValid || !isWaitingPeriodRangeValid)
            {
                RaisePropertiesChanged();
                return;
            }

            // Conflicts are checked only for an unsaved absence or changed dates, event or waiting
            // period, and are skipped while the hospital-days count is invalid.
            if (!IsSaved || HasEventChange || HasWaitingPeriodChange)
            {
                if (!HospitalDaysHasError)
                {
                    // Relationship and birthdate data are passed to the check only when neither
                    // field has a validation error.
                    if (!sickLeavesModel.CheckIfSickLeaveCanBeChanged(out string msg, out bool isWarning, !RelationshipCodeHasError && !FamilyMemberBirthdateHasError, HasWaitingPeriodChange, WaitingPeriodDateFrom, WaitingPeriodDateTo, out ConflictData[] conflictedAbsences))
                    {
                        ErrorText = msg;
                    }
                    else if (isWarning)
                    {
                        WarningText = msg;
                    }

                    ConflictedAbsences = conflictedAbsences.ToObservableCollection();
                }
            }

            RaisePropertiesChanged();
        }

        /// <summary>
        /// Zapisuje zdarzenia za pomocą flag.
        /// </summary>
        /// <returns>Czy zdarzenia zostały poprawnie zapisane.</returns>
        private bool SaveEvents()
        {
            if (!sickLeavesModel.SaveEvents(out var msg))
            {
                MessageBoxService?.Invoke(msg, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Aktualizuje zdarzenia za pomocą flag.
        /// </summary>
        /// <returns>Czy zdarzenia zostały poprawnie zapisane.</returns>
        private bool UpdateEvents()
        {
            if (!sickLeavesModel.UpdateEvents(out var msg, HasWaitingPeriodChange, WaitingPeriodDateFrom, WaitingPeriodDateTo))
            {
                MessageBoxService?.Invoke(AbsenceRegistrationResources.AbsenceUpdateError, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zatwierdza nieobecności.
        /// </summary>
        /// <returns>Czy operacja zakończyła się sukcesem.</returns>
        private bool ExecuteEvent()
        {
            if (!sickLeavesModel.ConfirmEvents(out var msg))
            {
                MessageBoxService?.Invoke(msg, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Aktualizuje dane kadrowe.
        /// </summary>
        /// <returns>Czy dane zostały poprawnie zapisane.</returns>
        private bool UpdateHrData()
        {
            // Relationship code and birthdate are saved only for family-care leave, otherwise null
            // is written; if medical data fails to save, the benefit data is not attempted.
            if (!sickLeavesModel.SaveMedicalHrData(
                    Series,
                    Number,
                    ChildOrMemberCare ? SelectedRelationshipCode?.DictionaryElement : null,
                    ChildOrMemberCare ? FamilyMemberBirthdate : null)
                || !sickLeavesModel.SaveBenefitHrData(
                    SelectedSickCode,
                    RehabilitationBenefit))
            {
                MessageBoxService?.Invoke(AbsenceRegistrationResources.AbsenceDataSaveError, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zapisuje dane kadrowe o wyrówanwczym okresie zapomogi.
        /// </summary>
        /// <returns>Czy dane zostały poprawnie zapisane.</returns>
        private bool SaveHrData()
        {
            // Waiting-period HR data is written only when the employee is flagged; otherwise this
            // returns true.
            if (EmployeeInWaitingPeriod && !sickLeavesModel.SaveEmployeeInWaitingPeriodHrData(WaitingPeriodDateFrom, WaitingPeriodDateTo))
            {
                MessageBoxService?.Invoke(AbsenceRegistrationResources.AbsenceDataSaveError, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ustawia dane do różnic w stosunku do bazowych.
        /// </summary>
        private void SetData()
        {
            sickLeavesModel.SetData(SickLeaveData.SickCode, SelectedSickCode);
            sickLeavesModel.SetData(SickLeaveData.RehabilitationBenefit, RehabilitationBenefit);
            sickLeavesModel.SetData(SickLeaveData.Series, Series);
            sickLeavesModel.SetData(SickLeaveData.Number, Number);
            sickLeavesModel.SetData(SickLeaveData.RelationshipCode, SelectedRelationshipCode?.DictionaryElement);
            sickLeavesModel.SetData(SickLeaveData.FamilyMemberBirthdate, FamilyMemberBirthdate);
            sickLeavesModel.SetData(SickLeaveData.WaitingPeriodDateFrom, WaitingPeriodDateFrom);
            sickLeavesModel.SetData(SickLeaveData.WaitingPeriodDateTo, WaitingPeriodDateTo);
        }

        /// <summary>
        /// Czyta dane kadrowe.
        /// </summary>
        private void ReadHrData()
        {
            ClearErrors();

            // The string arguments to ReadHrData identify the HR component and field; each field
            // is assigned only when the read succeeds, so failed reads keep the current value.
            if (sickLeavesModel.ReadHrData(out var ids, out string id, 14320, 14308, out string error, false))
            {
                // A non-numeric code leaves the selection null.
                var intId = int.TryParse(id, out var v) ? v : (int?)null;
                SelectedSickCode = SickCodes.FirstOrDefault(c => c.ValueId == intId);
                SickCodeErrorText = error;
            }

            if (sickLeavesModel.ReadHrData(out ids, out id, 14320, 14305, out error, false))
            {
                // Rehabilitation benefit is true only when the stored id equals the dictionary
                // entry matching RehabilitationBenefitString, and that entry appears among the
                // allowed ids.
                RehabilitationBenefit = false;
                var title = sickLeavesModel.ReadDictionary(DictionaryName.TytulZasilku)
                    .FirstOrDefault(c => c.Value == sickLeavesModel.RehabilitationBenefitString);
                if (ids != null && ids.Contains(title?.ValueId.ToString()))
                {
                    RehabilitationBenefit = id == title?.ValueId.ToString();
                    RehabilitationBenefitErrorText = error;
                }
            }

            if (sickLeavesModel.ReadHrData(out ids, out id, 14771, 14810, out error, true))
            {
                Series = id;
                SeriesErrorText = error;
            }

            if (sickLeavesModel.ReadHrData(out ids, out id, 14771, 14809, out error, true))
            {
                Number = id;
                NumberErrorText = error;
            }

            if (sickLeavesModel.ReadHrData(out ids, out id, 14771, 16124, out error, true))
            {
                var intId = int.TryParse(id, out var v) ? v : (int?)null;
                SelectedRelationshipCode = RelationshipCodes.FirstOrDefault(c => c.DictionaryElement?.ValueId == intId);
                // An unknown relationship code on an existing child-care absence falls back to the
                // first code marked as child.
                if (SelectedRelationshipCode == null)
                {
                    sickLeavesModel.GetInstance(out IEventInstance care, "Opieka nad dzieckiem");
                    if (care != null)
                    {
                        SelectedRelationshipCode = RelationshipCodes.FirstOrDefault(c => c.DictionaryElement?.Attribute == "1");
                    }
                }

                RelationshipCodeErrorText = error;
            }

            if (sickLeavesModel.ReadHrData(out ids, out id, 14771, 16125, out error, true))
            {
                // An unparsable birthdate becomes null.
                FamilyMemberBirthdate = DateTime.TryParse(id, out var v) ? v : null;
                FamilyMemberBirthdateErrorText = error;
            }

            // The values just read are stored as the baseline that HasDataChanged compares
            // against.
            SetData();
        }

        /// <summary>
        /// Shared by Save (withExecute false) and Confirm (withExecute true); returns false as soon
        /// as validation or any save step fails.
        /// </summary>
        private bool Update(bool withExecute)
        {
            if (!Validate())
            {
                return false;
            }

            try
            {
                // While updating is set, UpdateOnExternalAbsenceChange and
                // UpdateOnExternalHrDataChange ignore notifications, so this tab's own writes are
                // not reported back to it as edits by another user.
                updating = true;
                // Waiting-period HR data is written before the events, so a failure here stops the
                // save before any event is created or updated.
                if (HasWaitingPeriodChange && !SaveHrData())
                {
                    return false;
                }

                // An unsaved tab creates its events; a saved one only updates them when dates,
                // event type or waiting-period data differ from what was read, otherwise this step
                // is skipped.
                if (!IsSaved)
                {
                    if (!SaveEvents())
                    {
                        return false;
                    }
                }
                else if (HasEventChange || HasWaitingPeriodChange)
                {
                    if (!UpdateEvents())
                    {
                        return false;
                    }
                }

                if (!sickLeavesModel.SaveInstances())
                {
                    return false;
                }

                // HR data is saved after SaveInstances, and confirmation runs last, only when
                // every earlier step succeeded; any false return leaves HasChanged set.
                if (!UpdateHrData())
                {
                    return false;
                }

                if (withExecute)
                {
                    if (!ExecuteEvent())
                    {
                        return false;
                    }
                }

                HasChanged = false;
            }
            finally
            {
                updating = false;
                // Refresh runs in finally so the view is reloaded from the model after every save
                // attempt, including a failed or partial one, and updating is cleared first so
                // external-change notifications raised by that reload are handled again.
                Refresh();
                this.RaisePropertyChanged(x => x.IsConfirmed);
            }

            return true;
        }

        private bool Remove()
        {
            if (!sickLeavesModel.RemoveEvents(out var msg))
            {
                MessageBoxService?.Invoke(msg, string.Empty, MessageButton.OK, MessageIcon.Error);
                return false;
            }

            RaisePropertiesChanged();
            return true;
        }

        /// <summary>
        /// Pobiera nazwę zdarzenia z flagi.
        /// </summary>
        /// <returns>Nazwa zdarzenia na podstawie ustawionej flagi.</returns>
        private string GetEventName()
        {
            // Plain sickness is the default when no type flag is set; care becomes child care only
            // when isChild holds.
            string ev = "Choroba";

            // opieka nad chorym członkiem rodziny / dzieckiem
            if (ChildOrMemberCare)
            {
                ev = "Opieka nad chorym członkiem rodziny";
                if (isChild)
                {
                    ev = "Opieka nad dzieckiem";
                }
            }
            else if (WayToWorkAccident)
            {
                ev = "Wypadek w drodze do/z pracy";
            }
            else if (WorkAccident)
            {
                ev = "Wypadek przy pracy";
            }
            else if (WorkDisease)
            {
                ev = "Choroba zawodowa";
            }
            else if (Covid19)
            {
                ev = "Opieka nad dzieckiem COVID-19";
            }

            return ev;
        }

        /// <summary>
        /// Any name outside the listed cases clears every type flag, so the tab shows plain
        /// sickness.
        /// </summary>
        private void SetEvent(string eventName)
        {
            switch (eventName)
            {
                case "Opieka nad chorym członkiem rodziny":
                case "Opieka nad dzieckiem":
                    ChildOrMemberCare = true;
                    break;
                case "Wypadek w drodze do/z pracy":
                    WayToWorkAccident = true;
                    break;
                case "Wypadek przy pracy":
                    WorkAccident = true;
                    break;
                case "Choroba zawodowa":
                    WorkDisease = true;
                    break;
                case "Opieka nad dzieckiem COVID-19":
                    Covid19 = true;
                    break;
                default:
                    UnselectAllExcept(string.Empty);
                    break;
            }
        }

        /// <inheritdoc/>
        public override void ClearData()
        {
            try
            {
                // The summary is hidden before isRefreshing is set, and external-edit flags are
                // reset in finally so a new absence starts unlocked.
                ShowSummaryTable = false;
                isRefreshing = true;
                sickLeavesModel.Clear();
                DateFrom = null;
                DateTo = null;
                HospitalDays = 0;
                SelectedSickCode = null;
                Series = null;
                Number = null;
                RehabilitationBenefit = false;
                FamilyMemberBirthdate = null;
                SelectedRelationshipCode = RelationshipCodes.FirstOrDefault(c => c.DictionaryElement?.Attribute == "1");
                Disability = false;
                UnselectAllExcept(string.Empty);
                sickLeavesModel.ChangeSickLeave("Choroba");
                SummaryTable = null;
                SetData();
                HasChanged = false;
                RaisePropertiesChanged();
            }
            finally
            {
                isRefreshing = false;
                IsAbsenceExternalEdited = false;
                IsHrDataExternalEdited = false;
                this.RaisePropertyChanged(x => x.IsConfirmed);
            }
        }

        private bool CanSaveAbsence()
        {
            // Saving is allowed for a new absence, or for an unconfirmed one with changes, and
            // never after an external edit.
            return (!IsSaved || (!IsConfirmed && HasChanged)) && IsDataCorrectForSave && !IsAbsenceExternalEdited;
        }

        private bool CanConfirmAbsence()
        {
            // Confirming is allowed when unconfirmed or changed since the last confirmation.
            return (!IsConfirmed || HasChanged) && IsDataCorrectForSave && !IsAbsenceExternalEdited;
        }

        private bool ConfirmAbsence()
        {
            return Update(true);
        }

        private bool SaveAbsence()
        {
            return Update(false);
        }

        /// <summary>
        /// Detaches the handler from the previous summary before replacing it; a summary exists and
        /// is shown only for confirmed absences.
        /// </summary>
        private void SummaryShow()
        {
            if (SummaryTable is not null)
            {
                SummaryTable.DataChanged -= SummaryTable_DataChanged;
            }

            // An unconfirmed absence leaves SummaryTable null, and HrCompId then returns 0 because
            // the summary is hidden.
            SummaryTable = IsConfirmed ? sickLeavesModel.GetSummaryTable() : null;
            this.RaisePropertyChanged(x => x.SummaryTable);

            if (SummaryTable is not null)
            {
                SummaryTable.DataChanged += SummaryTable_DataChanged;
            }

            ShowSummaryTable = IsConfirmed;
        }

        private bool SaveSummary()
        {
            // Blocks external HR-change notifications while this tab commits its own summary
            // edits.
            updating = true;
            var ok = SummaryTable?.CommitAllChanges() ?? true;
            updating = false;
            return ok;
        }

        private bool CanSaveSummary()
        {
            return !IsAbsenceExternalEdited && !IsHrDataExternalEdited;
        }

        private bool CanRemoveAbsence()
        {
            return sickLeavesModel.CanRemoveEvents() && !IsAbsenceExternalEdited;
        }

        /// <summary>
        /// Zamyka formtaka zakładki.
        /// </summary>
        private void Close()
        {
            closed?.Invoke(this, new EventArgs());
        }

        /// <inheritdoc/>
        public override void UpdateOnExternalAbsenceChange(SigOptCodes code, IEventInstance evInstance)
        {
            if (updating || evInstance?.IdPracownika != SelectEmpVM.EmployeeId)
            {
                return;
            }

            // With no instance opened (a new absence), only the conflict check is refreshed.
            if (sickLeavesModel.InstanceId.GetValueOrDefault() == 0)
            {
                SetErrorOrWarning();
                return;
            }

            // A change to an absence this tab does not hold only refreshes the conflict check,
            // since it may create or remove a conflict.
            if (!sickLeavesModel.HasInstance(evInstance.IdInst))
            {
                SetErrorOrWarning();
                return;
            }

            // Deletion of this absence closes the tab. Any other change locks save, confirm and
            // remove through IsAbsenceExternalEdited.
            if (code == SigOptCodes.Delete)
            {
                msgService.ShowError("Nieobecność została usunięta przez innego użytkownika. Nastąpi zamknięcie okna.");
                ButtonsPanel.Close();
            }
            else
            {
                IsAbsenceExternalEdited = true;
            }
        }

        /// <inheritdoc/>
        public override void UpdateOnExternalHrDataChange(SigOptCodes code, IHRValue hrValue, bool isExternal)
        {
            if (updating || !ShowSummaryTable)
            {
                return;
            }

            // Only HR changes that start or end within the summary range mark the summary as
            // externally edited, which disables saving it.
            var range = SummaryTable.Range;
            if ((hrValue.BeginDate.HasValue && range.Contains(hrValue.BeginDate.Value))
                || (hrValue.EndDate.HasValue && range.Contains(hrValue.EndDate.Value)))
            {
                var whoEdited = isExternal ? " przez innego użytkownika." : ".";
                HrDataEditedText = $"Dane w podsumowaniu zostały zmodyfikowane{whoEdited}";
                IsHrDataExternalEdited = true;
            }
        }

        private void CheckRelationshipCodeError()
        {
            // An empty relationship code is an error only for editable family-care leave.
            RelationshipCodeError = RelationshipCodeEnabled && ChildOrMemberCare && SelectedRelationshipCode is null
                ? Properties.AbsenceRegistrationResources.NotEmptyValue
                : null;

            this.RaisePropertyChanged(x => x.RelationshipCodeHasError);
        }

        private void CheckFamilyMemberBirthdateError()
        {
            // Birthdate is required only for unsaved child care with the child relationship code.
            FamilyMemberBirthdateError =
                FamilyMemberBirthdateEnabled &&
                !IsSaved &&
                ChildOrMemberCare &&
                SelectedRelationshipCode?.DictionaryElement?.Attribute == "1" &&
                !FamilyMemberBirthdate.HasValue
                    ? Properties.AbsenceRegistrationResources.NotEmptyValue
                    : null;

            this.RaisePropertyChanged(x => x.FamilyMemberBirthdateHasError);
        }

        private void CheckHospitalDaysError()
        {
            // The stay may not exceed the absence length with both ends counted, e.g. 1 to 10
            // March allows 10 days. With an invalid range the comparison is against the value
            // itself, so no error is shown.
            HospitalDaysError = HospitalDaysEnabled && HospitalDays > (!isRangeValid ? HospitalDays : ((DateTo - DateFrom)?.Days ?? 0) + 1)
                ? "Liczba dni pobytu w szpitalu nie może przekraczać liczby dni nieobecności."
                : null;

            this.RaisePropertyChanged(x => x.HospitalDaysHasError);
        }

        private void CheckDateFromError()
        {
            DateToError = DateFrom > DateTo && DateFrom.HasValue && DateTo.HasValue
            ? Properties.AbsenceRegistrationResources.EndDateLessThanBeginDate : null;

            // The minimum-date error is added only when no range error is set and the day is also
            // not enabled by the model.
            DateFromError = DateToError == null && DateFrom.HasValue && DateConst != null && DateFrom < DateConst?.MinBegin
                && !sickLeavesModel.IsDayEnabled(DateFrom.Value)
                ? $"Data nie może być mniejsza niż {DateConst?.MinBegin.ToString("yyyy-MM-dd")}"
                : null;

            this.RaisePropertyChanged(x => x.DateFromHasError);
            this.RaisePropertyChanged(x => x.DateToHasError);
        }

        private void CheckDateToError()
        {
            DateToError = DateFrom > DateTo && DateFrom.HasValue && DateTo.HasValue
            ? Properties.AbsenceRegistrationResources.EndDateLessThanBeginDate : null;

            DateToError = DateToError == null && DateTo.HasValue && DateConst != null && DateTo < DateConst?.MinEnd
                && !sickLeavesModel.IsDayEnabled(DateTo.Value)
                ? $"Data nie może być mniejsza niż {DateConst?.MinEnd.ToString("yyyy-MM-dd")}"
                : DateToError;

            this.RaisePropertyChanged(x => x.DateFromHasError);
            this.RaisePropertyChanged(x => x.DateToHasError);
        }

        private void CheckWaitingPeriodDateFromError()
        {
            WaitingPeriodDateToError = null;

            WaitingPeriodDateFromError = WaitingPeriodDateFrom.HasValue && WaitingPeriodDateTo.HasValue && WaitingPeriodDateFrom.Value > WaitingPeriodDateTo.Value
            ? Properties.AbsenceRegistrationResources.BeginDateLaterThanEndDate : null;

            this.RaisePropertyChanged(x => x.WaitingPeriodDateFromHasError);
            this.RaisePropertyChanged(x => x.WaitingPeriodDateToHasError);
        }

        private void CheckWaitingPeriodDateToError()
        {
            WaitingPeriodDateFromError = null;

            WaitingPeriodDateToError = WaitingPeriodDateFrom.HasValue && WaitingPeriodDateTo.HasValue && WaitingPeriodDateFrom.Value > WaitingPeriodDateTo.Value
            ? Properties.AbsenceRegistrationResources.EndDateLessThanBeginDate : null;

            this.RaisePropertyChanged(x => x.WaitingPeriodDateFromHasError);
            this.RaisePropertyChanged(x => x.WaitingPeriodDateToHasError);
        }
    }
}
