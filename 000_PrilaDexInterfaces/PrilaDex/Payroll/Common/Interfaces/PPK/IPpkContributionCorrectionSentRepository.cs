namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Refund orders of overpayments sent to the institution.
    /// </summary>
    public interface IPpkContributionCorrectionSentRepository
    {
        int SavePpkCorrectionSent(IPpkContributionCorrectionSent correctionSent);
    }
}
