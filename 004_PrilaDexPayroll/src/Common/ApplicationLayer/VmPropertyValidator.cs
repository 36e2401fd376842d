/*
 * Checks one view-model property against a list of validators and writes the resulting message
 * back through a callback. Each validator pairs a predicate with an optional message factory, and
 * a predicate that returns true means the value fails.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    internal partial class VmPropertyValidator<T>
    {
        private readonly Func<T, bool> validateFun;
        private readonly Func<string> error;

        public VmPropertyValidator(Func<T, bool> validate, string error)
        {
            validateFun = validate;
            this.error = () => error;
        }
        public VmPropertyValidator(Func<T, bool> validate, Func<string> error)
        {
            validateFun = validate;
            this.error = error;
        }
        public VmPropertyValidator(Func<T, bool> validate)
        {
            validateFun = validate;
        }

        private bool Validate(T property)
        {
            return validateFun(property);
        }

        /// <summary>
        /// Compiles the selector to read the value, then takes the first validator whose predicate
        /// returns true. That validator's message is assigned if it has one. With no failing
        /// validator the error is cleared with null, while a failing validator built without a
        /// message leaves the current error as it is. The property change is raised in every case,
        /// and the result is true when a validator failed.
        /// </summary>
        internal static bool Validate<TViewModel>(TViewModel viewModel,
            Expression<Func<TViewModel, T>> selectProperty, Action<TViewModel, string> assignError, VmPropertyValidator<T>[] validators)
        {
            var propertyValueToValidate = selectProperty.Compile()(viewModel);
            
            var validatorResult = validators?
                .Select(validator => new { HasError = validator.Validate(propertyValueToValidate), Error = validator.error })
                .FirstOrDefault(x => x.HasError);

            if (validatorResult?.Error != null)
                assignError(viewModel, validatorResult.Error()); // jeżeli błąd jest null, to DevExpress domyślnie ustawia wyjątek przekazany z ValidationAttribute atrybut - nie chcemy tego aby samemu spawdzać poprawność danych.
            if (validatorResult == null)
                assignError(viewModel, null);

            viewModel.RaisePropertyChanged(selectProperty);
            return validatorResult != null;
        }

    }
}
