// Stands in for the database table of PPK participant states by month
// (IPPKParticipantDateRepository): rows kept in memory; a month answers with its own rows.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class PPKParticipantDateRepository : IPPKParticipantDateRepository
    {
        public List<IPPKParticipantDateStatus> Rows { get; } = new List<IPPKParticipantDateStatus>();

        private IEnumerable<IPPKParticipantDateStatus> InMonth(DateTime date)
        {
            return Rows.Where(x => x.ActiveDate.Year == date.Year && x.ActiveDate.Month == date.Month);
        }

        public List<IPPKParticipantDateStatus> GetAllParticipiantOnDate(DateTime date)
        {
            return InMonth(date).ToList();
        }

        public List<IPPKParticipantDateStatus> GetAllFiredParticipiantOnDate(DateTime date)
        {
            return InMonth(date).Where(x => x.Fired).ToList();
        }

        public List<IPPKParticipantDateStatus> GetAllDenidedParticipiantOnDate(DateTime date)
        {
            return InMonth(date).Where(x => x.Denided).ToList();
        }

        public bool SavePpkParticipantDateStatus(IPPKParticipantDateStatus status)
        {
            Rows.Add(status);
            return true;
        }
    }
}
