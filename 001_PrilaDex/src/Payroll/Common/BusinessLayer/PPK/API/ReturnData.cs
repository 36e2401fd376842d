/*
 * Holds a bank account number, the employee's name and surname, and a numeric tax office id.
 */
#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class ReturnData
  {
    public string BankAccountNumber { get; set; }
    public string EmployeeName { get; set; }
    public string EmployeeSurname { get; set; }
    public long TaxOfficeId { get; set; }
  }
}
