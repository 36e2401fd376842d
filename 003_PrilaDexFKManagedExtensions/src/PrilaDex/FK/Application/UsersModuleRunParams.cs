/*
 * Supplies users-module start parameters that switch off the login dialog at start-up.
 */
using PrilaDex.Users.Interfaces;

namespace PrilaDex.FK.Application
{
    public class UsersModuleRunParams : IUsersModuleRunParams
    {
        public bool ShowUserLoginDialogAtStart => false;
    }
}
