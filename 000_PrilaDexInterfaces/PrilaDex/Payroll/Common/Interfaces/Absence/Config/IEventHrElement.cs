/*
 * Declares no members, so it fixes no contract beyond the type name.
 */
namespace PrilaDex.Payroll.Common.Interfaces.Absence.Config
{
    public interface IEventHrElement
    {
    }
}
