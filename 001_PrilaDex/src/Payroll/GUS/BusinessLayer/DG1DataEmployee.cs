using PrilaDex.Payroll.GUS.Interfaces;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    /// <summary>
    /// DG-1 values for a single employee, used in per-employee detail lists.
    /// </summary>
    public class DG1DataEmployee : DG1Data, IDG1DataEmployee
    {
        /// <summary>
        /// Id pracownika
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Nazwisko i imię pracownika
        /// </summary>
        public string EmployeeName { get; set; }
    }
}
