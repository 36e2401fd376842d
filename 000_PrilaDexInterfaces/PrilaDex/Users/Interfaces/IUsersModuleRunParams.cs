namespace PrilaDex.Users.Interfaces
{
    /// <summary>
    /// How the users module starts in a program.
    /// </summary>
    public interface IUsersModuleRunParams
    {
        bool ShowUserLoginDialogAtStart { get; }
    }
}
