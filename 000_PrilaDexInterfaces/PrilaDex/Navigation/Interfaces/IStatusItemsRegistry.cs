namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// The shell's status bar: modules add their items in the order they are to be shown.
    /// </summary>
    public interface IStatusItemsRegistry
    {
        void AddStatusItem(object statusItem);
    }
}
