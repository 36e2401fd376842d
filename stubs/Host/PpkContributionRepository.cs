// Stands in for the database table of PPK contributions (IPpkContributionRepository): rows kept
// in memory, numbered from 1 as they are saved.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace Stubs.Host
{
    public class PpkContributionRepository : IPpkContributionRepository
    {
        public List<IPpkContribution> Rows { get; } = new List<IPpkContribution>();

        public int SavePpkContribution(IPpkContribution contribution)
        {
            if (!Rows.Contains(contribution))
            {
                contribution.Id = Rows.Count + 1;
                Rows.Add(contribution);
            }

            return contribution.Id;
        }

        public List<IPpkContribution> GetPpkContributionsByDateAndStatus(int year, int month, ContributionStatusType status)
        {
            return Rows.Where(x => x.Year == year && x.Month == month && x.Status == status).ToList();
        }

        public IPpkContribution GetPpkContributionsByPeriodWtihStatus(int idPeriod, int employeeId, ContributionStatusType status)
        {
            return Rows.FirstOrDefault(x => x.IdOkresu == idPeriod && x.EmployeeId == employeeId && x.Status == status);
        }

        public List<IPpkContribution> GetPpkContributionByEmployeeIdWithStatus(int employeeId, DateTime date, ContributionStatusType status)
        {
            return Rows.Where(x => x.EmployeeId == employeeId && x.Year == date.Year && x.Month == date.Month && x.Status == status).ToList();
        }

        public List<IPpkContribution> GetPpkContributionByDocumentIdAndEmployeeID(int employeeId, int documentId)
        {
            return Rows.Where(x => x.EmployeeId == employeeId && x.IdDocument == documentId).ToList();
        }
    }
}
