/*
 * Declares no members, so any value of it is a cast integer.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ContractTerminationStatusType
    {
    }
}
