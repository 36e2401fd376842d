using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PrilaDex.Common.Styles.Generic.Validations
{
    /// <summary>
    /// Marks a property validated by its view model, which puts the error text of property X in
    /// its property XError (empty when valid); as a validation attribute it reports that text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationByPropertyAttribute : ValidationAttribute
    {
        private const string ErrorSuffix = "Error";

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var error = validationContext.ObjectInstance?.GetType().GetProperty(validationContext.MemberName + ErrorSuffix)?.GetValue(validationContext.ObjectInstance) as string;
            return string.IsNullOrEmpty(error) ? ValidationResult.Success : new ValidationResult(error);
        }

        /// <summary>
        /// Puts the error text of the property in its error property.
        /// </summary>
        public static void SetError<T, TProperty>(T viewModel, Expression<Func<T, TProperty>> property, string error)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            viewModel.GetType().GetProperty(name + ErrorSuffix)?.SetValue(viewModel, error);
        }

        /// <summary>
        /// Empties the error properties of every marked property.
        /// </summary>
        public static void ClearAllErrors(object viewModel)
        {
            var properties = viewModel.GetType().GetProperties().Where(p => p.GetCustomAttribute<ValidationByPropertyAttribute>(true) != null);
            foreach (var property in properties)
            {
                viewModel.GetType().GetProperty(property.Name + ErrorSuffix)?.SetValue(viewModel, string.Empty);
            }
        }
    }
}
