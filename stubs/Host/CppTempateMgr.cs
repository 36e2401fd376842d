// Stands in for the native program's template dialogs (ICppTempateMgr): no window opens; the
// choice answers with the template id the test or run sets as picked (0: cancelled).
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class CppTempateMgr : ICppTempateMgr
    {
        /// <summary>
        /// The template id the user picks in the choice window.
        /// </summary>
        public long Picked { get; set; }

        public long ShowWindowChoose()
        {
            return Picked;
        }
    }
}
