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

        /// <summary>
        /// The employee (ID_KIP) the error is about, when the institution names one.
        /// </summary>
        public int EmployeeNumberKIP { get; set; }
    }
}
