using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The database accounts of a local personal-files database.
    /// </summary>
    public interface ILocalDbConnectionUsers
    {
        string SSDBAdmin { get; set; }

        string SSDBUser { get; set; }

        SecureString SSDBAdminPassword { get; }

        SecureString SSDBUserPassword { get; }

        string GetPassword(SecureString securePassword);
    }
}
