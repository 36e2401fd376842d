/*
 * Declares no members, so it adds no contract to its implementers.
 */
namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    public interface IDocumentExtended
    {
    }
}
