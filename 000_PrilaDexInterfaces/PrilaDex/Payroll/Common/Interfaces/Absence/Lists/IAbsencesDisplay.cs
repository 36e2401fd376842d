/*
 * An empty interface: implementers get their shape from their own class, not this.
 */
namespace PrilaDex.Payroll.Common.Interfaces.Absence.Lists
{
    public interface IAbsencesDisplay
    {
    }
}
