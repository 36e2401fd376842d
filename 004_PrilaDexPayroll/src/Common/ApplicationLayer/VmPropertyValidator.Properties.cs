using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    /// <summary>
    /// A check set up through its properties: IsValid tells a valid value, ErrorMessage is the
    /// message of an invalid one.
    /// </summary>
    internal partial class VmPropertyValidator<T>
    {
        public VmPropertyValidator()
        {
            validateFun = value => !IsValid(value);
            error = () => ErrorMessage;
        }

        public string ErrorMessage { get; set; }

        public Func<T, bool> IsValid { get; set; }
    }
}
