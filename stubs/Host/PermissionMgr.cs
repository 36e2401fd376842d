// Stands in for the native program's rights manager (IPermissionMgr): the user holds only the
// rights the test or run grants.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class PermissionMgr : IPermissionMgr
    {
        public HashSet<long> Granted { get; } = new HashSet<long>();

        public bool hasLaw(long law)
        {
            return Granted.Contains(law);
        }
    }
}
