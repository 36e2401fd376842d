/*
 * Three queries each take a date and return a list of participant statuses, and one method saves a
 * single status, answering with a bool.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Participant states by month.
    /// </summary>
    public interface IPPKParticipantDateRepository
    {
        List<IPPKParticipantDateStatus> GetAllParticipiantOnDate(DateTime date);

        List<IPPKParticipantDateStatus> GetAllFiredParticipiantOnDate(DateTime date);

        List<IPPKParticipantDateStatus> GetAllDenidedParticipiantOnDate(DateTime date);

        bool SavePpkParticipantDateStatus(IPPKParticipantDateStatus status);
    }
}
