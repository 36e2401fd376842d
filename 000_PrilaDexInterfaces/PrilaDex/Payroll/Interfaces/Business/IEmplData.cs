using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Identity data of one employee.
    /// </summary>
    public interface IEmplData
    {
        int id { get; set; }

        int Flags { get; set; }

        string DisplayName { get; set; }

        string Name1 { get; set; }

        string Name2 { get; set; }

        string Surname { get; set; }

        string Pesel { get; set; }

        int IdentityDocumentType { get; set; }

        string IdentityDocumentNumber { get; set; }

        string PeselOrPassportToDisplay { get; set; }

        /// <summary>
        /// The result of looking the employee up.
        /// </summary>
        FindEmploeeStatus Status { get; set; }
    }
}
