using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// How to reach the personal-files server: a local service over a database, or an address,
    /// with the firm and the login.
    /// </summary>
    public interface IServiceConnectionData
    {
        bool IsLocalService { get; set; }

        string LocalDBConnectionString { get; set; }

        string ConnectionURL { get; set; }

        long FirmId { get; set; }

        string LoginName { get; set; }

        SecureString Password { get; set; }

        bool IsFirstPassword { get; set; }

        string GetPassword();
    }
}
