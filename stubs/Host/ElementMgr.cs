// Stands in for the native program's HR element manager (IElementMgr): it answers from the
// element descriptions the test or run sets.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace Stubs.Host
{
    public class ElementMgr : IElementMgr, IElementMgrUnsafe
    {
        public Dictionary<int, ElementProperty> Elements { get; } = new Dictionary<int, ElementProperty>();

        /// <summary>
        /// Ids of the elements whose component set the user may see.
        /// </summary>
        public HashSet<long> Accessible { get; } = new HashSet<long>();

        public HashSet<int> Special { get; } = new HashSet<int>();

        public IElementProperty GetElementPropertyById(int elementId)
        {
            return Elements.TryGetValue(elementId, out var element) ? element : null;
        }

        public bool hasZestawAccess(long elementId)
        {
            return Accessible.Contains(elementId);
        }

        public bool IsSpecialElement(int elementId)
        {
            return Special.Contains(elementId);
        }

        public class ElementProperty : IElementProperty
        {
            public string name { get; set; }

            public ElementValueTypeEnum ElementValueType { get; set; }

            public ElementTypeEnum ElementType { get; set; }
        }
    }
}
