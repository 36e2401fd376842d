/*
 * Plain holder of one payer's identifying data, covering both company identifiers and personal
 * ones, plus a payer type string; it has no logic and no validation.
 */
using PrilaDex.Payroll.PayerZus.Interfaces;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer
{
    public class FirmPayerData : IFirmPayerData
    {
        public int ID_Platnik { get; set; }

        public string ShortName { get; set; }

        public string Name { get; set; }

        public string NIP { get; set; }

        public string REGON { get; set; }

        public string PESEL { get; set; }

        public string FirstName { get; set; }

        public string Surname { get; set; }

        public string PayerType { get; set; }
    }
}
