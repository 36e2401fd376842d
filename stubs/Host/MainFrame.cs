// Stands in for the native program's main window (IMainFrame): it counts the wait cursors shown.
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class MainFrame : IMainFrame
    {
        public int WaitCursors { get; private set; }

        public void StartWaitCursors()
        {
            WaitCursors++;
        }

        public void StopWaitCursors()
        {
            WaitCursors--;
        }
    }
}
