// Stands in for the database table of the corrections sent to the PPK institution
// (IPpkContributionCorrectionSentRepository): copies of the rows saved, numbered from 1.
using System.Collections.Generic;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class PpkContributionCorrectionSentRepository : IPpkContributionCorrectionSentRepository
    {
        public List<PpkContributionCorrectionSent> Rows { get; } = new List<PpkContributionCorrectionSent>();

        public int SavePpkCorrectionSent(IPpkContributionCorrectionSent correctionSent)
        {
            var row = RowCopy.Copy((PpkContributionCorrectionSent)correctionSent);
            row.Id = Rows.Count + 1;
            Rows.Add(row);
            return row.Id;
        }
    }
}
