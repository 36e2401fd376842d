/*
 * A licensed functionality of the HR service and its ValidToDate.
 */
using System;

namespace PrilaDex.Payroll.Common.Interfaces.EvlaRix
{
    public interface IHRsysLicenceFunctionalities
    {
        DateTime ValidToDate { get; set; }
    }
}
