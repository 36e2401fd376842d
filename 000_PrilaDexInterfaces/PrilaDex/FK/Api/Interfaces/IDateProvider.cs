using System;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// Dates of the open FK company.
    /// </summary>
    public interface IDateProvider
    {
        DateTime GetCurrentPostingDate();
    }
}
