/*
 * Plain holder of a file path, user name and password for the Access-based connection option.
 */
using PrilaDex.Payroll.PayerZus.Interfaces;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer
{
    public class AccessConnectionData : IAccessConnectionData
    {
        public string FilePath { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }
    }
}
