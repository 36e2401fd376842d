namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The database administrator's login, kept by the shell.
    /// </summary>
    public interface IDBAdmin
    {
        string Login { get; }

        string Password { get; }
    }
}
