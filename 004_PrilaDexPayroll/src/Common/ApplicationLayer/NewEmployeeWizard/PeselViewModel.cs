/*
 * Edits the PESEL number, birth date and gender together and keeps them consistent. With a parent
 * storage the three values live in its HR data, otherwise in local fields. Setting the PESEL runs
 * its validators and, when they pass, fills a missing birth date and gender decoded from it.
 * Changing the birth date or gender reruns the PESEL validators so that mismatch messages follow.
 * Results go into PeselError and GenderError through VmPropertyValidator.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Payroll.BusinessLayer.ResourceHelpers;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.ApplicationLayer.Validator;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class PeselViewModel
    {
        private readonly BaseVmAsDictAndDataStorage parentVm;

        /// <summary>
        /// Chains to the parameterless constructor, so the PESEL validators exist before any setter
        /// runs.
        /// </summary>
        public PeselViewModel(BaseVmAsDictAndDataStorage parentVm) : this()
        {
            this.parentVm = parentVm;
        }


        /// <summary>
        /// Called after the birth date or PESEL has been stored and validated.
        /// </summary>
        public Action OnBirthdateChangedAction;
        public Action OnPeselChangedAction;



        [PrilaDex.Common.Styles.Generic.Validations.ValidationByProperty, BindableProperty]
        public virtual string Pesel
        {
            // With a parent, the getter reads the parent's HR data, so the local field matters
            // only when there is no parent.
            get => parentVm == null ? pesel : parentVm.GetHrData(HrDataName.Pesel).StringValue;
            set
            {                
                // The value is stored before OnPeselChanged, which reads it back through the
                // getter.
                parentVm?.SetHrData(HrDataName.Pesel, value);
                pesel = value;
                OnPeselChanged();               
            }
        }
        public virtual string PeselError { get; set; }
        public virtual bool ShowPeselErrorTooltip { get; set; }

        VmPropertyValidator<string>[] peselValidators;

        [BindableProperty]
        public virtual DateTime? Birthdate
        {
            get => parentVm == null ? birthdate : parentVm.GetHrData(HrDataName.DataUrodzenia).DateValue;
            set
            {
                parentVm?.SetHrData(HrDataName.DataUrodzenia, value);
                this.birthdate = value;
                OnBirthdateChanged();                
            }
        }

        [PrilaDex.Common.Styles.Generic.Validations.ValidationByProperty, BindableProperty]
        public virtual DictionaryElement Gender
        {
            get => parentVm == null ? gender : parentVm.GetHrDataDict(HrDataName.Plec);
            set
            {
                parentVm?.SetHrData(HrDataName.Plec, value);
                this.gender = value;
                OnGenderChanged();
            }
        }
        public virtual string GenderError { get; set; }

        readonly VmPropertyValidator<DictionaryElement>[] genderValidators = new VmPropertyValidator<DictionaryElement>[]{
            new VmPropertyValidator<DictionaryElement>(x => x == null, $"{NewEmployeeResources.IdData_SelectGender}      ")
        };

        [BindableProperty]
        public virtual ObservableCollection<DictionaryElement> Genders
        {
            get => parentVm == null ? genders : parentVm.GetDict(DictionaryName.Plcie);
            set => genders = value;
        }

        [BindableProperty]
        public virtual bool ManSelected
        {
            // Attribute "1" is treated as male and "2" as female, matching the parity check in
            // IsWomenFromPesel.
            get => Gender?.Attribute == "1";
            // Assigning false does nothing. Assigning true selects the element with that
            // attribute, and if Genders has none, Gender becomes null.
            set => SetGender(value, "1");
        }

        [BindableProperty]
        public virtual bool WomanSelected
        {
            get => Gender?.Attribute == "2";
            set => SetGender(value, "2");
        }

        #region backing fields
        string pesel;
        DateTime? birthdate;
        DictionaryElement gender;
        ObservableCollection<DictionaryElement> genders = new ObservableCollection<DictionaryElement>();
        #endregion backing fields

        public PeselViewModel()
        {           
            InitCrossValidators();
        }

        protected void OnPeselChanged()
        {
            // Decoding runs only for a non-empty PESEL that passes every validator, so a PESEL
            // that conflicts with an existing birth date never overwrites anything.
            if (!PeselHasError() && !string.IsNullOrEmpty(Pesel))
                PopulateBirthdateAndGenderBasedOnPeselIfNotPopulated(Pesel);

            OnPeselChangedAction?.Invoke();            
        }

        protected void OnGenderChanged()
        {
            this.GenderHasError();
            this.PeselHasError();
        }

        protected void OnBirthdateChanged()
        {
            this.PeselHasError();
            OnBirthdateChangedAction?.Invoke();
        }

        private void SetGender(bool val, string attrValue)
        {
            if (val)
                Gender = Genders?.FirstOrDefault(x => x.Attribute == attrValue);

        }

        public virtual void PeselPointed()
        {
            // The tooltip shows for 3.5 seconds and is then hidden on the UI thread through the
            // dispatcher. The flag check prevents a second timer while it is visible.
            if (PeselError != null && !ShowPeselErrorTooltip)
            {
                ShowPeselErrorTooltip = true;
                var task = Task.Run(async () =>
                {
                    await Task.Delay(3500);
                    Application.Current.Dispatcher.Invoke(() => ShowPeselErrorTooltip = false);
                });
            }
        }

        void PopulateBirthdateAndGenderBasedOnPeselIfNotPopulated(string pesel)
        {
            // Despite the names, tmpBirthDay holds the first two digits (the year within the
            // century), and tmpBirthDate holds digits 4–5 (the day).
            var tmpBirthDay    = GetT2DigitsIntFromPesel(pesel, 0);
            var tmpBirthMonth  = GetT2DigitsIntFromPesel(pesel, 2);
            var tmpBirthDate   = GetT2DigitsIntFromPesel(pesel, 4);


            var tmpBirthYearFirst2DigitsAndMonth = GetYearFirst2DigitsAndMonthFromPeselMonth(tmpBirthMonth);
            // For example, the digits 052314 give month code 23, which maps to (20, 3), so the
            // year is 20*100+5 = 2005 and the date becomes 14 March 2005.
            int tmpBirthYear = tmpBirthYearFirst2DigitsAndMonth.Item1 * 100 + tmpBirthDay;

            // An existing birth date is kept; any disagreement shows up through the mismatch
            // validators instead.
            if (!Birthdate.HasValue)
            {
                // A day the month does not have (for example 31 in April) is skipped here,
                // because InvalidDay only limits the day to 1..31.
                if (tmpBirthDate <= DateTime.DaysInMonth(tmpBirthYear, tmpBirthYearFirst2DigitsAndMonth.Item2))
                    Birthdate = new DateTime(tmpBirthYear, tmpBirthYearFirst2DigitsAndMonth.Item2, tmpBirthDate);
            }

            // Setting WomanSelected or ManSelected goes through SetGender and the Gender setter,
            // which revalidates both fields.
            if (Gender == null)
            {
                if (IsWomenFromPesel(pesel))
                    WomanSelected = true;
                else
                    ManSelected = true;
            }
        }
        /// <summary>
        /// Splits the encoded month into the century's first two digits and the real month. Codes
        /// 81–92 map to 18xx, 01–12 to 19xx, 21–32 to 20xx, 41–52 to 21xx and 61–72 to 22xx, so
        /// code 45 gives (21, 5). Any other code throws.
        /// </summary>
        Tuple<int, int> GetYearFirst2DigitsAndMonthFromPeselMonth(int peselMonth)
            => InRange(peselMonth,   81,   92) ? new Tuple<int, int>(18, peselMonth - 80) :
            InRange(peselMonth,     1,     12) ? new Tuple<int, int>(19, peselMonth - 00) : 
            InRange(peselMonth,    21,    32) ? new Tuple<int, int>(20, peselMonth - 20) :
            InRange(peselMonth,    41,    52) ? new Tuple<int, int>(21, peselMonth - 40) :
            InRange(peselMonth,    61,    72) ? new Tuple<int, int>(22, peselMonth - 60) :
            throw new ArgumentException("Month from pesel is in incorrect range");
        void InitCrossValidators()
        {
            // Format checks come first, then checks against the entered birth date and gender.
            peselValidators = new VmPropertyValidator<string>[]{
                new VmPropertyValidator<string>(NotNumber, NewEmployeeResources.IdData_PeselNotNumbers),
                new VmPropertyValidator<string>(NotElevenDigits, NewEmployeeResources.IdData_PeselNotElevenDigits),
                new VmPropertyValidator<string>(InvalidMonth, NewEmployeeResources.IdData_PeselIncorrectMonth),
                new VmPropertyValidator<string>(InvalidDay, NewEmployeeResources.IdData_PeselIncorrectDay),
                new VmPropertyValidator<string>(IncorrectChecksum, NewEmployeeResources.IdData_PeselInconsistent),
                new VmPropertyValidator<string>(PaselAndBirthDayNotMatch, NewEmployeeResources.IdData_InconsistentPeselAndBirthDay),
                new VmPropertyValidator<string>(PaselAndBirthMonthNotMatch, NewEmployeeResources.IdData_InconsistentPeselAndBirthMonth),
                new VmPropertyValidator<string>(PaselAndBirthYearNotMatch, NewEmployeeResources.IdData_InconsistentPeselAndBirthYear),
                new VmPropertyValidator<string>(PaselAndGenderNotMatch, NewEmployeeResources.IdData_InconsistenPeselAndGender)    
            };            
        }



        protected bool PeselHasError() => Validate(vm => vm.Pesel, (vm, error) => vm.PeselError = error, peselValidators);
        public bool GenderHasError() => Validate(vm => vm.Gender, (vm, error) => vm.GenderError = error, genderValidators);

        bool Validate<T>(System.Linq.Expressions.Expression<System.Func<PeselViewModel, T>> selectProperty, Action<PeselViewModel, string> assignError, VmPropertyValidator<T>[] validators)
        {
            return VmPropertyValidator<T>.Validate<PeselViewModel>(this, selectProperty, assignError, validators);
        }

        static bool NotNumber(string pesel)
        {
            // NumberStyles.None rejects signs, spaces and separators, so only plain digits parse.
            // A digit string too long for a long also fails, and an empty or null value is not
            // flagged here.
            return pesel?.Length > 0 && !long.TryParse(pesel, NumberStyles.None, CultureInfo.InvariantCulture, out long val);
        }

        static bool NotElevenDigits(string pesel)
        {
            if (string.IsNullOrEmpty(pesel))
                return false;

            return pesel.Length != 11;

        }

        static bool IncorrectChecksum(string pesel)
        {
            if (string.IsNullOrEmpty(pesel))
                return false;

            var chars = pesel.Select(x => x - '0').ToArray();
            // The first ten digits are weighted 9, 7, 3, 1 repeating. The last digit must equal
            // the sum modulo 10, so a weighted sum of 101 requires a final digit of 1.
            var partialSum = 9 * chars[0] + 7 * chars[1] + 3 * chars[2] + chars[3] + 9 * chars[4] + 7 * chars[5] + 3 * chars[6] + chars[7] + 9 * chars[8] + 7 * chars[9];
            var lastDigit = chars[10];
            return partialSum % 10 != lastDigit;
        }

        static bool InvalidMonth(string pesel)
        {
            if (string.IsNullOrEmpty(pesel))
                return false;

            var mont = GetT2DigitsIntFromPesel(pesel, 2);
            // The accepted codes are exactly 01–12, 21–32, 41–52, 61–72 and 81–92. Code 00 and the
            // gaps between these ranges, for example 15, are flagged.
            return mont == 0 ||
                   InRange(mont, 13, 20)
                || InRange(mont, 33, 40)
                || InRange(mont, 53, 60)
                || InRange(mont, 73, 80)
                || InRange(mont, 93, 99);
        }

        static bool InvalidDay(string pesel)
        {
            if (string.IsNullOrEmpty(pesel))
                return false;

            var day = GetT2DigitsIntFromPesel(pesel, 4);
            // Only 01–31 pass, whatever the month; days a month lacks are handled when decoding.
            return (day == 0 || InRange(day, 32, 99));
        }

        bool PaselAndBirthDayNotMatch(string pesel)
        {
            if (string.IsNullOrEmpty(pesel) || !Birthdate.HasValue)
                return false;

            var day = GetT2DigitsIntFromPesel(pesel, 4);
            return Birthdate.Value.Day != day;
        }

        bool PaselAndBirthMonthNotMatch(string pesel)
        {
            if (string.IsNullOrEmpty(pesel) || !Birthdate.HasValue)
                return false;

            var peselMonth = GetT2DigitsIntFromPesel(pesel, 2);
            // The century offset is removed before comparing, so code 23 matches a birth date in
            // March.
            var poselBirthdMonth = GetYearFirst2DigitsAndMonthFromPeselMonth(peselMonth).Item2;
            return Birthdate.Value.Month != poselBirthdMonth;
        }

        bool PaselAndBirthYearNotMatch(string pesel)
        {
            if (string.IsNullOrEmpty(pesel) || !Birthdate.HasValue)
                return false;

            var peselMonth = GetT2DigitsIntFromPesel(pesel, 2);
            var yearBase100 = GetYearFirst2DigitsAndMonthFromPeselMonth(peselMonth).Item1;
            var peselYear = GetT2DigitsIntFromPesel(pesel, 0);

            // Code 45 with year digits 07 gives 21*100+7 = 2107, which is compared with the birth
            // date's year.
            int peselBirthdYear = yearBase100 * 100 + peselYear;
            return Birthdate.Value.Year != peselBirthdYear;
        }

        bool PaselAndGenderNotMatch(string pesel)
        {
            if (string.IsNullOrEmpty(pesel) || Gender == null)
                return false;

            bool isSelectedGenderWoman = Gender.Attribute == "2";
            return IsWomenFromPesel(pesel) != isSelectedGenderWoman;
        }

        /// <summary>
        /// Reads two characters as a number: index 0 is the year, 2 the month code, and 4 the day.
        /// </summary>
        static int GetT2DigitsIntFromPesel(string pesel, int startIndex) => int.Parse(pesel.Substring(startIndex, 2));

        static bool InRange(int number, int min, int max) => number >= min && number <= max;

        static bool IsWomenFromPesel(string pesel)
        {
            const byte characterZero = (int)'0';
            // Subtracting '0' turns the character into its digit value. An even digit at index 9,
            // such as 4, means a woman; an odd one means a man.
            var numberFromIndex9 = pesel[9] - characterZero;
            return numberFromIndex9 % 2 == 0;
        }
    }
}
