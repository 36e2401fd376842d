/*
 * Saves a contribution, returning an int, and reads contributions as lists by year, month and
 * status, by employee, date and status, or by employee and document id. The lookup by period,
 * employee and status returns a single contribution instead.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The contributions calculated and sent to the institution.
    /// </summary>
    public interface IPpkContributionRepository
    {
        int SavePpkContribution(IPpkContribution contribution);

        List<IPpkContribution> GetPpkContributionsByDateAndStatus(int year, int month, ContributionStatusType status);

        IPpkContribution GetPpkContributionsByPeriodWtihStatus(int idPeriod, int employeeId, ContributionStatusType status);

        List<IPpkContribution> GetPpkContributionByEmployeeIdWithStatus(int employeeId, DateTime date, ContributionStatusType status);

        List<IPpkContribution> GetPpkContributionByDocumentIdAndEmployeeID(int employeeId, int documentId);
    }
}
