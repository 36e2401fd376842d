namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A view the shell asks before closing its window; false keeps the window open.
    /// </summary>
    public interface IAskBeforeClose
    {
        bool CanClose();
    }
}
