/*
 * Declares sending a native window command and an OnCommandUI call that returns a bool.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface INativeCommandSender
    {
        void SendCommand(NativeWindowCommand command);

        bool OnCommandUI(NativeWindowCommand command, NativeWindowCommandUI cmdui);
    }
}
