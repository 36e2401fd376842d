// Stands in for the payroll program's information (IKDApplicationInfo): the values the test or
// run sets.
using PrilaDex.Payroll.Interfaces;

namespace Stubs.Host
{
    public class KDApplicationInfo : IKDApplicationInfo
    {
        public bool IsDomainSage { get; set; }
    }
}
