// Stands in for the shell's store of program users (IUsersRepository), of which no member is used.
using PrilaDex.Users.Interfaces.Repositories;

namespace Stubs.Host
{
    public class UsersRepository : IUsersRepository
    {
    }
}
