using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.ApplicationLayer.Utils;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Data;
using PrilaDex.Payroll.Interfaces.Services;
using PrilaDex.Users.Interfaces;
using Lorvomex.Common.Subjects.BankingInfos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using P = PrilaDex.Payroll.Common.ApplicationLayer.Properties.NewEmployeeResources;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public partial class EmploymentViewModel : BaseVmAsDictDataAndEventTempsStorage
    {
        private const int CopyrightsEventId = 2832;
        /// <summary>
        /// Compared, as a string, with the Attribute of the selected salary payment type to decide
        /// whether the bank account is shown and kept.
        /// </summary>
        private const int BankAccountPaymentTypeId = 19034;
        /// <summary>
        /// Component and attribute ids handed to EditData when the bank account is edited in the
        /// external HR data dialog.
        /// </summary>
        private const int BankAccountComponentId = 8334;
        private const int BankAccountNumberAttributeId = 8336;

        private readonly IHireEvents hireEvents;
        private readonly IEmployeeTemplates empTemplates;
        private INewEmployeeWizardUIService wizardUIService;

        /// <summary>
        /// Called with empId around the external edit dialog in EditData: Unlock before the dialog
        /// opens, SetLock after it closes.
        /// </summary>
        private EmpEventHandler Unlock;
        private EmpEventHandler SetLock;

        /// <summary>
        /// Set only while EditData reloads data, so that SaveWizardHrData just stores the data in
        /// the base class and skips refreshing the view fields.
        /// </summary>
        private bool reloadInProgress;

        private readonly VmPropertyValidator<double>[] copyrightsPercentageValidators = new VmPropertyValidator<double>[]
        {
            new VmPropertyValidator<double>(x => x == 0, P.Emp_FillCopyrightsPercentage),
            new VmPropertyValidator<double>(x => x <= 0, "Procent autorski powinien być dodatni.")
        };

        /// <summary>
        /// These arrays are filled in InitCrossValidators rather than here, because their lambdas
        /// read instance members, and field initializers cannot reference this.
        /// </summary>
        private VmPropertyValidator<DateTime?>[] employmentDateValidators;
        private VmPropertyValidator<DateTime?>[] workEndDateValidators;
        private VmPropertyValidator<string>[] bankAccountValidators;
        private VmPropertyValidator<DictionaryElement>[] selectedContractTypeValidators;
        private VmPropertyValidator<DictionaryElement>[] selectedPaymentTypeValidators;
        private VmPropertyValidator<double>[] paymentValueValidators;
        private readonly VmPropertyValidator<string>[] dailyNormValidators;

        public override string Title => P.EmploymentStepTitle;

        [ValidationByProperty]
        [BindableProperty]
        public virtual double CopyrightsPercentage
        {
            // Stored as HR data, so the value survives moving between wizard steps.
            get { return GetHrData(HrDataName.PrawaAutorskie).DoubleValue; }
            set { SetHrData(HrDataName.PrawaAutorskie, value); }
        }
        public virtual string CopyrightsPercentageError { get; set; }

        [BindableProperty]
        public virtual bool IsMainWorkLocation
        {
            // Maps the flag to the YesNo dictionary element whose Attribute is "1" or "0". If
            // YesNo is null or has no match, the HR data is set to null and the getter then
            // returns false.
            get { return GetHrDataDict(HrDataName.GlowneMiejscePracy)?.Attribute == "1"; }
            set { SetHrData(HrDataName.GlowneMiejscePracy, YesNo?.FirstOrDefault(x => x.Attribute == (value ? "1" : "0"))); }
        }

        [ValidationByProperty]
        [BindableProperty]
        public virtual DateTime? EmploymentDate
        {
            // The employment date is the begin date of the contract-type component, not a separate
            // HR data value.
            get { return GetHrComponentBegin(HrDataName.UmowaRodzaj); }
            set
            {
                SetHrComponentBegin(HrDataName.UmowaRodzaj, value);
                // Both dates are revalidated because the end-date validator compares against
                // EmploymentDate.
                EmploymentDateHasError();
                WorkEndDateHasError();
            }
        }
        public virtual string EmploymentDateError { get; set; }

        [ValidationByProperty]
        [BindableProperty]
        public virtual DateTime? WorkEndDate
        {
            get { return GetHrData(HrDataName.DataZakonczeniaStosunkuPracy).DateValue; }
            set { SetHrData(HrDataName.DataZakonczeniaStosunkuPracy, value); WorkEndDateHasError(); }
        }
        public virtual string WorkEndDateError { get; set; }

        [ValidationByProperty]
        [BindableProperty]
        public virtual string BankAccount
        {
            get { return GetHrData(HrDataName.KontoBankoweNr).StringValue; }
            set { SetHrData(HrDataName.KontoBankoweNr, value); BankAccountHasError(); }
        }
        public virtual string BankAccountError { get; set; }

        [ValidationByProperty]
        [BindableProperty]
        public virtual DictionaryElement SelectedContractType
        {
            get { return GetHrDataDict(HrDataName.UmowaRodzaj); }
            set
            {
                // The change handler is called explicitly so that the visibility flags and the
                // end-date reset follow every assignment.
                SetHrData(HrDataName.UmowaRodzaj, value);
                OnSelectedContractTypeChanged();
            }
        }
        public virtual string SelectedContractTypeError { get; set; }

        [BindableProperty]
        public virtual DictionaryElement SelectedWorkPosition
        {
            get { return GetHrDataDict(HrDataName.Stanowisko); }
            set { SetHrData(HrDataName.Stanowisko, value); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedMaxHoursAllowed
        {
            get { return GetHrDataDict(HrDataName.DopuszczalnaLiczbaGodzin); }
            set { SetHrData(HrDataName.DopuszczalnaLiczbaGodzin, value); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedWorkAddress
        {
            get { return GetHrDataDict(HrDataName.MiejsceWykonywanejPracy); }
            set { SetHrData(HrDataName.MiejsceWykonywanejPracy, value); }
        }

        [BindableProperty]
        public virtual string ContractReason
        {
            get { return GetHrData(HrDataName.PrzyczynyZawarciaUmowy).StringValue; }
            set { SetHrData(HrDataName.PrzyczynyZawarciaUmowy, value); }
        }

        [BindableProperty]
        public virtual string ReplacedPerson
        {
            get { return GetHrData(HrDataName.OsobaZastepowana).StringValue; }
            set { SetHrData(HrDataName.OsobaZastepowana, value); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedSalaryPaymentType
        {
            get { return GetHrDataDict(HrDataName.SposobWyplatyWynagrodzenia); }
            // Clears the bank account when the payment is not by transfer and refreshes
            // IsBankAccountVisible.
            set { SetHrData(HrDataName.SposobWyplatyWynagrodzenia, value); OnSelectedSalaryPaymentTypeChanged(); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedRepresentationPerson
        {
            get { return GetHrDataDict(HrDataName.FirmaReprezentowanaPrzez); }
            set { SetHrData(HrDataName.FirmaReprezentowanaPrzez, value); }
        }

        [BindableProperty]
        public virtual DateTime? ContractDate
        {
            get { return GetHrData(HrDataName.DataZawarciaUmowy).DateValue; }
            set { SetHrData(HrDataName.DataZawarciaUmowy, value); }
        }

        /// <summary>
        /// These three are plain view state, not HR data. SaveWizardHrData fills them from HR data
        /// and ReadWizardHrData converts them back.
        /// </summary>
        [ValidationByProperty]
        public virtual DictionaryElement SelectedPaymentType { get; set; }
        public virtual string SelectedPaymentTypeError { get; set; }

        [ValidationByProperty]
        public virtual double PaymentValue { get; set; }
        public virtual string PaymentValueError { get; set; }

        [ValidationByProperty]
        public virtual string DailyNorm { get; set; }
        public virtual string DailyNormError { get; set; }

        public virtual ObservableCollection<DictionaryElement> ContractTypes => GetDict(DictionaryName.RodzajeUmowy, x => x.Attribute);
        public virtual ObservableCollection<DictionaryElement> WorkPositions => GetDict(DictionaryName.Stanowiska);
        public virtual ObservableCollection<DictionaryElement> WorkAddresses => GetDict(DictionaryName.AdresyWykonywanejPracy);
        public virtual ObservableCollection<DictionaryElement> MaxHoursAllowed => GetDict(DictionaryName.DopuszczalneLiczGodzCzescEtatu);
        public virtual ObservableCollection<DictionaryElement> YesNo => GetDict(DictionaryName.TakNie);
        public virtual ObservableCollection<DictionaryElement> WorkTimeSchedules => GetDict(DictionaryName.HarmonogramyCzasuPracy);
        public virtual ObservableCollection<DictionaryElement> SalaryPaymentTypes => GetDict(DictionaryName.SposobyWypłatyWynagrodzenia);
        public virtual ObservableCollection<DictionaryElement> RepresentationPersons => GetDict(DictionaryName.OsobyReprezentujaceFirme);

        public virtual ObservableCollection<DictionaryElement> PaymentTypes => GetDict(DictionaryName.CzestotliwosciWynagrodzenia);
        /// <summary>
        /// The source list for payment components. Entries with a positive corresponding event id
        /// are handled as events, and the rest are handled as templates.
        /// </summary>
        private ObservableCollection<DictionaryElement> OtherPaymentComponents => GetDict(DictionaryName.SKładnikiWynagrodzenia);

        public virtual ItemsViewModel PaymentComponents { get; set; }
        public virtual WorkingTimeViewModel WorkingTime { get; set; }

        /// <summary>
        /// True only for contract attributes "2" or "3". With no contract selected, Contains gets
        /// null and the result is false.
        /// </summary>
        public virtual bool ShowAdditionalContractData
            => new[] { "2", "3" }.Contains(SelectedContractType?.Attribute);

        /// <summary>
        /// False when no contract is selected or the attribute is "1".
        /// OnSelectedContractTypeChanged also clears WorkEndDate for "1".
        /// </summary>
        public virtual bool ShowWorkEndDate => this.SelectedContractType is DictionaryElement type && type.Attribute != "1";

        public virtual bool IsBankAccountVisible => SelectedSalaryPaymentType?.Attribute == BankAccountPaymentTypeId.ToString();

        public virtual bool IsNotHiredAndPeriodNotClosed => IsNotHired && IsPeriodNotClosed;

        public virtual bool IsNotHired { get; set; }

        public virtual bool Copyrights { get; set; }


        public virtual DictionaryElement SelectedWorkTimeSchedule { get; set; }
        protected void OnCopyrightsChanged()
        {
            if (!this.Copyrights)
            {
                this.CopyrightsPercentage = 0;
            }

            if (this.SelectedPaymentType != null)
            {
                this.SelectedPaymentTypeHasError();
            }
            
        }

        protected void OnSelectedContractTypeChanged()
        {
            this.SelectedContractTypeHasError();

            this.RaisePropertyChanged(x => x.ShowAdditionalContractData);
            this.RaisePropertyChanged(x => x.ShowWorkEndDate);

            if (this.SelectedContractType?.Attribute == "1")
            {
                this.WorkEndDate = null;
            }
        }

        /// <summary>
        /// Any change of payment type zeroes PaymentValue. Callers that set both must assign the
        /// type first and the value second, as SaveWizardHrData does.
        /// </summary>
        protected void OnSelectedPaymentTypeChanged()
        {
            this.SelectedPaymentTypeHasError();
            this.PaymentValue = 0;
        }

        protected void OnPaymentValueChanged()
        {
            this.PaymentValueHasError();
        }

        protected void OnSelectedSalaryPaymentTypeChanged()
        {
            if (this.SelectedSalaryPaymentType?.Attribute != BankAccountPaymentTypeId.ToString())
            {
                this.BankAccount = null;
            }

            this.RaisePropertyChanged(x => x.IsBankAccountVisible);
        }


        /// <summary>
        /// The daily norm is validated when focus leaves the field rather than on each keystroke,
        /// and again in HasAnyErrorOnEnd.
        /// </summary>
        public void DailyNormLostFocus()
        {
            this.DailyNormHasError();
        }

        /// <summary>
        /// Delegates to the wizard that owns this step, which validates, saves and runs the report
        /// selected by the argument.
        /// </summary>
        public virtual void GenerateContract()
        {
            var wizard = this.wizardViewModel as AddEmployeeViewModel;

            wizard.ValidateSaveAndRunReport(2);
        }

        public virtual void EditBankAccountData()
        {
            this.EditData(BankAccountComponentId, BankAccountNumberAttributeId);
        }

        /// <summary>
        /// Releases the employee lock for the external edit dialog and takes it again afterwards.
        /// It then reloads only the edited component and attribute while reloadInProgress is set,
        /// and finally reruns all validations so the error texts match the reloaded data.
        /// </summary>
        private void EditData(int compId, int atrrId)
        {
            this.Unlock?.Invoke(this.empId);

            this.wizardUIService.ShowEditHrDataElem(this.empId, compId);

            this.SetLock?.Invoke(this.empId);

            this.reloadInProgress = true;
            this.ReloadData(compId, atrrId);
            this.reloadInProgress = false;

            this.HasAnyErrorOnEnd();
        }

        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            // During a reload the view fields are left alone, so the user's unsaved edits on this
            // step are not overwritten.
            if (this.reloadInProgress)
            {
                base.SaveWizardHrData(wizardHrData);
                return true;
            }

            this.SaveData(wizardHrData);
            // The stored daily norm is in hours and is shown as a time string, which
            // ReadWizardHrData converts back with StringTimeToHours.
            this.DailyNorm = BaseVmAsDictAndDataStorage.HoursToStringTime(this.GetHrData(HrDataName.DobowaNormaCzasuPracy).DoubleValue);
            var hourlyRate = this.GetHrData(HrDataName.KwotaWynagrodzeniaZaGodzine).DoubleValue;
            var mainRate = this.GetHrData(HrDataName.KwotaWynagrodzeniaZasadniczego).DoubleValue;
            // The payment type is derived from whichever rate is nonzero. For example, mainRate
            // 5000 and hourlyRate 0 select "stała kwota" with value 5000. If both rates are
            // nonzero, the hourly rate wins because it is assigned last.
            if (mainRate != 0)
            {
                this.SelectedPaymentType = this.PaymentTypes?.FirstOrDefault(x => x.Value == "stała kwota");
                this.PaymentValue = mainRate;
            }
            
            if (hourlyRate != 0)
            {
                this.SelectedPaymentType = this.PaymentTypes?.FirstOrDefault(x => x.Value == "stawka godzinowa");
                this.PaymentValue = hourlyRate;
            }
            
            // With neither rate set, SelectedPaymentType stays as before or, if null, falls back
            // to the fixed-amount entry.
            this.SelectedPaymentType = this.SelectedPaymentType ?? this.PaymentTypes?.FirstOrDefault(x => x.Value == "stała kwota"); //wymuszenie zaznaczania na widoku.

            var workTimeValue = this.GetHrData(HrDataName.WymiarCzasuPracy);
            this.WorkingTime.SetWorkingTime(workTimeValue);

            // Ensures the payment components list always has an item under edit for the view to
            // bind to.
            if (this.PaymentComponents.ItemUnderEdit == null)
            {
                this.PaymentComponents.ItemUnderEdit = ViewModelSource.Create<PaymentComponent>(() => new PaymentComponent(this.empTemplates, this));
            }

            // Refreshes every binding only when the base class recorded a changed value, then
            // clears that change tracking.
            if (this.singleDataChanged)
            {
                this.RaiseAllPropertiesChanged();
            }
            
            this.ResetChangedStatus();

            return true;
        }

        public override WizardHrData ReadWizardHrData(int[] changetHrDataIds)
        {
            // Copies the working-time editor and the derived values back into HR data before the
            // base class reads the changed ids.
            var newWorkingTimeValue = this.WorkingTime.GetWorkingTime();
            this.SetHrData(HrDataName.WymiarCzasuPracy, newWorkingTimeValue);

            // The weekly norm is five times the daily one. For example, a daily norm that converts
            // to 7.5 hours gives 37.5. When DailyNorm fails validation, the fallback is 8 and 40.
            this.SetHrData(HrDataName.DobowaNormaCzasuPracy, this.DailyNormHasError() ? 8 : BaseVmAsDictAndDataStorage.StringTimeToHours(this.DailyNorm)); // awaryjnie jakby się wypełnienie nie udało, to jest 8 h dzienie i 40 tygodniowo ustawione
            this.SetHrData(HrDataName.TygodniowaNormaCzasuPracy, this.DailyNormHasError() ? 40 : 5 * BaseVmAsDictAndDataStorage.StringTimeToHours(this.DailyNorm));

            // Only the rate matching the selected payment type keeps PaymentValue, and the other
            // is written as 0, so SaveWizardHrData can tell them apart on the next load.
            this.SetHrData(HrDataName.KwotaWynagrodzeniaZasadniczego, this.SelectedPaymentType?.Value == "stała kwota" ? this.PaymentValue : 0);
            this.SetHrData(HrDataName.KwotaWynagrodzeniaZaGodzine, this.SelectedPaymentType?.Value == "stawka godzinowa" ? this.PaymentValue : 0);

            this.SetHrData(HrDataName.DataRozpoczeciaStosunkuPracy, this.EmploymentDate);

            // Template-backed components with a linked HR data id (CompId > 0) get the value of
            // the matching added item, or 0 when the component is not selected.
            var paymentComponentsInUse = this.GetPaymentTemplateSlots()
                .Select(x => (Slot: x, DataId: this.empTemplates.GetCorrespondingDataId(x.Id)))
                .Where(x => x.DataId.CompId > 0);


            foreach (var paymentComponent in paymentComponentsInUse)
            {
                this.SetHrData(paymentComponent.DataId, paymentComponent.Slot.HasValue ? this.GetPaymentLinkedValue(paymentComponent.Slot.Id) : HrDataValue.From(0));
            }

            return base.ReadWizardHrData(changetHrDataIds);
        }

        public override void RaiseAllPropertiesChanged()
        {
            this.RaisePropertiesChanged();
            this.PaymentComponents.ItemUnderEdit?.RaisePropertiesChanged(); // item może nie istnieć, gdy nie ma składników wynagrodzenia
            this.WorkingTime.RaisePropertiesChanged();
        }

        protected override DataSlot[] ReadEvents()
        {
            // Each event-backed component becomes a slot keyed by its event id, flagged when the
            // component is currently added. ToArray materializes the flags before
            // RemoveSelectedAddedPaymentComponent runs. A lazy query would evaluate them after the
            // removal and report every component as not added.
            var paymentComponents = OtherPaymentComponents
                .Select(x => (x.ValueId, empTemplates.GetCorrecpondingEventId(x.ValueId)))
                .Where(x => x.Item2 > 0)
                .Select(x => (x.ValueId, new DataSlot(x.Item2, this.DoesPaymentComponentsCotainTemplate(x.ValueId))))
                .ToArray(); // nie będzie wtedy na rzucane na szablon składnika, który już istnieje


            // The added items for these components are dropped because SaveEvents adds them back
            // from the returned slots.
            this.RemoveSelectedAddedPaymentComponent(paymentComponents.Select(x => x.ValueId));

            return paymentComponents
                .Select(x => x.Item2)
                .Concat(new[] { new DataSlot(CopyrightsEventId, this.Copyrights) })
                .ToArray();
        }


        protected override void SaveEvents(DataSlot[] data)
        {
            // The hire check uses the begin of EmploymentDates, and the combined visibility flag
            // is raised by hand because it is computed.
            this.IsNotHired = !this.hireEvents.IsHired(this.EmploymentDates.Begin);
            this.RaisePropertyChanged(x => x.IsNotHiredAndPeriodNotClosed);

            var idsToSave = data.Where(x => x.HasValue).Select(x => x.Id);
            var copyrights = this.CopyrightsPercentage;
            this.Copyrights = idsToSave.Contains(CopyrightsEventId);
            this.CopyrightsPercentage = copyrights;

            // Components whose event id is among the slots that have a value are added back with
            // value 0. Event-backed components carry no linked amount here.
            foreach (var item in this.OtherPaymentComponents.Where(x => idsToSave.Contains(this.empTemplates.GetCorrecpondingEventId(x.ValueId))))
            {
                this.PaymentComponents.AddedItems.Add(ViewModelSource.Create<PaymentComponent>(() => new PaymentComponent(this.empTemplates, this)
                {
                    SelectedOtherPaymentComponent = item,
                    OtherPaymentComponentValue = 0
                }));
            }

            this.PaymentComponents.OrderElements();

            this.PaymentComponents.RaisePropertyChanged(x => x.AnyItem);
        }

        protected override DataSlot[] ReadTemplates()
        {
            // Salary payment types whose Attribute parses as an integer become slots keyed by that
            // number, flagged when selected. Entries with non-numeric attributes are skipped.
            var paymentTypeTemplates = this.SalaryPaymentTypes
                .Select(x => (Parsed: int.TryParse(x.Attribute, out var i), val: i, str: x.Attribute))
                .Where(x => x.Parsed)
                .Select(x => new DataSlot(x.val, this.SelectedSalaryPaymentType?.Attribute == x.str))
                .ToArray();

            // Work time schedules use ValueId as the slot id, and at most the selected one is
            // flagged.
            var workTimeScheduleTemplates = this.WorkTimeSchedules
                .Select(x => new DataSlot(x.ValueId, this.SelectedWorkTimeSchedule?.ValueId == x.ValueId));

            var paymentComponentTemplates = this.GetPaymentTemplateSlots();

            // Template-backed added items are removed because SaveTemplates rebuilds them from the
            // slots.
            this.RemoveSelectedAddedPaymentComponent(paymentComponentTemplates.Select(x => x.Id));

            return paymentTypeTemplates
                .Concat(workTimeScheduleTemplates)
                .Concat(paymentComponentTemplates)
                .ToArray();
        }
        /// <summary>
        /// Components without a positive event id (Item2 &lt; 1) are templates and use their
        /// ValueId as the slot id. ToArray fixes the HasValue flags before the callers remove added
        /// items.
        /// </summary>
        private IEnumerable<DataSlot> GetPaymentTemplateSlots() =>
            this.OtherPaymentComponents
                .Select(x => (x.ValueId, empTemplates.GetCorrecpondingEventId(x.ValueId)))
                .Where(x => x.Item2 < 1)
                .Select(x => new DataSlot(x.ValueId, this.DoesPaymentComponentsCotainTemplate(x.ValueId)))
                .ToArray(); // nie będzie wtedy na rzucane na szablon skłądnika, który już istnieje

        /// <summary>
        /// Rebuilds the schedule selection and the template-backed payment components from the
        /// slots. Each component's amount is read from its linked HR data value.
        /// </summary>
        protected override void SaveTemplates(DataSlot[] data)
        {
            var idsToSave = data.Where(x => x.HasValue).Select(x => x.Id);
            // Only slots with a linked HR data id (CompId > 0) get an entry, so a selected
            // template without one is not added back below.
            var idToLinkedValue = data
                .Select(x => (x.Id, this.empTemplates.GetCorrespondingDataId(x.Id)))
                .Where(x => x.Item2.CompId > 0)
                .ToDictionary(x => x.Item1, x => this.GetHrData(x.Item2).DoubleValue);

            // Takes the first schedule whose ValueId is among the slots that have a value. If none
            // match, the selection becomes null.
            this.SelectedWorkTimeSchedule = this.WorkTimeSchedules?.FirstOrDefault(x => idsToSave.Contains(x.ValueId));
            foreach (var item in this.OtherPaymentComponents?
                .Where(x => idsToSave.Contains(x.ValueId) && idToLinkedValue.ContainsKey(x.ValueId)))
            {
                this.PaymentComponents.AddedItems.Add(ViewModelSource.Create<PaymentComponent>(() => new PaymentComponent(this.empTemplates, this)
                {
                    SelectedOtherPaymentComponent = item,
                    OtherPaymentComponentValue = idToLinkedValue[item.ValueId]
                }));
            }

            this.PaymentComponents.OrderElements();
            this.PaymentComponents.RaisePropertyChanged(x => x.AnyItem);
        }

        /// <summary>
        /// Components are matched by the ValueId of their selected component.
        /// </summary>
        private bool DoesPaymentComponentsCotainTemplate(int tempId)
           => this
               .PaymentComponents
               .AddedItems
               .Cast<PaymentComponent>()
               .Any(x => x.SelectedOtherPaymentComponent.ValueId == tempId);

        /// <summary>
        /// Removes every added item whose selected component's ValueId is in the given ids.
        /// </summary>
        private void RemoveSelectedAddedPaymentComponent(IEnumerable<int> tempIdsToRemove)
            => this
                .PaymentComponents
                .AddedItems
                .RemoveAll(x => tempIdsToRemove.Any(tempId => tempId == ((PaymentComponent)x).SelectedOtherPaymentComponent.ValueId));

        /// <summary>
        /// Returns the amount of the added item for this component, or 0 when none is added.
        /// </summary>
        private HrDataValue GetPaymentLinkedValue(int tempId)
            => HrDataValue.From(this
            .PaymentComponents
            .AddedItems
            .Cast<PaymentComponent>()
            .FirstOrDefault(x => x.SelectedOtherPaymentComponent.ValueId == tempId)?.OtherPaymentComponentValue ?? 0);

        private void InitCrossValidators()
        {
            // A null date counts as DateTime.MinValue on either side. A null end with a start set
            // therefore fails, and an end equal to the start passes.
            this.workEndDateValidators = new[]{
                new VmPropertyValidator<DateTime?>(end => (end ?? DateTime.MinValue) < (this.EmploymentDate ?? DateTime.MinValue), "Data zakończenia musi być później niż rozpoczęcia.")
            };

            this.bankAccountValidators = new[]{
                new VmPropertyValidator<string>(this.InvalidBankAccount)
            };

            // By operator precedence, the second rule flags a null date, or a date earlier than
            // MinValidWorkStartDate while IsPeriodNotClosed is true. Its message is built on
            // demand from the current minimum date.
            this.employmentDateValidators = new []{
                new VmPropertyValidator<DateTime?>(x => x == null || x == DateTime.MinValue, P.Emp_FillEmploymentDate),
                new VmPropertyValidator<DateTime?>(x => x == null || x.Value.Date < this.MinValidWorkStartDate && this.IsPeriodNotClosed, this.CreateEmploymentDateErrorMessage)
            };

            this.selectedPaymentTypeValidators = new[]{
                new VmPropertyValidator<DictionaryElement>(x => x == null, "Wybierz typ wynagrodzenia."),
                new VmPropertyValidator<DictionaryElement>(x=>x.Value== "stawka godzinowa" && this.Copyrights, "Prawa autorskie są dostępne wyłącznie dla wynagrodzenia w stałej kwocie. Zmień ustawienie praw autorskich.")
            };
        }

        internal override bool HasAnyErrorOnEnd()
        {
            // The bank account check runs so that its error text is set, but its result does not
            // count toward the return value.
            this.BankAccountHasError();
            // The non-short-circuiting | makes every check run, so every *Error property is
            // updated even after the first failure.
            return this.WorkingTime.HasError() | // celowo | a nie ||
                   this.EmploymentDateHasError() |
                   this.WorkEndDateHasError() |
                   this.DailyNormHasError() |
                   this.SelectedContractTypeHasError() |
                   this.SelectedPaymentTypeHasError() |
                   this.PaymentValueHasError() |
                   this.CopyrightsPercentageHasError();
        }

        private bool CopyrightsPercentageHasError()
        {
            if (this.Copyrights)
            {
                return this.Validate(
                vm => vm.CopyrightsPercentage,
                (vm, error) => vm.CopyrightsPercentageError = error,
                this.copyrightsPercentageValidators);
            }
            return false;
        }
        private bool EmploymentDateHasError()
        {
            return this.Validate(
                vm => vm.EmploymentDate,
                (vm, error) => vm.EmploymentDateError = error,
                this.employmentDateValidators);
        }

        private bool WorkEndDateHasError()
        {
            // The end date is checked only while it is visible, so for contract attribute "1" it
            // never blocks the step.
            if (this.ShowWorkEndDate)
            {
                return this.Validate(
                    vm => vm.WorkEndDate,
                    (vm, error) => vm.WorkEndDateError = error,
                    this.workEndDateValidators);
            }
            return false;
        }

        private bool DailyNormHasError() => this.Validate(vm => vm.DailyNorm, (vm, error) => vm.DailyNormError = error, this.dailyNormValidators);

        private bool BankAccountHasError() => this.Validate(vm => vm.BankAccount, (vm, error) => vm.BankAccountError = error, this.bankAccountValidators);

        private bool SelectedContractTypeHasError() => this.Validate(vm => vm.SelectedContractType, (vm, error) => vm.SelectedContractTypeError = error, this.selectedContractTypeValidators);

        private bool SelectedPaymentTypeHasError() => this.Validate(vm => vm.SelectedPaymentType, (vm, error) => vm.SelectedPaymentTypeError = error, this.selectedPaymentTypeValidators);

        private bool PaymentValueHasError() => this.Validate(vm => vm.PaymentValue, (vm, error) => vm.PaymentValueError = error, this.paymentValueValidators);

        /// <summary>
        /// Forwards to the shared static validator. It reads the property through the expression,
        /// passes messages to assignError, and returns whether any validator flagged an error.
        /// </summary>
        private bool Validate<T>(
            Expression<Func<EmploymentViewModel, T>> selectProperty,
            Action<EmploymentViewModel, string> assignError,
            VmPropertyValidator<T>[] validators)
            => VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);

        /// <summary>
        /// An empty or null account is accepted because the field is optional. Otherwise the NRB
        /// account check decides. This method sets BankAccountError itself and returns true on
        /// failure.
        /// </summary>
        private bool InvalidBankAccount(string bankAccount)
        {
            if (string.IsNullOrEmpty(bankAccount))
            {
                this.BankAccountError = null;
                return false;
            }

            var result = FBankingInfos.ValidateAccountIsNRB(bankAccount);
            if (result.Success)
            {
                this.BankAccountError = null;
            }
            else
            {
                // Shows the first message from the check, or the generic invalid-account resource
                // when the check returns none.
                this.BankAccountError = result.UsersInfos?.FirstOrDefault() ?? P.TaxData_InvalidAccount;
            }
            return !result.Success;
        }

        private string CreateEmploymentDateErrorMessage()
        {
            // The minimum start date is formatted as yyyy-MM-dd and embedded in a message chosen
            // by MinValidWorkStartDateSource.
            string minDate = this.MinValidWorkStartDate.ToString("yyyy-MM-dd");

            switch (this.MinValidWorkStartDateSource)
            {
                case FirstPosibleDateSource.FirstPossibleOperation:
                    return $"Okres kadrowy jest zamknięty, pracownik może zostać zatrudniony najwcześniej od {minDate}.";
                case FirstPosibleDateSource.LastEmployment:
                    return $"Data pokrywa się z poprzednim okresem zatrudnienia, pracownik może zostać zatrudniony najwcześniej od {minDate}.";
                case FirstPosibleDateSource.TemplateEmpFired:
                    return $"Data pokrywa się z okresem obowiązywania wzorca ‘Pracownik zwolniony’, pracownik może zostać zatrudniony najwcześniej od {minDate}.";
                case FirstPosibleDateSource.ZzaZuaClosed:
                    return $"Data pokrywa się z okresem obowiązywania poprzedniego ‘Zgłoszenia ZUA/ZZA’, pracownik może zostać zatrudniony najwcześniej od {minDate}.";
                default:
                    // A source value without a message here throws NotImplementedException when an
                    // employment date error is reported.
                    throw new NotImplementedException("Przypadek " + this.MinValidWorkStartDateSource.ToString() + " jest nieopsługiwany.");
            }
        }
    }
}
