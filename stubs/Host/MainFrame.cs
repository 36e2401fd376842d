// Stands in for the native program's main window (IMainFrame): it shows no wait cursor.
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class MainFrame : IMainFrame
    {
        public void StartWaitCursors()
        {
        }

        public void StopWaitCursors()
        {
        }
    }
}
