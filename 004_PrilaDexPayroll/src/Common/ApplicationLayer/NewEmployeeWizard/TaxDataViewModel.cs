/*
 * Backs the tax-data step of the new-employee wizard. Most properties read and write HR data held
 * by the base class through GetHrData/SetHrData, keyed by HrDataName. Pairs of bool properties act
 * as radio buttons over dictionary selections: a setter acts only when given true, and each
 * On...Changed handler re-raises the whole group. Templates are exchanged as DataSlot arrays
 * through ReadTemplates and SaveTemplates. SaveWizardHrData fills the view from stored data and
 * sets first-visit defaults, and ReadWizardHrData writes derived flags and component dates back
 * before handing off to the base.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.BusinessLayer.Tools;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// Klasa obsługująca okno "Dane podatkowe" 
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class TaxDataViewModel : BaseVmAsDictDataAndEventTempsStorage
    {
        /// <summary>
        /// Lists the template ids this step works with. The fields below are consts, so they are
        /// compile-time values, and declaring them after this initializer is fine.
        /// </summary>
        public static readonly int[] UsedTemp = new[]
        {
            IdWzorca_ZeroweKoszty,
            IdWzorca_WspolnieMalLubSamDziec,
            IdWzorca_PodwyższoneKoszty,
            IdWzorca_ZerowaUlgaPodatkowa
        };
        /// <summary>
        /// Template ids that the radio-button properties compare with DictionaryElement.ValueId. In
        /// those dictionaries the entry with ValueId 0 stands for the default choice, which has no
        /// template.
        /// </summary>
        private const int IdWzorca_ZeroweKoszty = 19021;
        private const int IdWzorca_WspolnieMalLubSamDziec = 19022;
        private const int IdWzorca_PodwyższoneKoszty = 19017;
        private const int IdWzorca_ZerowaUlgaPodatkowa = 19020;
        /// <summary>
        /// Opens the HR-data editor for a single component in EditData.
        /// </summary>
        private INewEmployeeWizardUIService wizardUIService;
        /// <summary>
        /// Called with empId just before the external editor opens. SetLock is called right after
        /// it closes.
        /// </summary>
        private EmpEventHandler Unlock;
        private EmpEventHandler SetLock;
        /// <summary>
        /// True only while EditData runs ReloadData. SaveWizardHrData checks it and then skips the
        /// first-visit defaults and the TaxStatement derivation.
        /// </summary>
        private bool reloadInProgress;
        /// <summary>
        /// NIP checks run by NipHasError, which stores the resulting message in NipError.
        /// </summary>
        private readonly VmPropertyValidator<string>[] nipValidators;

        /// <summary>
        /// Tytuł strony.
        /// </summary>
        public override string Title =>NewEmployeeResources.TaxDataStepTitle;

        /// <summary>
        /// Domyślny konstruktor klasy.
        /// </summary>
		public TaxDataViewModel(ISageMessageBoxService sageMessageBoxService, INewEmployeeWizardUIService newEmployeeWizardUIService, EmpEventHandler setlock, EmpEventHandler unlock)
            : base(sageMessageBoxService)
        {
            // InvalidChecksum returns true when the checksum is wrong, and it is paired with the
            // invalid-checksum message.
            nipValidators = new[]
                {
                    new VmPropertyValidator<string>(InvalidChecksum, NewEmployeeResources.TaxData_InvalidNipChecksum)
                };

            // A fixed list. Its Value strings "PESEL", "NIP" and "Zagraniczny" are matched
            // literally by PeselVisible, NipOrPeselVisible, SaveWizardHrData and ReadWizardHrData,
            // so renaming one breaks those lookups; in SaveWizardHrData a missing entry makes
            // First throw.
            TaxIdentyfications = new ObservableCollection<DictionaryElement>
            {
                new DictionaryElement("PESEL", 1),
                new DictionaryElement("NIP", 2),
                new DictionaryElement("Zagraniczny", 3),
            };

            // Each child address view model receives this instance along with its numeric id.
            RegistrationAddress = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new AddressViewModel(8309, this));
            TemporaryAddress = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new AddressViewModel(8328, this));
            CorrespondenceAddress = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new AddressViewModel(8495, this));
            Pesel = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new PeselViewModel(this));
            // TaxStatementVisible depends on Pesel.Birthdate, which lives in the child view model.
            // Change notification for it has to be forwarded from here, or the tax-statement
            // combobox would not react to a new PESEL.
            Pesel.OnBirthdateChangedAction += () => this.RaisePropertyChanged(x => x.TaxStatementVisible);
            wizardUIService = newEmployeeWizardUIService;
            Unlock = unlock;
            SetLock = setlock;
        }

        /// <summary>
        /// NIP.
        /// </summary>
        [ValidationByProperty]
        [BindableProperty]
        public virtual string Nip
        {
            // Reads straight from HR data, so the value reflects whatever SaveData or ReloadData
            // last loaded.
            get { return GetHrData(HrDataName.Nip).StringValue; }
            set
             {
                 // The value is stored before validation, so an invalid NIP is still saved. The
                 // error only appears through NipError.
                 SetHrData(HrDataName.Nip, value);
                 // The result is discarded; the call is made for its side effect of setting
                 // NipError.
                 NipHasError();
             }
        }

        //the "NipError" property is here to work with the NipHasError function, which allows to send a warning if the NIP is incorrect
        public virtual string NipError { get; set; }


        /// <summary>
        /// Identyfikator Zagraniczny.
        /// </summary>
        [BindableProperty]
        public virtual string ForeignIdNr
        {
            // Backed by the IdentyfikatorZagrNr HR field. SaveWizardHrData may fill it from the
            // passport number on the first visit.
            get { return GetHrData(HrDataName.IdentyfikatorZagrNr).StringValue; }
            set { SetHrData(HrDataName.IdentyfikatorZagrNr, value); }
        }

        /// <summary>
        /// Kwota przychodu w poprzednim miejscu pracy.
        /// </summary>
        [BindableProperty]
        public virtual double IncomeFromPreviousEmployer
        {
            // This is the field that Level2TaxTreshold zeroes when the 32 rate is chosen.
            // ReadWizardHrData gives it a period from the employment date to the end of that year.
            get { return GetHrData(HrDataName.KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie).DoubleValue; }
            set { SetHrData(HrDataName.KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie, value); }
        }

        /// <summary>
        /// Kwota składki w poprzednim miejscu pracy.
        /// </summary>
        [BindableProperty]
        public virtual double BaseZusFromPreviousEmployer
        {
            // ReadWizardHrData gives this the same employment-date to end-of-year period as
            // IncomeFromPreviousEmployer.
            get { return GetHrData(HrDataName.PodstawaWymSkladekZUSNiezarejestrowanaWprogramie).DoubleValue; }
            set { SetHrData(HrDataName.PodstawaWymSkladekZUSNiezarejestrowanaWprogramie, value); }
        }

        /// <summary>
        /// Adres do deklaracji.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement SelectedDeclarationAddress
        {
            // On the first visit SaveWizardHrData chooses a default for it from the address view
            // models when it is still null.
            get { return GetHrDataDict(HrDataName.AdresDoDeklaracji); }
            set { SetHrData(HrDataName.AdresDoDeklaracji, value); }
        }

        /// <summary>
        /// Rodzaj identyfikatora zagraniczn.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement SelectedForeignIdentificatorType
        {
            // On the first visit, a foreign national whose document type is a passport gets the
            // "paszport" entry here.
            get { return GetHrDataDict(HrDataName.RodzajIdentyfikatoraZagr); }
            set { SetHrData(HrDataName.RodzajIdentyfikatoraZagr, value); }
        }

        /// <summary>
        /// Kraj.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement SelectedCountry
        {
            // On the first visit it defaults to the country whose Attribute matches the
            // nationality's Attribute, compared case-insensitively.
            get { return GetHrDataDict(HrDataName.Kraj); }
            set { SetHrData(HrDataName.Kraj, value); }
        }

        /// <summary>
        /// Urząd Skarbowy.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement SelectedTaxOffice
        {
            // Written and read straight through HR data, with no side effects.
            get { return GetHrDataDict(HrDataName.UrzadSkarbowy); }
            set { SetHrData(HrDataName.UrzadSkarbowy, value); }
        }

        /// <summary>
        /// Oświadczenie podatkowe.
        /// Definiuje znacznik ZerowyPodatekDlaMlodszychNiz26.
        /// Wartość "0" definiuje NIE.
        /// Wartość "1" definiuje TAK.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement TaxStatementSelected
        {
            // Returns the dictionary element stored for the flag. SaveWizardHrData dereferences
            // it, so it must be non-null once data is loaded.
            get { return GetHrDataDict(HrDataName.ZerowyPodatekDlaMlodszychNiz26); }
            set
            {
                // The setter also sets the component's validity period, using whatever
                // TaxStatement holds at that moment. ReadWizardHrData relies on this by assigning
                // TaxStatement first.
                SetHrData(HrDataName.ZerowyPodatekDlaMlodszychNiz26, value);
                // The period starts on the employment date taken from the contract component.
                SetHrComponentBegin(HrDataName.ZerowyPodatekDlaMlodszychNiz26, EmploymentDate);
                // When TaxStatement is true the period ends with the employment year; otherwise it
                // is open-ended. In the true case EmploymentDate must have a value, because
                // Nullable.Value throws on null.
                SetHrComponentEnd(HrDataName.ZerowyPodatekDlaMlodszychNiz26, TaxStatement ? WizardConfiguration.EndOfYear(EmploymentDate.Value) : DateTime.MaxValue);
                // Raised explicitly because this setter is also called from code, not only from
                // bindings.
                this.RaisePropertyChanged(x => x.TaxStatementSelected);
            }
        }

        /// <summary>
        /// Wartości Tak/Nie dla pola "Pracownik ma obowiązek podatkowy" definiującego znacznik ObowiazekPodatkowyWPolsce.
        /// </summary>
        [BindableProperty]
        public virtual DictionaryElement SelectedResident
        {
            // A single HR value drives two bool radio properties.
            get { return GetHrDataDict(HrDataName.Rezydent); }
            set
            {
                // The two bool views are derived from this value, so they are refreshed after
                // every write.
                SetHrData(HrDataName.Rezydent, value);
                this.RaisePropertyChanged(x => x.ResidentSelected);
                this.RaisePropertyChanged(x => x.NotResidentSelected);
            }
        }
        /// <summary>
        /// Atrybut wybranego pola Pracownik ma obowiązek podatkowy.
        /// </summary>
        [BindableProperty]
        public virtual bool ResidentSelected
        {
            // If nothing is selected, or the attribute is neither "1" nor "0", both
            // ResidentSelected and NotResidentSelected read false.
            get { return SelectedResident?.Attribute == "1"; }
            // Assigning false does nothing. Only the radio being checked changes SelectedResident.
            set { SetResident(value, "1"); }
        }
        /// <summary>
        /// Atrybut wybranego pola Pracownik nie ma obowiązku podatkowego.
        /// </summary>
        [BindableProperty]
        public virtual bool NotResidentSelected
        {
            // The mirror of ResidentSelected for attribute "0".
            get { return SelectedResident?.Attribute == "0"; }
            // Unchecking is ignored, as in ResidentSelected.
            set { SetResident(value, "0"); }
        }

        /// <summary>
        /// Stawka podatku PIT. Definiuje znacznik StawkaPodatku.
        /// 17% -> 17
        /// 32% -> 32
        /// </summary>
        [BindableProperty]
        public virtual double TaxThreshold
        {
            // Stored as the plain percentage, so 17 means 17%. Any other value leaves both level
            // flags false.
            get { return GetHrData(HrDataName.StawkaPodatku).DoubleValue; }
            set
            {
                // Both level flags are refreshed after the write, because they are computed from
                // this value.
                SetHrData(HrDataName.StawkaPodatku, value);
                this.RaisePropertyChanged(x => x.Level1TaxTreshold);
                this.RaisePropertyChanged(x => x.Level2TaxTreshold);
            }
        }

        /// <summary>
        /// Wartość pomocnicza. Opisuje bieżącą zawartość znacznika StawkaPodatku.
        /// </summary>
        [BindableProperty]
        public virtual bool Level1TaxTreshold
        {
            // An exact double comparison against the whole number 17 that the level setters store.
            get { return TaxThreshold == 17; }
            // Only a true assignment writes 17. OnSelectedTaxationTypeChanged also sets this to
            // true when the taxation type is not the default.
            set { SetTaxTreshold(value, 17); }
        }

        /// <summary>
        /// Wartość pomocnicza. Opisuje bieżącą zawartość znacznika StawkaPodatku.
        /// </summary>
        [BindableProperty]
        public virtual bool Level2TaxTreshold
        {
            // True only when the stored rate is exactly 32.
            get { return TaxThreshold == 32; }
            set
            {
                // If value is false, SetTaxTreshold does nothing, but the next line still runs.
                SetTaxTreshold(value, 32);
                // Choosing 32 clears the previous employer's income. When value is false the
                // current amount is written back unchanged, which still goes through SetHrData.
                IncomeFromPreviousEmployer = value ? 0 : IncomeFromPreviousEmployer;
            }
        }

        /// <summary>
        /// Radio view over SelectedIncomeCost. With no selection, all three income-cost flags read
        /// false.
        /// </summary>
        [BindableProperty]
        public virtual bool ZeroIncomeCost
        {
            // Compares with the ValueId of the zero-costs template.
            get { return SelectedIncomeCost?.ValueId == IdWzorca_ZeroweKoszty; }
            set { SetIncomeCost(value, IdWzorca_ZeroweKoszty); }
        }

        /// <summary>
        /// ValueId 0 is the dictionary's default entry, which has no template behind it.
        /// SaveTemplates falls back to it.
        /// </summary>
        [BindableProperty]
        public virtual bool NormalIncomeCost
        {
            get { return SelectedIncomeCost?.ValueId == 0; }
            // Selects the first IncomeCosts entry whose ValueId is 0; nothing is assigned if the
            // dictionary is null.
            set { SetIncomeCost(value, 0); }
        }

        /// <summary>
        /// Checked when the raised-costs template is the selected entry.
        /// </summary>
        [BindableProperty]
        public virtual bool RaisedIncomeCost
        {
            // Compares with the ValueId of the raised-costs template.
            get { return SelectedIncomeCost?.ValueId == IdWzorca_PodwyższoneKoszty; }
            set { SetIncomeCost(value, IdWzorca_PodwyższoneKoszty); }
        }

        /// <summary>
        /// Radio view over SelectedTaxBreak. A null selection leaves both tax-break flags false.
        /// </summary>
        [BindableProperty]
        public virtual bool NormalTaxBreak
        {
            get
            { return SelectedTaxBreak?.ValueId == 0; }
            // Selects the default entry, which has no template.
            set { SetTaxBreak(value, 0); }
        }
        
        /// <summary>
        /// Checked when the zero-tax-break template is selected.
        /// </summary>
        [BindableProperty]
        public virtual bool ZeroTaxBreak
        {
            get
            { return SelectedTaxBreak?.ValueId == IdWzorca_ZerowaUlgaPodatkowa; }
            // Selects the TaxBreaks entry carrying the zero-tax-break template id.
            set { SetTaxBreak(value, IdWzorca_ZerowaUlgaPodatkowa); }
        }

        /// <summary>
        /// Rodzaje adresów do deklaracji
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> DeclarationAddresses => GetDict(DictionaryName.AdresyDoDeklaracji);

        /// <summary>
        /// Rodzaje obowiązku podatkowego.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> YesNoResident => GetDict(DictionaryName.RodzajeObowiazkuPodatkowego);

        /// <summary>
        /// Rodzaje identyfikatorów zagranicznych.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> ForeignIdentificatorTypes => GetDict(DictionaryName.RodzajeIdentyfikatorowZagr);

        /// <summary>
        /// Kraje.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> Countries => GetDict(DictionaryName.Kraje);

        /// <summary>
        /// Tak/Nie
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> YesNo => GetDict(DictionaryName.TakNie); 

        /// <summary>
        /// Sposoby opodatkowania.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> TaxationTypes => GetDict(DictionaryName.SposobyOpodatkowania);

        /// <summary>
		/// Urzędy skarbowe
		/// </summary>
		public virtual ObservableCollection<DictionaryElement> TaxOffices => GetDict(DictionaryName.UrzedySkarbowe);

        /// <summary>
        /// Ulgi podatkowe.
        /// </summary>
		public virtual ObservableCollection<DictionaryElement> TaxBreaks => GetDict(DictionaryName.UlgiPodatkowe);

        /// <summary>
        /// Koszty uzyskania przychodu.
        /// </summary>
		public virtual ObservableCollection<DictionaryElement> IncomeCosts => GetDict(DictionaryName.KosztyUzyskaniaPrzychodu);
        
		/// <summary>
		/// Spowob identyfikacji w celach podatkowych.
		/// </summary>
		public virtual ObservableCollection<DictionaryElement> TaxIdentyfications { get; set; }

        /// <summary>
        /// Viewmodel numeru PESEL.
        /// </summary>
        public virtual PeselViewModel Pesel { get; set; }

        /// <summary>
        /// Viewmodel adresu zamieszkania.
        /// </summary>
        public virtual AddressViewModel RegistrationAddress { get; set; }

        /// <summary>
        /// Viewmodel adresu czasowego pobytu.
        /// </summary>
        public virtual AddressViewModel TemporaryAddress { get; set; }

        /// <summary>
        /// Viewmodel adresu korespondencji.
        /// </summary>
        public virtual AddressViewModel CorrespondenceAddress { get; set; }

        /// <summary>
        /// Data podjęcia pracy. Pobierana z ewidencji umów czasowych.
        /// </summary>
        
        public virtual DateTime? EmploymentDate => GetHrComponentBegin(HrDataName.UmowaRodzaj);

        /// <summary>
        /// Wybrane obywatelstwo.
        /// </summary>
        public virtual DictionaryElement SelectedNationality => GetHrDataDict(HrDataName.Obywatelstwo);

        /// <summary>
        /// Wybrany rodzaj dokumentu.
        /// </summary>
        public virtual DictionaryElement SelectedDocumentType => GetHrDataDict(HrDataName.DokumentRodzaj);

        /// <summary>
        /// Numer dokumentu (paszportu).
        /// </summary>
        public virtual string DocumentNr => GetHrData(HrDataName.DokumentNr).StringValue;

        /// <summary>
        /// Flaga wstawienia w widoku comboboxa odpowiedzialnego za wybór deklaracji zero temp. czy zwykła
        /// Można go wstawić dopiero gdy się wie jaki mamy wPesel, dlatego zawiera w sobie napisaną reakcję widoku
        /// na zmianę wartości flagi.
        /// </summary>
        public virtual bool TaxStatementVisible => Pesel.Birthdate != null && EmploymentDate != null
                                                 && Pesel.Birthdate.Value.AddYears(26) > EmploymentDate;
        /// <summary>
        /// Widoczność pola z peselem na formatce.
        /// </summary>
        public virtual bool PeselVisible => SelectedTaxIdentyfication?.Value == "PESEL";

        /// <summary>
        /// Widoczność pola z peselem lub nipem na formatce.
        /// </summary>
        public virtual bool NipOrPeselVisible => PeselVisible || SelectedTaxIdentyfication?.Value == "NIP";

        /// <summary>
        /// Zależność widoczności bloku "Zaliczka podatkowa" od wybranego sposobu opodatkowania
        /// oraz stanu otwarcia naliczenia.
        /// </summary>
        public virtual bool TaxTresholdsEnabled => IsPeriodNotClosed && (SelectedTaxationType?.ValueId ?? 0) == 0;

        /// <summary>
        /// Wybrany sposób identyfikacji w celach podatkowych.
        /// </summary>
        public virtual DictionaryElement SelectedTaxIdentyfication { get; set; }

        /// <summary>
        /// Wybrany sposób opodatkowania.
        /// </summary>
        public virtual DictionaryElement SelectedTaxationType { get; set; }
       
        /// <summary>
        /// Wybrane koszty uzyskania przychodu.
        /// </summary>
        public virtual DictionaryElement SelectedIncomeCost { get; set; }

        /// <summary>
        /// Wybrana ulga podatkowa.
        /// </summary>
        public virtual DictionaryElement SelectedTaxBreak { get; set; }

        /// <summary>
        /// Wybrane oświadczenie podatkowe.
        /// </summary>
        public virtual bool TaxStatement { get; set; }

        #region Events


        /// <summary>
        /// Metoda która wyzwala komunikat o dzialaniu przycisku "Tak" dla pola "Właściwy urząd skarbowy"
        /// </summary>
        public virtual void EditTaxOfficeData()
        {
            // Opens the HR editor for a component and then reloads it. The same id is passed as
            // both the component id and the attribute id.
            EditData(8337, 8337);
        }


        /// <summary>
        /// Metoda która wyzwala komunikat o dzialaniu przycisku "Tak" dla pola "NIP"
        /// </summary>
        public virtual void EditNipData()
        {
            // Same flow as EditTaxOfficeData, for the NIP component.
            EditData(8323, 8323);
        }


        /// <summary>
        /// Zmiana wartości zmiennej "TaxIdentyfications". W zależności od wybranego elementu włączane są
        /// odpowwiednie komórki do edycji. 
        /// </summary>
        protected void OnSelectedTaxIdentyficationChanged()
        {
            // By the POCO naming convention this runs after SelectedTaxIdentyfication changes, and
            // it refreshes the visibility flags computed from that selection.
            this.RaisePropertyChanged(x => x.PeselVisible);
            // NipOrPeselVisible includes PeselVisible, so both must be raised together.
            this.RaisePropertyChanged(x => x.NipOrPeselVisible);
        }

        /// <summary>
        /// Runs after SelectedTaxationType changes, by the POCO naming convention.
        /// </summary>
        protected void OnSelectedTaxationTypeChanged()
        {
            // A non-default taxation type disables the threshold block, because
            // TaxTresholdsEnabled requires ValueId 0 or no selection. The rate is therefore forced
            // to 17 so that no hidden 32 remains.
            if (SelectedTaxationType != null && SelectedTaxationType.ValueId != 0)
            {
                Level1TaxTreshold = true;
            }
            // TaxTresholdsEnabled is computed, so it needs an explicit notification.
            this.RaisePropertyChanged(x => x.TaxTresholdsEnabled);
        }

        /// <summary>
        /// Runs after SelectedIncomeCost changes, by the POCO naming convention.
        /// </summary>
        protected void OnSelectedIncomeCostChanged()
        {
            // All three flags are raised together so the previously checked radio clears.
            this.RaisePropertyChanged(x => x.ZeroIncomeCost);
            this.RaisePropertyChanged(x => x.NormalIncomeCost);
            this.RaisePropertyChanged(x => x.RaisedIncomeCost);
        }

        /// <summary>
        /// Runs after SelectedTaxBreak changes, by the POCO naming convention.
        /// </summary>
        protected void OnSelectedTaxBreakChanged()
        {
            // Both tax-break flags are refreshed so the previously checked radio clears.
            this.RaisePropertyChanged(x => x.NormalTaxBreak);
            this.RaisePropertyChanged(x => x.ZeroTaxBreak);
        }

        #endregion Events

        #region Setters

        /// <summary>
        /// Shared by the resident radio pair.
        /// </summary>
        private void SetResident(bool value, string attrValue)
        {
            // Picks the first entry with the given Attribute. If the dictionary is null or has no
            // match, null is assigned.
            if (value) SelectedResident = YesNoResident?.FirstOrDefault(x => x.Attribute == attrValue);
        }

        /// <summary>
        /// Used by both threshold radios. An uncheck leaves the rate as it is.
        /// </summary>
        private void SetTaxTreshold(bool value, double tresholdValue)
        {
            // Only a checked radio writes the rate.
            if (value) TaxThreshold = tresholdValue;
        }

        /// <summary>
        /// Shared by the three income-cost radios.
        /// </summary>
        private void SetIncomeCost(bool value, int valueId)
        {
            // If no entry has the id, SelectedIncomeCost becomes null and every income-cost flag
            // reads false.
            if (value) SelectedIncomeCost = IncomeCosts?.FirstOrDefault(x => x.ValueId == valueId);
        }

        /// <summary>
        /// Shared by the two tax-break radios.
        /// </summary>
        private void SetTaxBreak(bool value, int valueId)
        {
            // As in SetIncomeCost, a missing id clears the selection.
            if (value) SelectedTaxBreak = TaxBreaks?.FirstOrDefault(x => x.ValueId == valueId);
        }

        #endregion Setters

        /// <summary>
        /// Edytuj wskazany komponent sprawdzany na podany ID
        /// </summary>
        private void EditData(int compId, int atrrId)
        {
            // The employee is unlocked so the external editor can change it. SetLock restores the
            // lock after the editor returns.
            Unlock?.Invoke(empId);
            // The editor works on the component directly, so this view model's copy is stale until
            // ReloadData runs.
            wizardUIService.ShowEditHrDataElem(empId, compId);
            SetLock?.Invoke(empId);
            // The flag covers only ReloadData. While it is set, SaveWizardHrData refreshes
            // bindings but keeps the first-visit defaults and the TaxStatement derivation from
            // running.
            reloadInProgress = true;
            ReloadData(compId, atrrId);
            reloadInProgress = false;
            // Error state is re-checked after the reload, because the edited component may have
            // changed what the view validates.
            HasAnyErrorOnEnd();
        }

        /// <summary>
        ///  Save wizard htdata.
        /// </summary>
        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            // Loads the incoming HR data into the base storage. Every getter below reads from that
            // storage.
            SaveData(wizardHrData);
            // Chooses the identification type in priority order. NIP applies when the employee
            // runs a business and has a NIP; otherwise PESEL if one exists, then Zagraniczny if a
            // foreign id exists, then Zagraniczny if the nationality is not "PL" (a null
            // nationality also counts as not "PL"), and otherwise PESEL. For example, a Polish
            // national with no PESEL, no foreign id and no business falls through to PESEL.
            SelectedTaxIdentyfication =
                (
                    (GetHrDataDict(HrDataName.CzyPracownikProwadziDzialalnosc)?.Attribute == "1") &&
                    (!string.IsNullOrEmpty(Nip))
                ) ? TaxIdentyfications.First(x => x.Value == "NIP") :
                (!string.IsNullOrEmpty(Pesel.Pesel)) ? TaxIdentyfications.First(x => x.Value == "PESEL") :
                (!string.IsNullOrEmpty(ForeignIdNr)) ? TaxIdentyfications.First(x => x.Value == "Zagraniczny") :
                (SelectedNationality?.Attribute != "PL") ? TaxIdentyfications.First(x => x.Value == "Zagraniczny") :
                TaxIdentyfications.First(x => x.Value == "PESEL");
            // During an EditData reload, only bindings are refreshed, and the method returns
            // early.
            if (reloadInProgress)
            {
                // Bindings are refreshed only if something was marked as changed. The change
                // status is reset either way.
                if (singleDataChanged) RaiseAllPropertiesChanged();
                ResetChangedStatus();
                return true;
            }
            // Applies only the first time the step is shown, and only when no declaration address
            // is stored.
            if (!WasEverVisited && SelectedDeclarationAddress == null)
            {
                //Jeżeli pracownik posiada adres zameldowania to tak zostanie wybrany jako adres do deklaracji.
                //Jeżeli nie ale posiada kolejno tymczasowy lub korespondencji to tak zostanie wybrany adres do deklaracji.
                SelectedDeclarationAddress = (!RegistrationAddress.IsEmpty())
                    ? DeclarationAddresses.FirstOrDefault(x => x.Value == "zameldowania")
                    : (!TemporaryAddress.IsEmpty())
                        ? DeclarationAddresses.FirstOrDefault(x => x.Value == "tymczasowy")
                        : (!CorrespondenceAddress.IsEmpty())
                            ? DeclarationAddresses.FirstOrDefault(x => x.Value == "do korespondencji")
                            : DeclarationAddresses.FirstOrDefault(x => x.Value == "zameldowania");
            }
            // First-visit defaults for foreign nationals. A stored country or foreign identifier
            // type is never overwritten.
            if (!WasEverVisited)
            {
                // A null nationality also enters this branch.
                if (SelectedNationality?.Attribute != "PL")
                {
                    // An existing country is kept. If none matches, the value stays null.
                    SelectedCountry = SelectedCountry
                        ?? Countries.FirstOrDefault(x => string.Equals(x.Attribute, SelectedNationality?.Attribute, StringComparison.OrdinalIgnoreCase));

                    // The passport defaults apply only while no foreign identifier type is stored.
                    if (SelectedForeignIdentificatorType == null)
                    {
                        // The document type is compared case-insensitively, but the lookup on the
                        // next line needs an exact match on "paszport".
                        if (string.Equals("paszport", SelectedDocumentType?.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            // Leaves the type null if the dictionary has no exactly matching
                            // entry.
                            SelectedForeignIdentificatorType = ForeignIdentificatorTypes.FirstOrDefault(x => string.Equals(x.Value, "paszport"));
                            // The passport number is copied only when no foreign id has been
                            // entered.
                            ForeignIdNr = string.IsNullOrEmpty(ForeignIdNr) ? DocumentNr : ForeignIdNr;
                        }
                    }
                }
            }
            // The stored flag and the bool are inverted: attribute "0" means TaxStatement is true.
            // ReadWizardHrData maps it back the same way, so a save followed by a read
            // round-trips.
            TaxStatement = (TaxStatementSelected.Attribute == "0");

            // Bindings are refreshed only when something changed during the load.
            if (singleDataChanged) RaiseAllPropertiesChanged();
            // Clears the change markers so the next load starts clean.
            ResetChangedStatus();
            return true;
        }

        /// <summary>
        ///  Read wizard hrdata.
        /// </summary>
        public override WizardHrData ReadWizardHrData(int[] usedTemplates)
        {
            // ElementId greater than 0 means the business flag already has a stored value.
            bool isTaxationRequired = GetHrData(HrDataName.CzyPracownikProwadziDzialalnosc).ElementId > 0;
            bool nipSelected = SelectedTaxIdentyfication?.Value == "NIP" && !string.IsNullOrEmpty(Nip);
            // The flag is rewritten only if it was already stored or NIP was chosen. In that case
            // it becomes "1" when NIP is selected with a value, and "0" otherwise.
            if (isTaxationRequired || nipSelected)
            {
                SetHrData(HrDataName.CzyPracownikProwadziDzialalnosc,
                    YesNo.FirstOrDefault(x => x.Attribute == (nipSelected ? "1" : "0")));
            }
            //Sztuczne nadpisanie dat komponentów z "AlwaysFillInNewEmployeeWizard"
            SetHrComponentBegin(HrDataName.KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie, EmploymentDate);
            // The period ends on the last day of the employment year.
            SetHrComponentEnd(HrDataName.KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie, WizardConfiguration.EndOfYear(EmploymentDate.Value));
            SetHrComponentBegin(HrDataName.PodstawaWymSkladekZUSNiezarejestrowanaWprogramie, EmploymentDate);
            // Same employment-date to end-of-year period as the income field.
            SetHrComponentEnd(HrDataName.PodstawaWymSkladekZUSNiezarejestrowanaWprogramie, WizardConfiguration.EndOfYear(EmploymentDate.Value));
            // The tax rate starts on the first day of the employment month, not on the employment
            // date itself.
            SetHrComponentBegin(HrDataName.StawkaPodatku, WizardConfiguration.FirstDayOfMonth(EmploymentDate.Value));
            // The rate's period also ends with the employment year.
            SetHrComponentEnd(HrDataName.StawkaPodatku, WizardConfiguration.EndOfYear(EmploymentDate.Value));
            // The TaxStatementSelected setter also sets the component's period from TaxStatement.
            // So the assignment must come after TaxStatement is final and while EmploymentDate is
            // set.
            TaxStatementSelected = YesNo.FirstOrDefault(x => x.Attribute == (TaxStatement ? "0" : "1"));

            // The base builds the result from the data written above.
            return base.ReadWizardHrData(usedTemplates);
        }

        /// <summary>
        /// The child view models raise their own notifications, so each one must be refreshed along
        /// with this view model.
        /// </summary>
        public override void RaiseAllPropertiesChanged()
        {
            // Refreshes every property of this view model.
            this.RaisePropertiesChanged();
            // Each address child is refreshed separately, and the PESEL child after them.
            RegistrationAddress.RaisePropertiesChanged();
            TemporaryAddress.RaisePropertiesChanged();
            CorrespondenceAddress.RaisePropertiesChanged();
            Pesel.RaisePropertiesChanged();
        }

        /// <summary>
        /// Builds one slot for each template-backed entry of the three dictionaries. Only the
        /// selected entry's slot has a value. Entries with ValueId 0 are skipped, because the
        /// default has no template. For example, if IncomeCosts holds 0, the zero-costs id and the
        /// raised-costs id, and raised costs is selected, the result is one false slot for zero
        /// costs and one true slot for raised costs.
        /// </summary>
        protected override DataSlot[] ReadTemplates()
        {
            // A null selection makes every slot false.
            var taxesTemp = TaxationTypes.Where(x => x.ValueId > 0)
                .Select(x => new DataSlot(x.ValueId, SelectedTaxationType?.ValueId == x.ValueId));
            // Income-cost entries are handled in the same way.
            var costsTemp = IncomeCosts.Where(x => x.ValueId > 0)
                .Select(x => new DataSlot(x.ValueId, SelectedIncomeCost?.ValueId == x.ValueId));
            // Tax-break entries are handled in the same way.
            var breaksTemp = TaxBreaks.Where(x => x.ValueId > 0)
                .Select(x => new DataSlot(x.ValueId, SelectedTaxBreak?.ValueId == x.ValueId));

            // The order is taxation types, then income costs, then tax breaks.
            return taxesTemp.Concat(costsTemp).Concat(breaksTemp).ToArray();
        }

        /// <summary>
        /// The reverse of ReadTemplates: each dictionary selects its first entry whose id is among
        /// the slots that have a value. If none matches, it falls back to the ValueId 0 default.
        /// </summary>
        protected override void SaveTemplates(DataSlot[] data)
        {
            // The query is deferred and is re-evaluated on every Contains call below.
            var idsToSave = data.Where(x => x.HasValue).Select(x => x.Id);
            // If two ids from the same dictionary both have values, the entry that comes first in
            // the dictionary wins.
            SelectedTaxationType = TaxationTypes?.FirstOrDefault(x => idsToSave.Contains(x.ValueId))
                ?? TaxationTypes?.FirstOrDefault(x => x.ValueId == 0);
            // Income costs fall back to the default entry when no slot matches.
            SelectedIncomeCost = IncomeCosts.FirstOrDefault(x => idsToSave.Contains(x.ValueId))
                ?? IncomeCosts?.FirstOrDefault(x => x.ValueId == 0);
            // Tax breaks follow the same rule.
            SelectedTaxBreak = TaxBreaks.FirstOrDefault(x => idsToSave.Contains(x.ValueId))
                ?? TaxBreaks?.FirstOrDefault(x => x.ValueId == 0);
        }

        /// <summary>
        /// Walidacja NIP'u.
        /// </summary>        
        private bool NipHasError()
        {
            // Checks Nip against nipValidators and passes the outcome to NipError.
            return Validate(vm => vm.Nip, (vm, error) => vm.NipError = error, nipValidators);
        }

        /// <summary>
        /// Wewnętrzna walidacja danych.
        /// </summary>        
        private bool Validate<T>(System.Linq.Expressions.Expression<Func<TaxDataViewModel, T>> selectProperty,
            Action<TaxDataViewModel, string> assignError, VmPropertyValidator<T>[] validators)
        {
            // Hands the property expression, the error setter and the validators to the shared
            // validator helper.
            return VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);
        }

        /// <summary>
        /// Sprawdzamy poprawność NIP na podstawie algorytmu: http://pl.wikipedia.org/wiki/NIP.
        /// </summary>
        private static bool InvalidChecksum(string nip)
        {
            // Null, empty or shorter input is not reported as a checksum error. Characters past
            // the tenth are ignored.
            if (string.IsNullOrEmpty(nip) || nip.Length < 10) return false;
            // Weights for the first nine digits.
            var wagi = new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 };

            int suma = 0;

            for (int i = 0; i < 9; i++)
            {
                // Each character is turned into its digit by subtracting '0'. Non-digit characters
                // give arbitrary values.
                suma += ((nip[i] - '0') * wagi[i]);
            }

            // A remainder of 10 can never equal a single digit, so such numbers are always
            // reported as invalid.
            suma = suma % 11;
            int ostatniaCyfra = nip[9] - '0';

            // Returns true when the checksum fails. For 1234563218 the weighted sum is
            // 6+10+21+8+15+24+15+12+7=118, and 118 mod 11 is 8, which equals the last digit, so
            // the result is false.
            return !(suma == ostatniaCyfra);
        }
    }
}
