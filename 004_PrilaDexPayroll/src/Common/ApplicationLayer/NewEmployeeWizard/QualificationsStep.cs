/*
 * Backs the wizard step for an employee's qualifications, namely medical examination dates,
 * general and position-specific instructions, and the lists of courses and qualifications. Single
 * values go through the base class's HrData helpers. Both kinds of instruction are stored as
 * entries of one multiple component and told apart by the Attribute of their instruction type,
 * where "10" marks the general kind. SaveWizardHrData saves the data, rebuilds both item lists
 * from multipleComponent, and raises property changes only when single data changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Dictionaries;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class QualificationsViewModel : BaseVmAsDictAndDataStorage
    {
        public override string Title => NewEmployeeResources.QualificationsStepTitle;

        public QualificationsViewModel(ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService)
        {
            Courses = ViewModelSource.Create(() => new ComponenItemsViewModel<Course>(8406, this));
            Qualifications = ViewModelSource.Create(() => new ComponenItemsViewModel<Qualification>(8395, this));
            // The validators read the instance property MedicalsFrom, which a C# field initializer
            // cannot reference, so they are built here.
            InitCrossValidators();
        }

        [ValidationByProperty]
        [BindableProperty]
        public virtual DateTime? MedicalsTo
        {
            get => GetHrData(HrDataName.DataNastepnegoBadania).DateValue;
            set
            {
                SetHrData(HrDataName.DataNastepnegoBadania, value);
                // Both medical setters revalidate MedicalsTo, because its rule depends on
                // MedicalsFrom as well.
                MedicalsToHasError();
            }
        }

        public virtual string MedicalsToError { get; set; }
        
        [BindableProperty]
        public virtual DateTime? MedicalsFrom
        {
            get => GetHrComponentBegin(HrDataName.DataNastepnegoBadania);
            set
            {
                this.SetHrComponentBegin(HrDataName.DataNastepnegoBadania, value);
                MedicalsToHasError();
            }
        }

        [BindableProperty]
        public virtual DateTime? GeneralInstructionFrom
        {
            get => this.GetInstructionHrData(14650, false).DateValue;
            set => this.SetInstructionHrData(14650, false, value);
        }

        [BindableProperty]
        public virtual DateTime? GeneralInstructionTo
        {
            get => this.GetInstructionHrData(14648, false).DateValue;
            set => this.SetInstructionHrData(14648, false, value);
        }

        [BindableProperty]
        public virtual DateTime? PositionInstructionFrom
        {
            get => this.GetInstructionHrData(14650, true).DateValue;
            set => this.SetInstructionHrData(14650, true, value);
        }

        [BindableProperty]
        public virtual DateTime? PositionInstructionTo
        {
            get => this.GetInstructionHrData(14648, true).DateValue;
            set => this.SetInstructionHrData(14648, true, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedPositionInstructionType
        {
            get => this.GetInstructionHrDataDict(14647, true);
            set => this.SetInstructionHrData(14647, true, value);
        }

        public virtual ObservableCollection<DictionaryElement> InstructionTypes => GetDict(DictionaryName.RodzajeInstruktazu);

        public virtual ObservableCollection<DictionaryElement> PositionInstructionTypes => GetDict(DictionaryName.RodzajeInstruktazu, new[]{"1","2"});

        public virtual ComponenItemsViewModel<Course> Courses { get; set; }

        public virtual ComponenItemsViewModel<Qualification> Qualifications { get; set; }

        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            SaveData(wizardHrData);
            // The lists are rebuilt from the multipleComponent entries once SaveData has run, and
            // multipleDataChanged is passed on to them.
            Courses.Initialize(multipleComponent[8406], multipleDataChanged);
            Qualifications.Initialize(multipleComponent[8395], multipleDataChanged);
            if (singleDataChanged)
            {
                RaiseAllPropertiesChanged();
            }
            // The changed flags are reset last, after they have been used to decide what to
            // refresh.
            ResetChangedStatus();
            return true;
        }

        public override void RaiseAllPropertiesChanged()
        {
            this.RaisePropertiesChanged();
            // Item editors are separate view models, so they need their own notification alongside
            // this one's.
            Courses.ItemUnderEdit?.RaisePropertiesChanged();

            Qualifications.ItemUnderEdit?.RaisePropertiesChanged();
        }

        private PrilaDex.Payroll.Interfaces.Business.HrDataValue GetInstructionHrData(int attrId, bool isPosition)
        {
            // With no matching instruction entry, a value built from a null string is returned
            // instead of null, so the getters can read DateValue directly.
            return GetInstructionCompValue(isPosition)?.GetHrData(attrId) ?? PrilaDex.Payroll.Interfaces.Business.HrDataValue.From((string)null);
        }

        private DictionaryElement GetInstructionHrDataDict(int attrId, bool isPosition)
        {
            var hrData = GetInstructionHrData(attrId, isPosition);
            return this.GetHrDataDict(hrData);
        }

        private void SetInstructionHrData(int attrId, bool isPosition, DictionaryElement value)
        {
            GetCompToSet(isPosition).SetHrData(attrId, value);
        }

        private void SetInstructionHrData(int attrId, bool isPosition, DateTime? value)
        {
            GetCompToSet(isPosition).SetHrData(attrId, value);
        }

        /// <summary>
        /// On the first write to an instruction kind, a new entry is created with the first type of
        /// that kind and added to multipleComponent, so later reads find it.
        /// </summary>
        private WizardComponentValue GetCompToSet(bool isPosition)
        {
            var comp = GetInstructionCompValue(isPosition);
            if (comp == null)
            {
                var type = InstructionTypes.FirstOrDefault(x => isPosition ? x.Attribute != "10": x.Attribute == "10");
                comp = new WizardComponentValue(){CompId = 14651};
                comp.SetHrData(14647, type);
                multipleComponent[14651].Add(comp);
            }
            return comp;
        }

        private WizardComponentValue GetInstructionCompValue(bool isPosition)
        {
            // The entry is found through its type: general uses types whose Attribute is "10", and
            // position uses all others.
            var instructionElemIds = InstructionTypes.Where(x => isPosition ? x.Attribute != "10" : x.Attribute == "10").Select(x => x.ValueId);
            multipleComponent.TryGetValue(14651, out var instructionComps);
            if (instructionComps == null) return null;
            // When several entries of one kind exist, the last one is used.
            var comp = instructionComps.LastOrDefault(x => instructionElemIds.Contains(x.GetHrData(14647).ElementId));
            return comp;
        }

        private  void InitCrossValidators()
        {
            medicalsToValidators = new[]
            {
                new VmPropertyValidator<DateTime?>(x => MedicalsFrom.HasValue && !x.HasValue, "Podaj datę ważności badania."),
            };
        }

        internal override bool HasAnyErrorOnEnd()
        {
            // Only the medical expiry date is checked when the wizard ends.
            return MedicalsToHasError();
        }


        private bool MedicalsToHasError() => this.Validate(vm => vm.MedicalsTo, (vm, error) => vm.MedicalsToError = error, medicalsToValidators);

        private VmPropertyValidator<DateTime?>[] medicalsToValidators;

        private bool Validate<T>(System.Linq.Expressions.Expression<Func<QualificationsViewModel, T>> selectProperty, Action<QualificationsViewModel, string> assignError, VmPropertyValidator<T>[] validators) 
            => VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);
    }

    public class Course : VmComponentItem
    {
        public Course()
        {
        }

        public override void Initialize()
        {
        }

        [BindableProperty]
        public virtual string CourseName
        {
            get => Component.GetHrData(8371).StringValue;
            set => Component.SetHrData(8371, value);
        }

        [BindableProperty]
        public virtual DateTime? EndDate
        {
            get => Component.GetHrData(8326).DateValue;
            set => Component.SetHrData(8326, value);
        }

        public override bool CanAddItem()
        {
            // A course needs a name to be added; the end date is optional.
            return !string.IsNullOrEmpty(CourseName);
        }

        public override VmComponentItem CreateNew()
        {
            return ViewModelSource.Create(() => new Course());
        }
    }

    public class Qualification : VmComponentItem
    {
        public Qualification()
        {
        }

        public override void Initialize()
        {
        }

        [BindableProperty]
        public virtual string Nr
        {
            get => Component.GetHrData(8379).StringValue;
            set => Component.SetHrData(8379, value);
        }

        [BindableProperty]
        public virtual DateTime? ValidTo
        {
            get => Component.GetHrData(15939).DateValue;
            set => Component.SetHrData(15939, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedType
        {
            get => GetHrDataDict(8394);
            set => SetHrDataDict(8394, value);
        }

        public virtual ObservableCollection<DictionaryElement> Types => ParentVm.GetDict(DictionaryName.RodzajeUprawnien);

        public override bool CanAddItem()
        {
            // A qualification can be added with either a type or a number.
            return SelectedType != null || !string.IsNullOrEmpty(Nr);
        }

        public override VmComponentItem CreateNew()
        {
            return ViewModelSource.Create(() => new Qualification());
        }
    }

    /// <summary>
    /// A plain name and amount pair with no behaviour of its own.
    /// </summary>
    public class SalaryComponents
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
