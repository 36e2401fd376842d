/*
 * Severity of a validation message; Error is its sole value.
 */
namespace PrilaDex.Common.Wpf.Validation.ErrorInformation
{
    public enum ErrorSeverity
    {
        Error
    }
}
