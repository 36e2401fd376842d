// Stands in for the FK program's dates of the open company (IDateProvider): the posting date is
// the one the test or run sets.
using System;
using PrilaDex.FK.Api.Interfaces;

namespace Stubs.Host
{
    public class DateProvider : IDateProvider
    {
        public DateTime PostingDate { get; set; }

        public DateTime GetCurrentPostingDate()
        {
            return PostingDate;
        }
    }
}
