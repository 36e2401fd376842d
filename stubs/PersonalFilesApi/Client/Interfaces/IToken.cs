// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client.Helpers;

namespace PersonalFilesApi.Client.Interfaces
{
    /// <summary>
    /// The login token of a client session.
    /// </summary>
    public interface IToken
    {
        string GetToken();

        TokenData GetTokenData(string token);

        ResponseMessageWithData<string> RefreshToken(string token, string login, string password);
    }
}
