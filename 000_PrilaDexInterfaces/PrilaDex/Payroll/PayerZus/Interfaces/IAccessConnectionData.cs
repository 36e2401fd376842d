/*
 * Path to a database file plus the user name and password for it.
 */
namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    public interface IAccessConnectionData
    {
        string FilePath { get; set; }

        string UserName { get; set; }

        string UserPassword { get; set; }
    }
}
