using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The number must be above Value, or may equal it when CanEqual is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MinValueAttribute : ValidationAttribute
    {
        public double Value { get; set; }

        public bool CanEqual { get; set; } = true;

        public override bool IsValid(object value)
        {
            if (value == null)
                return false;

            var number = Convert.ToDouble(value);
            return CanEqual ? number >= Value : number > Value;
        }
    }
}
