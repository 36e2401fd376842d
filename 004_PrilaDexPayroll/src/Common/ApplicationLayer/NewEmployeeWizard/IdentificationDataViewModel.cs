/*
 * Holds the identification step of the new-employee wizard: name, surname, identity document,
 * nationality, contact data and three addresses. Every bound property reads and writes a shared HR
 * data store in the base class, and the PESEL and address fields live in child view models that
 * get this object as their parent. Checkbox flags decide whether the temporary and correspondence
 * addresses are entered, copied from another address or left empty. SaveWizardHrData derives those
 * flags from the loaded addresses. ReadWizardHrData turns the flags back into address data before
 * the base class reads it. HasAnyErrorOnEnd runs every check at once.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// ImplementIDataErrorInfo makes the DevExpress POCO proxy report errors to the view, and the
    /// proxy also calls the protected On…Changed methods below when the matching property changes.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class IdentificationDataViewModel : BaseVmAsDictAndDataStorage
    {
        /// <summary>
        /// Opens the document, print and personal-data windows. GenerateDocuments and
        /// PrintDocuments skip the call when it is null.
        /// </summary>
        private INewEmployeeWizardUIService wizardUIService;
        /// <summary>
        /// Called with the employee id just before the personal-data editor opens.
        /// </summary>
        private EmpEventHandler Unlock;
        /// <summary>
        /// Called with the employee id after the personal-data editor returns.
        /// </summary>
        private EmpEventHandler SetLock;

        public override string Title => NewEmployeeResources.IdentificationDataStepTitle;

        public IdentificationDataViewModel(
            ISageMessageBoxService sageMessageBoxService,
            IZipCodeMgr zipCodeMgr,
            INewEmployeeWizardUIService newEmployeeWizardUIService,
            EmpEventHandler setlock,
            EmpEventHandler unlock)
            : base(sageMessageBoxService)
        {
            // ViewModelSource.Create builds POCO proxies, so the children get generated change
            // notification. Passing this lets each child work against the same step.
            Pesel = ViewModelSource.Create(() => new PeselViewModel(this));
            // Each address child gets its title, a fixed numeric id, this parent, the message box
            // service and the zip code manager.
            RegistrationAddress = ViewModelSource.Create(() =>
                new AddressViewModel(NewEmployeeResources.RegistrationAddressTitle, 8309, this, sageMessageBoxService, zipCodeMgr));
            TemporaryAddress = ViewModelSource.Create(() =>
                new AddressViewModel(NewEmployeeResources.TemporaryAddressTitle, 8328, this, sageMessageBoxService, zipCodeMgr));
            CorrespondenceAddress = ViewModelSource.Create(() =>
                new AddressViewModel(NewEmployeeResources.CorrespondenceAddressTitle, 8495, this, sageMessageBoxService, zipCodeMgr));

            this.wizardUIService = newEmployeeWizardUIService;
            Unlock = unlock;
            SetLock = setlock;
        }



        [BindableProperty]
        [ValidationByProperty]
        public virtual string Name
        {
            get => GetHrData(HrDataName.Imie).StringValue;
            set
            {
                // The value is stored first and then checked, so NameError is refreshed on every
                // edit, not only when the wizard step ends.
                SetHrData(HrDataName.Imie, value);
                NameHasError();
            }
        }

        public virtual string NameError { get; set; }

        [BindableProperty]
        [ValidationByProperty]
        public virtual string Surname
        {
            get => GetHrData(HrDataName.Nazwisko).StringValue;
            set
            {
                SetHrData(HrDataName.Nazwisko, value);
                SurnameHasError();
            }
        }

        public virtual string SurnameError { get; set; }

        [BindableProperty]
        [ValidationByProperty]
        public virtual string DocumentNr
        {
            get => GetHrData(HrDataName.DokumentNr).StringValue;
            set
            {
                SetHrData(HrDataName.DokumentNr, value);
                DocumentNrHasError();
            }
        }

        public virtual string DocumentNrError { get; set; }

        [BindableProperty]
        [ValidationByProperty]
        public virtual DictionaryElement SelectedDocumentType
        {
            // Dictionary-backed properties go through GetHrDataDict, which returns a
            // DictionaryElement instead of a plain string value.
            get => GetHrDataDict(HrDataName.DokumentRodzaj);

            set
            {
                SetHrData(HrDataName.DokumentRodzaj, value);
                // The check in SelectedDocumentTypeHasError only runs for foreign citizens, so for
                // a Polish national this call leaves SelectedDocumentTypeError unchanged.
                SelectedDocumentTypeHasError();
            }
        }

        public virtual string SelectedDocumentTypeError { get; set; }

        [BindableProperty]
        public virtual string SecondName
        {
            get => GetHrData(HrDataName.DrugieImie).StringValue;
            set => SetHrData(HrDataName.DrugieImie, value);
        }

        [BindableProperty]
        public virtual string FamilyName
        {
            get => GetHrData(HrDataName.NazwiskoRodowe).StringValue;
            set => SetHrData(HrDataName.NazwiskoRodowe, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedNationality
        {
            get => GetHrDataDict(HrDataName.Obywatelstwo);
            set
            {
                SetHrData(HrDataName.Obywatelstwo, value);
                // ForeignCitizen is computed from this property, so the view only re-reads it when
                // told here.
                this.RaisePropertyChanged(x => x.ForeignCitizen);
            }
        }

        [BindableProperty]
        public virtual string ResidentCard
        {
            get => GetHrData(HrDataName.KartaPobytu).StringValue;
            set => SetHrData(HrDataName.KartaPobytu, value);
        }

        [BindableProperty]
        public virtual string WorkPermitNr
        {
            get => GetHrData(HrDataName.ZezwolenieNaPraceNr).StringValue;
            set => SetHrData(HrDataName.ZezwolenieNaPraceNr, value);
        }

        [BindableProperty]
        public virtual DateTime? WorkPermitDate
        {
            get => GetHrData(HrDataName.ZezwolenieNaPraceData).DateValue;
            set => SetHrData(HrDataName.ZezwolenieNaPraceData, value);
        }

        [BindableProperty]
        public virtual string PhoneNumber
        {
            get => GetHrData(HrDataName.TelefonPrywatny).StringValue;
            set => SetHrData(HrDataName.TelefonPrywatny, value);
        }

        [BindableProperty]
        public virtual string Email
        {
            get => GetHrData(HrDataName.EmailPrywatny).StringValue;
            set => SetHrData(HrDataName.EmailPrywatny, value);
        }

        /// <summary>
        /// These lists come from GetDict on each read, and the combo boxes bind their items to
        /// them.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> Nationalities => GetDict(DictionaryName.Obywatelstwa);
        public virtual ObservableCollection<DictionaryElement> DocumentTypes => GetDict(DictionaryName.RodzajeDokumentow);
        public virtual ObservableCollection<DictionaryElement> ForeignIdentificatorTypes => GetDict(DictionaryName.RodzajeIdentyfikatorowZagr);
        public virtual ObservableCollection<DictionaryElement> YesNoResident => GetDict(DictionaryName.RodzajeObowiazkuPodatkowego);
        public virtual ObservableCollection<DictionaryElement> Countries => GetDict(DictionaryName.Kraje);
        public virtual PeselViewModel Pesel { get; set; }
        public virtual AddressViewModel TemporaryAddress { get; set; }
        public virtual AddressViewModel RegistrationAddress { get; set; }
        public virtual AddressViewModel CorrespondenceAddress { get; set; }
        /// <summary>
        /// An element whose Attribute is "PL" gives false. Any other code gives true, and so does
        /// no nationality at all, because null?.Attribute is null and null != "PL".
        /// </summary>
        public virtual bool ForeignCitizen => SelectedNationality?.Attribute != "PL";
        public virtual bool TemporaryAddressSelected { get; set; }
        public virtual bool CorrespondenceAddressSelected { get; set; }
        public virtual bool TemporaryTheSameAsRegistered { get; set; }
        public virtual bool CorrespondenceTheSameAsRegistered { get; set; }
        public virtual bool CorrespondenceTheSameAsTemporary { get; set; }
        /// <summary>
        /// Starts as true because no same-as box is ticked at first.
        /// </summary>
        public virtual bool CorrespondenceEnabled { get; set; } = true;

        /// <summary>
        /// Set only by HasAnyErrorOnEnd.
        /// </summary>
        public virtual bool IsNationalityNull { get; set; }

        protected void OnTemporaryTheSameAsRegisteredChanged()
        {
            // A temporary address copied from registration cannot also be entered by hand.
            // Correspondence cannot point at it either.
            if (TemporaryTheSameAsRegistered)
            {
                TemporaryAddressSelected = false;
                CorrespondenceTheSameAsTemporary = false;
            }
        }

        protected void OnCorrespondenceTheSameAsRegisteredChanged()
        {
            // For example, ticking "same as registered" clears the manual and same-as-temporary
            // flags. Clearing CorrespondenceTheSameAsTemporary runs its own handler too. The
            // result is CorrespondenceEnabled = false.
            if (CorrespondenceTheSameAsRegistered)
            {
                CorrespondenceAddressSelected = false;
                CorrespondenceTheSameAsTemporary = false;
            }
            // Both same-as flags are read after any reset above, so the result stays correct
            // whichever box was just changed.
            CorrespondenceEnabled = !CorrespondenceTheSameAsRegistered && !CorrespondenceTheSameAsTemporary;
        }

        protected void OnCorrespondenceTheSameAsTemporaryChanged()
        {
            if (CorrespondenceTheSameAsTemporary)
            {
                // Unticking leaves CorrespondenceAddressSelected false, so the user has to tick
                // the manual box again to enter an address.
                CorrespondenceAddressSelected = false;
            }
            CorrespondenceEnabled = !CorrespondenceTheSameAsRegistered && !CorrespondenceTheSameAsTemporary;
        }

        public virtual void GenerateDocuments()
        {
            // The private e-mail entered on this step is passed on as the address to send the
            // documents to.
            wizardUIService?.ShowSendDocumentsToEmployeeWindow(Email);
        }

        public virtual void PrintDocuments()
        {
            this.wizardUIService?.ShowPrintDocumentsForEmployeeWindow();
        }

        public virtual void PrepareMedicalReferral()
        {
            (wizardViewModel as AddEmployeeViewModel).ValidateSaveAndRunReport(9971);
        }
        public virtual void EditPersonalData()
        {
            // The order is: unlock, open the editor, lock again, reload, then re-check. Without
            // the reload, the step's properties would keep the values read before the edit.
            Unlock?.Invoke(empId);
            wizardUIService.ShowEditPersonalData(empId);
            SetLock?.Invoke(empId);
            ReloadData(null, null);
            // Running all checks again brings every error text in line with the reloaded values.
            // The result is not used here.
            HasAnyErrorOnEnd();
        }


        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            // The store is filled first, so the address children below compare the values that
            // were just loaded.
            SaveData(wizardHrData);

            // Correspondence is classified as empty, same as registered, same as temporary, or its
            // own address. A match with registration wins over a match with temporary. Exactly one
            // flag ends up true, or none when the address is empty.
            bool emptyCoresspondence = CorrespondenceAddress.IsEmpty();
            bool coresspondenceIsTheSameAsRegistered = !emptyCoresspondence && CorrespondenceAddress.IsSameAs(RegistrationAddress);
            bool coresspondenceIsTheSameAsTemporary = !coresspondenceIsTheSameAsRegistered && !emptyCoresspondence && CorrespondenceAddress.IsSameAs(TemporaryAddress);
            // CorrespondenceAddressSelected is set before the same-as flags. If it came later, it
            // could be true while the handlers set off by the same-as flags expect it to be false.
            CorrespondenceAddressSelected = !emptyCoresspondence && !coresspondenceIsTheSameAsRegistered && !coresspondenceIsTheSameAsTemporary;
            CorrespondenceTheSameAsTemporary = !emptyCoresspondence && coresspondenceIsTheSameAsTemporary;
            CorrespondenceTheSameAsRegistered = !emptyCoresspondence && coresspondenceIsTheSameAsRegistered;


            // Temporary uses the same rule with only two choices. For example, a non-empty
            // temporary address equal to registration gives TemporaryTheSameAsRegistered = true
            // and TemporaryAddressSelected = false.
            bool emptyTemporary = TemporaryAddress.IsEmpty();
            bool tempIsTheSameAsRegistered = !emptyTemporary && TemporaryAddress.IsSameAs(RegistrationAddress);
            TemporaryAddressSelected = !emptyTemporary && !tempIsTheSameAsRegistered;
            // Setting this to true runs OnTemporaryTheSameAsRegisteredChanged, and that handler
            // sets CorrespondenceTheSameAsTemporary to false.
            TemporaryTheSameAsRegistered = !emptyTemporary && tempIsTheSameAsRegistered;

            if (singleDataChanged)
            {
                // Change notifications are raised only when the base class reports a changed
                // value. The changed status is reset afterwards in every case, so the next save
                // starts clean.
                RaiseAllPropertiesChanged();
            }
            ResetChangedStatus();
            return true;
        }

        public override WizardHrData ReadWizardHrData(int[] a)
        {
            // Before the base class reads the data, the checkbox state is copied into the address
            // models. A "same as" box copies the source address and an unticked box clears the
            // data, so a hidden address is never saved.
            // Temporary is filled before correspondence copies from it, so "correspondence same as
            // temporary" gets the temporary address as it will be saved, also when temporary is
            // "same as registered".
            if (TemporaryTheSameAsRegistered) TemporaryAddress.Populate(RegistrationAddress);
            else if (!TemporaryAddressSelected) TemporaryAddress.ClearData();

            // Correspondence has three sources in fixed priority: registered, then temporary, then
            // its own entry. Only when none of them is chosen is it cleared.
            if (CorrespondenceTheSameAsRegistered) CorrespondenceAddress.Populate(RegistrationAddress);
            else if (CorrespondenceTheSameAsTemporary) CorrespondenceAddress.Populate(TemporaryAddress);
            else if (!CorrespondenceAddressSelected) CorrespondenceAddress.ClearData();

            // The entry keyed 8489 is removed from singleComponent, so the base read never sees
            // it. A missing key is skipped.
            if (singleComponent.ContainsKey(8489))
            {
                singleComponent.Remove(8489);
            }

            return base.ReadWizardHrData(a);
        }
        /// <summary>
        /// Refreshes this object and all four child view models, so every bound field on the step
        /// re-reads its value.
        /// </summary>
        public override void RaiseAllPropertiesChanged()
        {
            this.RaisePropertiesChanged();
            Pesel.RaisePropertiesChanged();
            RegistrationAddress.RaisePropertiesChanged();
            TemporaryAddress.RaisePropertiesChanged();
            CorrespondenceAddress.RaisePropertiesChanged();
        }
        internal override bool HasAnyErrorOnEnd()
        {
            // Each check is stored in its own variable before the OR, so all of them run and every
            // error property gets updated. A chained || would stop at the first failure.
            bool nameError = NameHasError();
            bool surnameError = SurnameHasError();
            bool peselError = Pesel.GenderHasError();
            bool documentNrError = DocumentNrHasError();
            bool selectedDocumentTypeError = SelectedDocumentTypeHasError();

            bool registrationAddressError = RegistrationAddress.ZipCodeHasError();
            // A temporary or correspondence zip code is only checked when the user chose to enter
            // that address by hand. Copied or empty addresses add no error.
            bool temporaryAddressError = TemporaryAddressSelected && TemporaryAddress.ZipCodeHasError();
            bool correspondenceAddressError = CorrespondenceAddressSelected && CorrespondenceAddress.ZipCodeHasError();
            // The nationality check is updated as a side effect. It is not part of the returned
            // result.
            IsNationalityNull = SelectedNationality == null;
            return nameError ||
                   surnameError ||
                   peselError ||
                   selectedDocumentTypeError ||
                   documentNrError ||
                   registrationAddressError ||
                   temporaryAddressError ||
                   correspondenceAddressError;
        }
        protected bool NameHasError() => Validate(vm => vm.Name, (vm, error) => vm.NameError = error, nameValidators);

        protected bool SurnameHasError() => Validate(vm => vm.Surname, (vm, error) => vm.SurnameError = error, surnameValidators);

        /// <summary>
        /// For a Polish national this returns false without running the validators, so
        /// DocumentNrError keeps its last value.
        /// </summary>
        protected bool DocumentNrHasError() => ForeignCitizen && Validate(vm => vm.DocumentNr, (vm, error) => vm.DocumentNrError = error, documentNrValidators);

        protected bool SelectedDocumentTypeHasError() => ForeignCitizen && Validate(vm => vm.SelectedDocumentType, (vm, error) => vm.SelectedDocumentTypeError = error, selectedDocumentTypeValidators);

        /// <summary>
        /// Passes this view model, the property selector, the error setter and the rule list to
        /// VmPropertyValidator.Validate. The boolean result is true when there is an error, as the
        /// callers treat it.
        /// </summary>
        private bool Validate<T>(System.Linq.Expressions.Expression<Func<IdentificationDataViewModel, T>> selectProperty,
                                 Action<IdentificationDataViewModel, string> assignError,
                                 VmPropertyValidator<T>[] validators)
        {
            return VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);
        }

        /// <summary>
        /// An empty or null name fails the first rule, and a 21-character name fails the second.
        /// </summary>
        private readonly VmPropertyValidator<string>[] nameValidators = new VmPropertyValidator<string>[]
        {
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.NameCannotBeEmpty,
                  IsValid = (name) => !string.IsNullOrEmpty(name),
            },
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.NameCannotBeBiggerThan20,
                  IsValid = (name) => name.Length <= 20,
            },
        };

        /// <summary>
        /// The surname allows up to 50 characters: 50 passes and 51 fails.
        /// </summary>
        private readonly VmPropertyValidator<string>[] surnameValidators = new VmPropertyValidator<string>[]
        {
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.SurnameCannotBeEmpty,
                  IsValid = (lastname) => !string.IsNullOrEmpty(lastname),
            },
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.SurnameCannotBeBiggerThan50,
                  IsValid = (lastname) => lastname.Length <= 50,
            },
        };

        /// <summary>
        /// The document number must be non-empty and at most 30 characters. It is checked only for
        /// foreign citizens.
        /// </summary>
        private readonly VmPropertyValidator<string>[] documentNrValidators = new VmPropertyValidator<string>[]
        {
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.DocumentNrCannotBeEmpty,
                  IsValid = (nr) => !string.IsNullOrEmpty(nr),
            },
            new VmPropertyValidator<string>()
            {
                  ErrorMessage = NewEmployeeResources.DocumentNrCannotBeBiggerThan30,
                  IsValid = (s) => s.Length <= 30,
            },
        };

        /// <summary>
        /// The only rule is that a document type has been chosen. It is checked only for foreign
        /// citizens.
        /// </summary>
        private readonly VmPropertyValidator<DictionaryElement>[] selectedDocumentTypeValidators = new VmPropertyValidator<DictionaryElement>[]
       {
            new VmPropertyValidator<DictionaryElement>()
            {
                  ErrorMessage = NewEmployeeResources.SelectedDocumentTypeCannotBeEmpty,
                  IsValid = (el)=> el != null,
            }
       };
    }
}
