using System;
using System.Threading;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The shell's state: raises ShowMainFrame when the main window opens for the signed-in user
    /// and HideMainFrame when it closes.
    /// </summary>
    public interface IAdministrationStateManager
    {
        event EventHandler ShowMainFrame;

        event EventHandler HideMainFrame;

        /// <summary>
        /// The synchronization context of the shell's UI thread.
        /// </summary>
        SynchronizationContext SyncContext { get; }
    }
}
