namespace PrilaDex.Users.Interfaces.Repositories
{
    /// <summary>
    /// The shell's store of program users.
    /// </summary>
    public interface IUsersRepository
    {
    }
}
