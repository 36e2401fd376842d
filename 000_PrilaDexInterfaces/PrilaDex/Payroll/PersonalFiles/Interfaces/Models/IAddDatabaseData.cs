/*
 * Declares no members, so it names a type and adds no contract.
 */
namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Models
{
    public interface IAddDatabaseData
    {
    }
}
