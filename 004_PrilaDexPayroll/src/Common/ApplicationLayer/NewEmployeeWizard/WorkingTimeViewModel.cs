/*
 * View model for a working-time fraction typed as text. When the field loses focus, the text is
 * normalized to "0", "1" or a reduced "n/d", then checked by four validators whose message is
 * written to WorkingTimeError. GetWorkingTime and SetWorkingTime convert between that text and an
 * HrDataValue that carries the quotient together with its nominator and denominator.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class WorkingTimeViewModel
    {
        /// <summary>
        /// Each rule pairs a predicate on the text with a resource message. For example, "3/2"
        /// makes NumberGreaterThanOne true and "0" makes NumberIsZero true.
        /// </summary>
        private readonly VmPropertyValidator<string>[] workingTimeValidators = new[]
        {
            new VmPropertyValidator<string>(DenominatorIsZero, NewEmployeeResources.Emp_DenominatorCantBeZero),
            new VmPropertyValidator<string>(NumberGreaterThanOne, NewEmployeeResources.Emp_NumberGreaterThanOne),
            new VmPropertyValidator<string>(NumberIsZero, NewEmployeeResources.Emp_NumberIsZero),
            new VmPropertyValidator<string>(string.IsNullOrEmpty, NewEmployeeResources.Emp_EmptyNumber),
        };

        public WorkingTimeViewModel()
        {
        }

        [ValidationByProperty]
        public virtual string WorkingTime { get; set; }
        public virtual string WorkingTimeError { get; set; }

        public virtual bool IsOtherThanOne => WorkingTime != "1";

        /// <summary>
        /// Called by the DevExpress POCO proxy when WorkingTime changes. IsOtherThanOne is computed
        /// and has no setter, so bindings refresh it only through this explicit notification.
        /// </summary>
        protected void OnWorkingTimeChanged()
        {
            this.RaisePropertyChanged(vm => vm.IsOtherThanOne);
        }

        public void WorkingTimeLostFocus()
        {           
            // Normalizing first means the validators see "2/1" rather than "2", which
            // DenominatorIsZero would report as having no denominator. The bool from HasError is
            // ignored here; only WorkingTimeError shows the result.
            WorkingTime = GetNormalizedWorkingTime(WorkingTime);
            HasError();
        }

        public HrDataValue GetWorkingTime()
        {
            // Empty text counts as a full unit, the same as "1".
            if (string.IsNullOrEmpty(WorkingTime) || WorkingTime == "1")
            {
                return HrDataValue.From(1.0, 1, 1);
            }
            // Expects the normalized "n/d" form: "3/4" gives 0.75 with parts 3 and 4.
            int[] values = WorkingTime.Split(new[] { '/' }).Select(int.Parse).ToArray();
            return HrDataValue.From((double)values[0] / values[1], values[0], values[1]);
        }

        public void SetWorkingTime(HrDataValue dataValue)
        {
            WorkingTime = ConvertToString(dataValue);
        }

        public static string ConvertToString(HrDataValue dataValue)
        {
            // A zero nominator, or one equal to its denominator as in 4/4, becomes "1". Other
            // values are written as stored, without reducing, so 2/4 stays "2/4".
            if (dataValue.Nominator != 0 && dataValue.Nominator != dataValue.Denominator)
            {
                return $"{dataValue.Nominator}/{dataValue.Denominator}";
            }
            return "1";
        }

        private string GetNormalizedWorkingTime(string workingTime)
        {
            if (string.IsNullOrEmpty(workingTime) || workingTime == "1" || workingTime == "0")
            {
                return workingTime;
            }
            var notAllowedFractaions = new string[] { "1,000", "1,00", "1,0", "0,000", "0,00", "0,0" };
            if (notAllowedFractaions.Contains(workingTime.Replace('.', ',')))
            {
                // "1,00" becomes "1" and "0,0" becomes "0" by keeping only the first character.
                return workingTime.Substring(0, 1);
            }
            workingTime = workingTime.Replace('.', ',');
            int nominator;
            int denominator;
            if (workingTime.Contains(","))
            {
                // Everything after the comma is the decimal part, and the integer part is added on
                // top. For example, "0,25" gives temp "25", denominator 100 and nominator 25.
                string[] parts = workingTime.Split(new[] { ',' });
                var temp = parts[1];
                denominator = int.Parse("1" + new string(temp.Select(_ => '0').ToArray()));
                nominator = int.Parse(parts[0]) * denominator + int.Parse(temp);
            }
            else
            {
                // Handles a fraction or a whole number: "6/8" gives 6 and 8, and "2" gives 2 over
                // 1, which ends as "2/1".
                string[] strings = workingTime.Split(new[] { '/' });
                nominator = int.Parse(strings[0]);
                denominator = strings.Length > 1 ? int.Parse(strings[1]) : 1;
            }
            if (nominator == 0 && denominator != 0) return "0";
            if (nominator == denominator && denominator != 0) return "1";
            // "0/0" is returned unchanged so that DenominatorIsZero can report it.
            if (nominator == 0 && denominator == 0) return workingTime;
            // Removes common factors of 10 first: "0,50" gives 50/100, which becomes 5/10.
            while (nominator % 10 == 0 && denominator % 10 == 0)
            {
                nominator = nominator / 10;
                denominator /= 10;
            }
            int num = nominator;
            // Tries every divisor from the nominator down to 2, dividing both parts whenever both
            // are divisible and then retrying the same divisor. For 5/10, dividing by 5 gives 1/2.
            while (num > 1)
            {
                if (nominator % num == 0 && denominator % num == 0)
                {
                    nominator /= num;
                    denominator /= num;
                    continue;
                }

                num--;
            }
            return $"{nominator}/{denominator}";
        }

        public bool HasError()
        {
            return Validate(vm => vm.WorkingTime,
                (vm, error) => { vm.WorkingTimeError = error; },
                workingTimeValidators);
        }

        private bool Validate<T>(
            Expression<Func<WorkingTimeViewModel, T>> selectProperty,
            Action<WorkingTimeViewModel, string> assignError,
            VmPropertyValidator<T>[] validators)
        {
            return VmPropertyValidator<T>.Validate(this, selectProperty, assignError, validators);
        }

        private static bool DenominatorIsZero(string workingTime)
        {
            if (string.IsNullOrEmpty(workingTime)
                || workingTime == "0"
                || workingTime == "1")
            {
                return false;
            }
            string[] strings = workingTime.Split(new[] {'/'});
            // Any text without exactly one slash, such as an unnormalized "2", is reported.
            // Otherwise, only a denominator that parses to 0 is reported.
            if (strings.Length != 2)
            {
                return true;
            }
            int denominator;
            return int.TryParse(strings[1], out denominator) && denominator == 0;
        }

        private static bool NumberIsZero(string workingTime)
        {
            return workingTime == "0";
        }

        private static bool NumberGreaterThanOne(string workingTime)
        {
            if (string.IsNullOrEmpty(workingTime)
                || workingTime == "0"
                || workingTime == "1")
            {
                return false;
            }
            string[] strings = workingTime.Split(new[] { '/' });
            int nominator = int.Parse(strings[0]);
            int denominator = int.Parse(strings[1]);
            // Compares the two parts as integers, so "3/2" (normalized from "1,5") is reported.
            return nominator > denominator;
        }
    }
}
