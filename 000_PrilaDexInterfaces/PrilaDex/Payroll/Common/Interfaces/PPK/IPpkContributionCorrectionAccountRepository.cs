/*
 * Adds one account entry and returns an int, reads entries for a set of correction ids, or reads
 * one contribution's entries filtered by the accounted flag.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The parts of corrections accounted against contributions.
    /// </summary>
    public interface IPpkContributionCorrectionAccountRepository
    {
        int AddCorrectionAccount(IPpkContributionCorrectionAccount account);

        List<IPpkContributionCorrectionAccount> GetAllCorrections(IEnumerable<int> correctionIds);

        List<IPpkContributionCorrectionAccount> GetCorrectionsForContribution(int contributionId, bool accounted);
    }
}
