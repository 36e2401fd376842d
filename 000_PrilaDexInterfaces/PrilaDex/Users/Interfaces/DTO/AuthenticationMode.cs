/*
 * How a User signs in; a user's choice is held in User.Authentication.
 */
namespace PrilaDex.Users.Interfaces.DTO
{
    public enum AuthenticationMode
    {
        Standard,
        Integrated
    }
}
