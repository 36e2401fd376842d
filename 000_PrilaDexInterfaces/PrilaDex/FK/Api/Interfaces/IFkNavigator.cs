namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// Opens the FK program's own windows.
    /// </summary>
    public interface IFkNavigator
    {
        void OpenCurrenciesCardIndex();
    }
}
