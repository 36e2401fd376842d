// Stands in for the native program's HR element manager (IElementMgr): the user may see the
// element sets the test or run lists.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class ElementMgr : IElementMgr, IElementMgrUnsafe
    {
        public HashSet<long> Accessible { get; } = new HashSet<long>();

        public bool hasZestawAccess(long elementId)
        {
            return Accessible.Contains(elementId);
        }
    }
}
