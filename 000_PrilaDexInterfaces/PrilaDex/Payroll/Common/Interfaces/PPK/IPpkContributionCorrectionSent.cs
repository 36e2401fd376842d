namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkContributionCorrectionSent
    {
    }
}
