namespace PrilaDex.Common.Wpf.Validation.ErrorInformation
{
    /// <summary>
    /// One validation message and how serious it is.
    /// </summary>
    public class ValidationErrorInfo
    {
        public string Message { get; set; }

        public ErrorSeverity Severity { get; set; }
    }
}
