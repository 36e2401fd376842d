namespace PrilaDex.Payroll.Common.Interfaces.PPK.Models
{
    /// <summary>
    /// One validation error of PPK data: the field, its failing value and the message.
    /// </summary>
    public class ErrorModel
    {
        public string Field { get; set; }

        public string FailingValue { get; set; }

        public string Message { get; set; }
    }
}
