using System;
using System.Security;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Address, project, keys, time zone and alias of one HR service instance.
    /// </summary>
    public interface IHRsysApiConnectionData
    {
        string Url { get; }

        string ProjectCode { get; }

        SecureString RequestKey { get; }

        SecureString ResponseKey { get; }

        TimeZoneInfo ServerTimeZone { get; }

        string Alias { get; }
    }
}
