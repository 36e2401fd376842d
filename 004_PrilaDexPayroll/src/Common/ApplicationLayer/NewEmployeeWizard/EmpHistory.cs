/*
 * Binds one employment-history entry in the new-employee wizard to the data of its component,
 * which it reads and writes through numbered GetHrData/SetHrData calls. The working time and the
 * child-care hours are loaded into view-model state by Initialize and written back to the
 * component only by Copy. Unpaid-vacation date ranges live only in this view model and are checked
 * against the entry's From–To span before they are added. Changing the child-care unit resets the
 * other unit's amount, so only one of days or hours stays non-zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Dictionaries;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class EmpHistory : VmComponentItem
    {
        private const string KodStazu_StazDoUrlopu = "TNNT";
        private const string KodStazu_NieWchodzi = "NNNN";
        private const string KodStazu_WszystkieStaze = "TTTT";

        public virtual ObservableCollection<DictionaryElement> ChildCareOptions { get; set; } = new ObservableCollection<DictionaryElement>
        {
            new DictionaryElement("w dniach", 1),
            new DictionaryElement("w godzinach", 2),
        };

        public EmpHistory()
        {
            WorkingTime = ViewModelSource.Create(() => new WorkingTimeViewModel());
            DateRange = ViewModelSource.Create(() => new RangeDate());
            VacationRanges = new ObservableCollection<RangeDate>();
        }

        public override void Initialize()
        {
            // Both values are read before any option is chosen, because the option chosen below
            // depends on which amount is non-zero.
            var twd = Component.GetHrData(8490);
            double childCare = Component.GetHrData(15614).DoubleValue;

            WorkingTime.SetWorkingTime(twd);
            ChildCareInHours = BaseVmAsDictAndDataStorage.HoursToStringTime(childCare);
            // VacationRanges is filled only through AddRangeDate or Copy, so on a freshly built
            // entry this yields false.
            UnpaidVacation = VacationRanges.Any();
            if (childCare > 0)
            {
                // When the instance is built through ViewModelSource, this assignment runs
                // OnSelectedChildCareOptionChanged, which zeroes ChildCareInDays for the hours
                // option; so when both amounts are stored, hours win and the days check below then
                // sees 0.
                SelectedChildCareOption = ChildCareOptions.FirstOrDefault(x => x.ValueId == 2);
            }

            if (ChildCareInDays > 0)
            {
                SelectedChildCareOption = ChildCareOptions.FirstOrDefault(x => x.ValueId == 1);
            }
            SetDefaults();
        }

        private void SetDefaults()
        {
            // Only the codes KodStazu_WszystkieStaze and KodStazu_StazDoUrlopu survive; anything
            // else, including null, is replaced by the first seniority whose Attribute is
            // KodStazu_StazDoUrlopu.
            if (SelectedSeniority?.Attribute != KodStazu_WszystkieStaze)
            {
                if (SelectedSeniority?.Attribute != KodStazu_StazDoUrlopu)
                {
                    SelectedSeniority = Seniorities?.FirstOrDefault(x => x.Attribute == KodStazu_StazDoUrlopu);
                }
            }

            // With no amount in either unit, the "w dniach" option is chosen, and its change
            // handler then sets ChildCareInHours to "0:00".
            SelectedChildCareOption = SelectedChildCareOption ?? ChildCareOptions?.FirstOrDefault(x => x.Value == "w dniach");
        }

        [BindableProperty]
        public virtual string CompanyName
        {
            get => Component.GetHrData(8372).StringValue;
            set => Component.SetHrData(8372, value);
        }

        [BindableProperty]
        public virtual DateTime? From
        {
            // DateTime.MinValue in Component.Begin marks a missing start date and is mapped to
            // null in both directions.
            get => Component.Begin != DateTime.MinValue ? (DateTime?) Component.Begin : null;   
            set => Component.Begin = value ?? DateTime.MinValue;
        }

        [BindableProperty]
        public virtual DateTime? To
        {
            // DateTime.MaxValue marks an open-ended entry; the setter raises IsCurrentYear because
            // that value is computed from To.
            get => Component.End != DateTime.MaxValue ? (DateTime?)Component.End : null;
            set
            {
                Component.End = value ?? DateTime.MaxValue;
                this.RaisePropertyChanged(x => x.IsCurrentYear);
            }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedPosition
        {
            get => GetHrDataDict(8397);
            set => SetHrDataDict(8397, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedSeniority
        {
            get => GetHrDataDict(14364);
            set
            {
                SetHrDataDict(14364, value);
                // CountAsSenority is derived from the seniority code, so bindings on it must be
                // told when the code changes.
                this.RaisePropertyChanged(x => x.CountAsSenority);
            }
        }

        [BindableProperty]
        public virtual bool CountAsSenority
        {
            get => SelectedSeniority?.Attribute == KodStazu_WszystkieStaze;
            // true selects the KodStazu_WszystkieStaze seniority and false selects
            // KodStazu_StazDoUrlopu; both go through SelectedSeniority so its notifications fire.
            set => SelectedSeniority = Seniorities?.FirstOrDefault(x => x.Attribute == (value ? KodStazu_WszystkieStaze : KodStazu_StazDoUrlopu));
        }

        [BindableProperty]
        public virtual double Vacation
        {
            get => Component.GetHrData(15006).DoubleValue;
            set => Component.SetHrData(15006, value);
        }

        [BindableProperty]
        public virtual int VacationOnDemand
        {
            // The component keeps a double; Convert.ToInt32 rounds to nearest with ties to even,
            // so a stored 2.5 shows as 2.
            get => Convert.ToInt32(Component.GetHrData(15612).DoubleValue);
            set => Component.SetHrData(15612, (double)value);
        }

        [BindableProperty]
        public virtual int ChildCareInDays
        {
            get => Convert.ToInt32(Component.GetHrData(15613).DoubleValue);
            set => Component.SetHrData(15613, (double)value);
        }

       

        [ValidationByProperty]
        public virtual string ChildCareInHours { get; set; }

        public virtual string ChildCareInHoursError { get; set; }

        public virtual ObservableCollection<DictionaryElement> Positions => ParentVm.GetDict(DictionaryName.Stanowiska);

        public virtual ObservableCollection<DictionaryElement> Seniorities => ParentVm.GetDict(DictionaryName.RodzajeWymiaruStazu);

        public virtual WorkingTimeViewModel WorkingTime { get; set; }

        public virtual RangeDate DateRange { get; set; }

        public virtual ObservableCollection<RangeDate> VacationRanges { get; set; }

        /// <summary>
        /// The ten-space padding matches the width of a "dd-MM-yyyy" date, so a missing end keeps
        /// the text aligned.
        /// </summary>
        public virtual string FromToText => (From.HasValue ? From.Value.ToString("dd-MM-yyyy") : "          ") + " - " + (To.HasValue ? To.Value.ToString("dd-MM-yyyy") : "          ");

        public virtual bool IsCurrentYear => To?.Year == DateTime.Now.Year;

        public virtual int MaxHoursAllowed => MaxHoursAllowedConst;

        public virtual bool IsChildCareHours => SelectedChildCareOption?.Value == "w godzinach";

        public virtual string VacationRangesText => string.Join(Environment.NewLine, VacationRanges.Select(x => x.RangeText).ToArray());

        /// <summary>
        /// An open-ended entry formats DateTime.MaxValue as "99991231", so it sorts after every
        /// dated entry.
        /// </summary>
        internal override string TextForOrder => (To ?? DateTime.MaxValue).ToString("yyyyMMdd");

        public virtual bool UnpaidVacation { get; set; }

        public virtual DictionaryElement SelectedChildCareOption { get; set; }

        protected void OnUnpaidVacationChanged()
        {
            // Turning unpaid vacation off discards every entered range.
            if (!UnpaidVacation)
            {
                VacationRanges.Clear();
            }
        }

        protected void OnSelectedChildCareOptionChanged()
        {
            // Only the selected unit keeps an amount: the hours option zeroes the days and the
            // days option resets the hours text to "0:00".
            if (IsChildCareHours)
            {
                ChildCareInDays = 0;
            }
            else
            {
                ChildCareInHours = "0:00";
            }
            // IsChildCareHours has no setter, so its change is raised here by hand.
            this.RaisePropertyChanged(x => x.IsChildCareHours);
        }

        public void AddRangeDate()
        {
            // The DateRange editor is cleared after each add so the next range starts empty.
            VacationRanges.Add(DateRange.Copy());
            DateRange.From = null;
            DateRange.To = null;
        }

        /// <summary>
        /// A range is accepted only when both ends are set, To is not before From, and it lies
        /// inside the entry's From–To span; with no span date set, the lifted comparison is false
        /// and imposes no limit.
        /// </summary>
        public bool CanAddRangeDate()
        {
            if (!DateRange.From.HasValue || !DateRange.To.HasValue) return false;
            var rangeFrom = DateRange.From.Value;
            var rangeTo = DateRange.To.Value;
            if (rangeTo < rangeFrom) return false;
            if(rangeFrom < From || rangeTo > To) return false;
            // The overlap test also covers enclosure: with an existing 5–10 and a new 1–20,
            // neither new end lies inside 5–10, but the existing start 5 lies inside 1–20, so the
            // new range is refused.
            if (VacationRanges.Any(x => IsDateBetweenRange(rangeFrom, x) || IsDateBetweenRange(rangeTo, x) || (x.From >= rangeFrom && x.From <= rangeTo))) return false;
            return true;
        }

        private bool IsDateBetweenRange(DateTime date, RangeDate range)
        {
            // An existing range with no end date never contains any date here.
            return date >= range.From && (range.To.HasValue && date <= range.To);
        }

        public void DeleteRange(RangeDate range)
        {
            // Ranges are matched by equal From and To values, not by reference.
            VacationRanges.RemoveAll(x => x.From == range.From && x.To == range.To);
        }

        public void ChildCareInHoursLostFocus()
        {
            // The call is made for its side effect of setting ChildCareInHoursError, which the
            // view displays.
            ChildCareInHoursHasError();
        }

        public override bool CanAddItem()
        {
            if (WorkingTime.HasError()) return false;
            if (string.IsNullOrEmpty(CompanyName)) return false;
            if (!From.HasValue) return false;
            if (!To.HasValue) return false;
            // Besides failing the check, this call refreshes the error text shown for the
            // child-care hours field.
            if (ChildCareInHoursHasError()) return false;
            return true;
        }

        public override VmComponentItem CreateNew()
        {
            return ViewModelSource.Create(() => new EmpHistory());
        }

        public override VmItem Copy()
        {
            var workingTime = WorkingTime.GetWorkingTime();
            var childCareInHours = ChildCareInHours;
            // The working time and the child-care hours are written into the component first, so
            // base.Copy picks them up with the rest of the component data.
            Component.SetHrData(8490, workingTime.DoubleValue, workingTime.Nominator, workingTime.Denominator);
            Component.SetHrData(15614, BaseVmAsDictAndDataStorage.StringTimeToHours(childCareInHours));
            var otherComp = (EmpHistory) base.Copy();
            // Vacation ranges and the unpaid flag are not kept in the component, so they are
            // carried over to the copy by hand.
            otherComp.VacationRanges = VacationRanges.Select(x => x).ToObservableCollection();
            otherComp.UnpaidVacation = UnpaidVacation;
            return otherComp;
        }


        private bool ChildCareInHoursHasError() => this.Validate(vm => vm.ChildCareInHours, (vm, error) => vm.ChildCareInHoursError = error, childCareInHoursValidators);

        private bool Validate<T>(System.Linq.Expressions.Expression<Func<EmpHistory, T>> selectProperty, Action<EmpHistory, string> assignError, VmPropertyValidator<T>[] validators) 
            => VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);

        private readonly VmPropertyValidator<string>[] childCareInHoursValidators = {
            new VmPropertyValidator<string>(InvalidChildcarHours, "Prawidłowy format to: 0:00")
        };
        private const int MaxHoursAllowedConst = 9999;


        /// <summary>
        /// Returns true for invalid input; empty is allowed. Examples: "12:30" is valid, "12" has
        /// no minutes part and fails, "1:5" has a one-digit minutes part and fails, and "12345:00"
        /// has more digits than 9999 and fails.
        /// </summary>
        private static bool InvalidChildcarHours(string hours)
        {
            if (string.IsNullOrEmpty(hours)) return false;
            var split = hours.Split(':');
            var dayPart = split[0].Length;
            var hourPart = split.Length == 2 ? split[1].Length : 0;
            if (dayPart == 0 || (dayPart > (MaxHoursAllowedConst.ToString().Length) || (hourPart != 2))) return true;
            return false;
        }
    }
}
