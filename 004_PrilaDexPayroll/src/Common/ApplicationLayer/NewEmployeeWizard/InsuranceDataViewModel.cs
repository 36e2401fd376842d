/*
 * Backs the insurance step of the new-employee wizard: each selection property reads and writes
 * one HR data value through the base storage and has a dictionary list to choose from, while
 * FamilyMembers handles the multi-entry component. The same page hires or unhires the employee for
 * the employment start through IHireEvents, and after a hire that takes effect it records the
 * event through IWizardEvents. SaveWizardHrData loads data into the page and derives the payment
 * type. ReadWizardHrData dates the insurance values from the contract start before returning them.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.ApplicationLayer.SnapshotLoaders;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Snapshots;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class InsuranceDataViewModel : BaseVmAsDictAndDataStorage
    {
        readonly IHireEvents hireEvents;
        /// <summary>
        /// Resolved on first use, which in this class happens only after a hire that took effect.
        /// </summary>
        readonly Lazy<IWizardEvents> wizardEvents;

        public override string Title { get => NewEmployeeResources.InsuranceDataStepTitle; }

        public InsuranceDataViewModel(
            ISageMessageBoxService sageMessageBoxService,
            IHireEvents hireEvents,
            Lazy<IWizardEvents> wizardEvents) : base(sageMessageBoxService)
        {
            this.hireEvents = hireEvents;
            this.wizardEvents = wizardEvents;
            // Created through ViewModelSource so DevExpress generates the POCO proxy; the item
            // list gets the data id R0ZatrZasadUbysp and this page.
            FamilyMembers = ViewModelSource.Create(() => new ComponenItemsViewModel<FamilyMember>((int)HrDataId.R0ZatrZasadUbysp, this));
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedInsuranceName { get => GetHrDataDict(HrDataName.TytulUbezpieczenia); set => SetHrData(HrDataName.TytulUbezpieczenia, value); }

        [BindableProperty]
        public virtual DictionaryElement SelectedNFZDepartment { get => GetHrDataDict(HrDataName.KasaChorychNFZ); set => SetHrData(HrDataName.KasaChorychNFZ, value); }

        [BindableProperty]
        public virtual DictionaryElement SelectedOccupation { get => GetHrDataDict(HrDataName.WykonywanyZawod); set => SetHrData(HrDataName.WykonywanyZawod, value); }

        [BindableProperty]
        public virtual DictionaryElement SelectedRightFor { get => GetHrDataDict(HrDataName.UstalonePrawoDoEmeryturyRenty); set => SetHrData(HrDataName.UstalonePrawoDoEmeryturyRenty, value); }

        [BindableProperty]
        public virtual DictionaryElement SelectedInabilityLevel { get => GetHrDataDict(HrDataName.StopienNiepelnosprawnosciKod); set { SetHrData(HrDataName.StopienNiepelnosprawnosciKod, value); OnSelectedInabilityLevelChanged(); } }

        [BindableProperty]
        public virtual DictionaryElement SelectedSpecialCondition { get => GetHrDataDict(HrDataName.SzczegolneWarunkiKod); set { SetHrData(HrDataName.SzczegolneWarunkiKod, value); OnSelectedSpecialConditionChanged(); } }

        [BindableProperty]
        public virtual DateTime? InabilityFrom { get => GetHrData(HrDataName.StopienNiepelnosprawnosciOd).DateValue; set => SetHrData(HrDataName.StopienNiepelnosprawnosciOd, value); }

        [BindableProperty]
        public virtual DateTime? InabiltyTo { get => GetHrData(HrDataName.StopienNiepelnosprawnosciDo).DateValue; set => SetHrData(HrDataName.StopienNiepelnosprawnosciDo, value); }

        [BindableProperty]
        public virtual DateTime? SpecialConditionFrom { get => GetHrData(HrDataName.SzczegolneWarunkiOd).DateValue; set => SetHrData(HrDataName.SzczegolneWarunkiOd, value); }

        [BindableProperty]
        public virtual DateTime? SpecialConditionTo { get => GetHrData(HrDataName.SzczegolneWarunkiDo).DateValue; set => SetHrData(HrDataName.SzczegolneWarunkiDo, value); }

        public virtual ObservableCollection<DictionaryElement> InsuranceNames => GetDict(DictionaryName.TytulyUbezpieczen);

        public virtual ObservableCollection<DictionaryElement> NFZDepartments => GetDict(DictionaryName.KasyChorychNFZ);

        public virtual ObservableCollection<DictionaryElement> Occupations => GetDict(DictionaryName.Zawod);

        public virtual ObservableCollection<DictionaryElement> RightsFor => GetDict(DictionaryName.UstalonePrawaDo);

        public virtual ObservableCollection<DictionaryElement> InabilityLevels => GetDict(DictionaryName.StopnieNiepelnosprawnosci);

        public virtual ObservableCollection<DictionaryElement> SpecialConditions => GetDict(DictionaryName.SzczegolneWarunki);

        public virtual ComponenItemsViewModel<FamilyMember> FamilyMembers { get; set; }

        /// <summary>
        /// Start date of the UmowaRodzaj component; ReadWizardHrData uses it as the begin date of
        /// each insurance value.
        /// </summary>
        public DateTime? EmploymentDate => GetHrComponentBegin(HrDataName.UmowaRodzaj);

        public DictionaryElement SelectedContractType => GetHrDataDict(HrDataName.UmowaRodzaj);

        public virtual string HireButtonText => IsNotHired ? "Zatrudnij pracownika" : "Cofnij zatrudnienie";

        public virtual string HireButtonInfo => IsNotHired ?
            NewEmployeeResources.HireButtonInfo : NewEmployeeResources.UnhireButtonInfo;

        public virtual bool IsNotHiredAndPeriodNotClosed => IsNotHired && IsPeriodNotClosed;

        /// <summary>
        /// Asked of hireEvents on every read and not cached, so views see a new state only after a
        /// property-changed notification such as RaiseAllPropertiesChanged.
        /// </summary>
        public bool IsNotHired => !hireEvents.IsHired(EmploymentDates.Begin);

        /// <summary>
        /// Not backed by HR data; SaveWizardHrData sets it from the salary amounts, and
        /// CanHireEmployee requires it before hiring.
        /// </summary>
        public virtual DictionaryElement SelectedPaymentType { get; set; }

        public bool IsFamilyExpanded { get; set; }

        protected void OnSelectedInabilityLevelChanged()
        {
            // A null level or one whose Attribute is "0" clears both dates; any other level keeps
            // the dates already entered.
            if (SelectedInabilityLevel == null || SelectedInabilityLevel.Attribute == "0")
            {
                InabilityFrom = null;
                InabiltyTo = null;
            }
        }

        protected void OnSelectedSpecialConditionChanged()
        {
            // Unlike the inability level, only a null condition clears its dates; no attribute is
            // checked.
            if (SelectedSpecialCondition == null)
            {
                SpecialConditionFrom = null;
                SpecialConditionTo = null;
            }
        }

        public virtual void EksportZUA() => (wizardViewModel as AddEmployeeViewModel).ValidateSaveAndRunReport(15);

        /// <summary>
        /// By DevExpress POCO convention this is the can-execute check for EksportZUA, so that
        /// export is offered only once the employee is hired.
        /// </summary>
        public virtual bool CanEksportZUA() => !IsNotHired;

        public virtual void EksportZCNA() => (wizardViewModel as AddEmployeeViewModel).ValidateSaveAndRunReport(9924);

        public virtual void HireEmployee()
        {
            // Works as a toggle: an employee who is not hired is validated, saved and hired, and
            // one who is hired is unhired.
            if (IsNotHired)
            {
                (wizardViewModel as AddEmployeeViewModel).ValidateAndSaveData();

                hireEvents.HireEmployee(EmploymentDates.Begin, SelectedContractType, SelectedPaymentType);
                // The hire state is checked again because HireEmployee may leave the employee
                // unhired; the event is saved only after a hire that took effect.
                if (!IsNotHired)
                {
                    wizardEvents.Value.SaveEventFromRepo(EmploymentDates.Begin);
                }
            }
            else
            {
                hireEvents.UnHireEmployee(EmploymentDates.Begin);
            }

            // Refreshes every binding, including the button text and info that depend on
            // IsNotHired.
            RaiseAllPropertiesChanged();
        }

        public virtual bool CanHireEmployee()
        {
            // A closed period blocks both hiring and unhiring.
            if (!IsPeriodNotClosed)
            {
                return false;
            }

            // When the employee is already hired, the button unhires, which needs no further
            // input.
            if (!IsNotHired)
            {
                return true;
            }

            // Hiring needs both a contract type and a payment type.
            return SelectedContractType != null && SelectedPaymentType != null ;
        }

        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            SaveData(wizardHrData);

            // Reset before it is derived, so a value from an earlier load does not survive; if
            // both amounts are zero it stays null and hiring is blocked.
            SelectedPaymentType = null;

            if (GetHrData(HrDataName.KwotaWynagrodzeniaZasadniczego).DoubleValue != 0)
            {
                SelectedPaymentType = GetDict(DictionaryName.CzestotliwosciWynagrodzenia)?
                    .FirstOrDefault(x => x.Value == "stała kwota");
            }

            // Checked after the fixed amount, so when both amounts are nonzero the hourly rate
            // wins. For example, 4000 and 25 end with "stawka godzinowa". A missing dictionary or
            // entry gives null.
            if (GetHrData(HrDataName.KwotaWynagrodzeniaZaGodzine).DoubleValue != 0)
            {
                SelectedPaymentType = GetDict(DictionaryName.CzestotliwosciWynagrodzenia)?
                    .FirstOrDefault(x => x.Value == "stawka godzinowa");
            }

            // Hands every item of every multi-value component to the family list, together with
            // whether any of them changed.
            FamilyMembers.Initialize(multipleComponent.Values.SelectMany(x => x), multipleDataChanged);

            // Notifications are raised only when single-value data changed; ResetChangedStatus
            // then clears the flags for the next load.
            if (singleDataChanged)
                RaiseAllPropertiesChanged();

            ResetChangedStatus();

            return true;
        }

        public override WizardHrData ReadWizardHrData(int[] dataIds)
        {
            // Each insurance value is dated from the employment start before base.ReadWizardHrData
            // collects the data, so these calls must come first.
            SetHrComponentBegin(HrDataName.TytulUbezpieczenia, EmploymentDate);
            SetHrComponentBegin(HrDataName.KasaChorychNFZ, EmploymentDate);
            SetHrComponentBegin(HrDataName.UstalonePrawoDoEmeryturyRenty, EmploymentDate);
            SetHrComponentBegin(HrDataName.StopienNiepelnosprawnosciKod, EmploymentDate);
            SetHrComponentBegin(HrDataName.SzczegolneWarunkiKod, EmploymentDate);
            SetHrComponentBegin(HrDataName.WykonywanyZawod, EmploymentDate);

            return base.ReadWizardHrData(dataIds);
        }

        public override void RaiseAllPropertiesChanged()
        {
            this.RaisePropertiesChanged();
            // The family item under edit raises its own notifications and is refreshed only when
            // one exists.
            FamilyMembers.ItemUnderEdit?.RaisePropertiesChanged();
        }
    }
}
