/*
 * Result of importing one item for an employee: its name, the kind of element, success or error,
 * and the details text.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IImportMessage
    {
        string Details { get; set; }

        int EmployeeId { get; set; }

        ImportElementType ImportElement { get; set; }

        string NameSurname { get; set; }

        ImportStatusType Status { get; set; }
    }
}
