/*
 * Reports a contract number, its bank account number and a boolean status, using camelCase
 * property names.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class ContractStatus
    {
        public string contractNumber { get; set; }
        public string bankAccountNumber { get; set; }
        public bool status { get; set; }
    }
}
