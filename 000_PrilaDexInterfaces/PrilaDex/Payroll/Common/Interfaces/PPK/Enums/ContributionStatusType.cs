/*
 * Processing states of a PPK contribution, as IPpkContribution.Status holds them.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ContributionStatusType
    {
        NotYet,
        NotCalculated,
        Calculated,
        SentOk,
    }
}
