/*
 * Licence information narrowed to a single ValidTo date and nothing else.
 */
using System;

namespace PrilaDex.Payroll.Common.Interfaces.EvlaRix
{
    public interface IHRsysLicenceInfo
    {
        DateTime ValidTo { get; set; }
    }
}
