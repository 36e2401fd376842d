/*
 * How a user signs in, as given by IUser.Authentication.
 */
namespace Lorvomex.Common.Users
{
    public enum UserAuthenticationMode
    {
        Standard,
        Integrated
    }
}
