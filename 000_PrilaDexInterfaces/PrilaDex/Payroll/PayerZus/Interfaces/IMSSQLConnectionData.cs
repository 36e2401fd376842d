/*
 * Server, database and login details for an SQL Server connection, with an integrated logging
 * flag; one CreateConnection overload of IPayerConnectionService takes it.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    public interface IMSSQLConnectionData
    {
        string ServerName { get; set; }

        string DatabaseName { get; set; }

        string UserName { get; set; }

        string UserPassword { get; set; }

        bool IntegratedLogging { get; set; }
    }
}
