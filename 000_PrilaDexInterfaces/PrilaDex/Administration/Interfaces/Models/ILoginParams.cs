namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// A server login and its password.
    /// </summary>
    public interface ILoginParams
    {
        string Login { get; }

        string Password { get; }
    }
}
