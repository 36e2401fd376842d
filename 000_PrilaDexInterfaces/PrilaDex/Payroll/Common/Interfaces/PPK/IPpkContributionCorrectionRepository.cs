/*
 * Saves a correction through one add-or-update call, lists unaccounted corrections per employee or
 * with a remaining value as of a date, reads those sent on a date, and updates account state by
 * id.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Corrections of contributions (overpayments) to be accounted.
    /// </summary>
    public interface IPpkContributionCorrectionRepository
    {
        void AddUpdateCorrection(IPpkContributionCorrection correction);

        List<IPpkContributionCorrection> GetCorrectionsNotAccountedForParticipant(int employeeId, DateTime date);

        List<IPpkContributionCorrection> GetCorrectionsNotAccountedWithRestValue(DateTime date);

        List<IPpkContributionCorrectionSent> GetCorrectionsSentOnDate(DateTime date);

        void UpdateCorrectionAccountState(List<int> ids);
    }
}
