/*
 * Base view model that joins property-change notification with validation that WPF reads through
 * IDataErrorInfo. Validate gathers errors from a property's validation attributes and then from
 * each registered policy; the indexer and Error join those messages with new lines, and IsValid
 * runs Validate for every non-indexed public property and once for the whole object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;

namespace PrilaDex.Common.Wpf.ViewModel
{
    /// <summary>
    /// Base of the view models: change notification and validation. A property is checked by its
    /// validation attributes and by the registered policies; the whole object (propertyName null)
    /// by the policies only.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Policies run in registration order on each Validate call; each gets the view model and
        /// the property name, null for the whole object, and may return null for no errors.
        /// </summary>
        private readonly List<Func<ViewModelBase, string, List<ValidationErrorInfo>>> validationPolicies =
            new List<Func<ViewModelBase, string, List<ValidationErrorInfo>>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RegisterValidationPolicy(Func<ViewModelBase, string, List<ValidationErrorInfo>> policy)
        {
            validationPolicies.Add(policy);
        }

        /// <summary>
        /// True when no property and no policy reports an error.
        /// </summary>
        public bool IsValid()
        {
            // Indexers are skipped because they can't be read without arguments, so the policies
            // run once per property plus once with null.
            return !GetType().GetProperties().Any(p => p.GetIndexParameters().Length == 0 && Validate(p.Name).Any())
                && !Validate(null).Any();
        }

        public List<ValidationErrorInfo> Validate(string propertyName)
        {
            var errors = new List<ValidationErrorInfo>();
            // A null or unknown name skips the attribute checks, so only the policies decide.
            var property = propertyName == null ? null : GetType().GetProperty(propertyName);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                foreach (ValidationAttribute attribute in property.GetCustomAttributes(typeof(ValidationAttribute), true))
                {
                    // Inherited attributes count too (the true flag), and each failing attribute
                    // adds one error carrying its ErrorMessage.
                    if (!attribute.IsValid(property.GetValue(this, null)))
                        errors.Add(new ValidationErrorInfo { Message = attribute.ErrorMessage, Severity = ErrorSeverity.Error });
                }
            }

            foreach (var policy in validationPolicies)
            {
                var policyErrors = policy(this, propertyName);
                if (policyErrors != null)
                    errors.AddRange(policyErrors);
            }

            return errors;
        }

        public string this[string columnName] => string.Join(Environment.NewLine, Validate(columnName).Select(e => e.Message));

        public string Error => string.Join(Environment.NewLine, Validate(null).Select(e => e.Message));

        public virtual void Dispose()
        {
        }
    }
}
