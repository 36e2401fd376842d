// Stands in for the native program's HR element manager (IElementMgr): the user may see the
// element sets the test or run lists.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace Stubs.Host
{
    public class ElementMgr : IElementMgr, IElementMgrUnsafe
    {
        public HashSet<long> Accessible { get; } = new HashSet<long>();

        /// <summary>
        /// Element descriptions by id.
        /// </summary>
        public Dictionary<int, ElementProperty> Elements { get; } = new Dictionary<int, ElementProperty>();

        public HashSet<int> Special { get; } = new HashSet<int>();

        public IElementProperty GetElementPropertyById(int elementId)
        {
            return Elements.TryGetValue(elementId, out var element) ? element : null;
        }

        public bool IsSpecialElement(int elementId)
        {
            return Special.Contains(elementId);
        }

        public bool hasZestawAccess(long elementId)
        {
            return Accessible.Contains(elementId);
        }

        public class ElementProperty : IElementProperty
        {
            public string name { get; set; }

            public ElementValueTypeEnum ElementValueType { get; set; }

            public ElementTypeEnum ElementType { get; set; }
        }
    }
}
