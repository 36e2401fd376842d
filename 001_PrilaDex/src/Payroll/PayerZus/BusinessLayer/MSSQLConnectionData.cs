/*
 * Holds SQL Server connection settings: server, database, login and password, plus a flag for
 * integrated logging in place of that login.
 */
using PrilaDex.Payroll.PayerZus.Interfaces;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer
{
    public class MSSQLConnectionData : IMSSQLConnectionData
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        public bool IntegratedLogging { get; set; }
    }
}
