// Stands in for the database table of the parts of corrections accounted against contributions
// (IPpkContributionCorrectionAccountRepository): copies of the rows added, numbered from 1; a row
// counts as accounted once the corrections' table marks it (UpdateCorrectionAccountState).
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class PpkContributionCorrectionAccountRepository : IPpkContributionCorrectionAccountRepository
    {
        public List<PpkContributionCorrectionAccount> Rows { get; } = new List<PpkContributionCorrectionAccount>();

        public HashSet<int> Accounted { get; } = new HashSet<int>();

        public int AddCorrectionAccount(IPpkContributionCorrectionAccount account)
        {
            var row = RowCopy.Copy((PpkContributionCorrectionAccount)account);
            row.Id = Rows.Count + 1;
            Rows.Add(row);
            return row.Id;
        }

        public List<IPpkContributionCorrectionAccount> GetAllCorrections(IEnumerable<int> correctionIds)
        {
            return Rows.Where(x => correctionIds.Contains(x.IdCorrection)).Select(RowCopy.Copy).ToList<IPpkContributionCorrectionAccount>();
        }

        public List<IPpkContributionCorrectionAccount> GetCorrectionsForContribution(int contributionId, bool accounted)
        {
            return Rows.Where(x => x.IdOryginalContribution == contributionId && Accounted.Contains(x.Id) == accounted)
                .Select(RowCopy.Copy).ToList<IPpkContributionCorrectionAccount>();
        }
    }
}
