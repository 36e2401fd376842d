// Stands in for the native FK program's command receiver (INativeCommandSender): it runs no
// command, keeps the ids of the commands sent, and sets no command state.
using System.Collections.Generic;
using PrilaDex.FK.ManagedExtensions;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace Stubs.Host
{
    public class NativeCommandSender : INativeCommandSender
    {
        public List<uint> SentCommandIds { get; } = new List<uint>();

        public void SendCommand(NativeWindowCommand command)
        {
            SentCommandIds.Add(command.CommandId);
        }

        public bool OnCommandUI(NativeWindowCommand command, NativeWindowCommandUI cmdui)
        {
            return false;
        }
    }
}
