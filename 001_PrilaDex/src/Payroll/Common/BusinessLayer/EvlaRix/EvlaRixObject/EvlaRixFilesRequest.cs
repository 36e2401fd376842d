/*
 * Pairs an alias with an array of IHRsysFiles entries; both stay null until set.
 */
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;

namespace PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject
{
    public class EvlaRixFilesRequest
    {
        public string alias { get; set; }
        public IHRsysFiles[] files { get; set; }
    }
}
