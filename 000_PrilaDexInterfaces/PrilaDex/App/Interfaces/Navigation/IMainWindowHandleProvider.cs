namespace PrilaDex.App.Interfaces.Navigation
{
    /// <summary>
    /// Gives access to the shell's main window.
    /// </summary>
    public interface IMainWindowHandleProvider
    {
    }
}
