using System;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Links a payroll user to his personal-files account.
    /// </summary>
    public interface IUserMappingData
    {
        int IdKiP { get; set; }

        Guid IdPersonalFiles { get; set; }

        string Login { get; set; }

        SecureString PasswordPersonalFiles { get; set; }

        bool IsFirst { get; set; }
    }
}
