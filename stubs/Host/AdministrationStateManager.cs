// Stands in for the shell's state manager (IAdministrationStateManager): the run or test raises
// ShowMainFrame and HideMainFrame, as the shell does when its main window opens and closes.
using System;
using System.Threading;
using PrilaDex.Administration.Interfaces;

namespace Stubs.Host
{
    public class AdministrationStateManager : IAdministrationStateManager
    {
        public event EventHandler ShowMainFrame;

        public event EventHandler HideMainFrame;

        public SynchronizationContext SyncContext { get; set; }

        public void RaiseShowMainFrame()
        {
            ShowMainFrame?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseHideMainFrame()
        {
            HideMainFrame?.Invoke(this, EventArgs.Empty);
        }
    }
}
