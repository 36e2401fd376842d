/*
 * Holds the result of a contract registration: the registration data plus a secret, contract
 * number, bank account number and contract URL.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class ContractRegistraionResult
  {
    public ContractRegistraionData RegistrationData { get; set; }
    public string Secret { get; set; }
    public string ContractNumber { get; set; }
    public string BankAccountNumber { get; set; }
    public string ContractUrl { get; set; }
  }
}
