// Stands in for the database table of the corrections of PPK contributions (overpayments to be
// accounted, IPpkContributionCorrectionRepository): copies of the rows saved, numbered from 1 (a
// new row's id is written into the saved object); not accounted = not in the Calculated state,
// dated up to the day asked. It reads the sent corrections and marks accounted parts in the tables
// of those two stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace Stubs.Host
{
    public class PpkContributionCorrectionRepository : IPpkContributionCorrectionRepository
    {
        private readonly PpkContributionCorrectionSentRepository sent;
        private readonly PpkContributionCorrectionAccountRepository accounts;

        public PpkContributionCorrectionRepository(PpkContributionCorrectionSentRepository sent, PpkContributionCorrectionAccountRepository accounts)
        {
            this.sent = sent;
            this.accounts = accounts;
        }

        public List<PpkContributionCorrection> Rows { get; } = new List<PpkContributionCorrection>();

        public void AddUpdateCorrection(IPpkContributionCorrection correction)
        {
            int index = Rows.FindIndex(x => x.Id == correction.Id);
            if (index < 0)
            {
                correction.Id = Rows.Count + 1;
                Rows.Add(RowCopy.Copy((PpkContributionCorrection)correction));
            }
            else
            {
                Rows[index] = RowCopy.Copy((PpkContributionCorrection)correction);
            }
        }

        private IEnumerable<IPpkContributionCorrection> NotAccounted(DateTime date)
        {
            return Rows.Where(x => x.StatusAccounted != ContributionStatusType.Calculated && x.DateCorrection <= date).Select(RowCopy.Copy);
        }

        public List<IPpkContributionCorrection> GetCorrectionsNotAccountedForParticipant(int employeeId, DateTime date)
        {
            return NotAccounted(date).Where(x => x.EmployeeId == employeeId).ToList();
        }

        public List<IPpkContributionCorrection> GetCorrectionsNotAccountedWithRestValue(DateTime date)
        {
            return NotAccounted(date).ToList();
        }

        public List<IPpkContributionCorrectionSent> GetCorrectionsSentOnDate(DateTime date)
        {
            return sent.Rows.Where(x => x.Date.Year == date.Year && x.Date.Month == date.Month).Select(RowCopy.Copy).ToList<IPpkContributionCorrectionSent>();
        }

        public void UpdateCorrectionAccountState(List<int> ids)
        {
            accounts.Accounted.UnionWith(ids);
        }
    }
}
