// Stands in for the native program's HR element dialogs (ICppElementMgr): no window opens; the
// choice answers with the element and attribute the test or run sets as picked (none: cancelled).
using System;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class CppElementMgr : ICppElementMgr
    {
        /// <summary>
        /// The element id and attribute id the user picks in the choice window.
        /// </summary>
        public Tuple<long, long> Picked { get; set; }

        public IPairElment ShowWindowChoose(int elementClass, int mode, bool multiSelect = false)
        {
            return Picked == null ? null : new PairElment { id_elmentu = Picked.Item1, id_atrybutu = Picked.Item2 };
        }

        private class PairElment : IPairElment
        {
            public long id_elmentu { get; set; }

            public long id_atrybutu { get; set; }
        }
    }
}
