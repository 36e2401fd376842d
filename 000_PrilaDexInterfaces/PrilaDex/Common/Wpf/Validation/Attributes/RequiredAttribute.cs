using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The value must be given; an empty or blank text counts as missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return value != null && !(value is string text && string.IsNullOrWhiteSpace(text));
        }
    }
}
