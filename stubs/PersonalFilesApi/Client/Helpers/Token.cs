// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client.Interfaces;

namespace PersonalFilesApi.Client.Helpers
{
    /// <summary>
    /// A session token, valid for an hour from the last login.
    /// </summary>
    public class Token : IToken
    {
        private static readonly TimeSpan lifetime = TimeSpan.FromHours(1);
        private readonly Dictionary<string, TokenData> issued = new Dictionary<string, TokenData>();
        private readonly PersonalFilesServer server;
        private string current;

        public Token(PersonalFilesServer server)
        {
            this.server = server;
        }

        public string GetToken()
        {
            return current;
        }

        public TokenData GetTokenData(string token)
        {
            return token != null && issued.TryGetValue(token, out var data) ? data : new TokenData { exp = DateTime.MinValue };
        }

        public ResponseMessageWithData<string> RefreshToken(string token, string login, string password)
        {
            var user = server.Authenticate(login, password);
            if (user == null)
            {
                return ResponseMessageWithData<string>.Error("Unauthorized");
            }
            current = Guid.NewGuid().ToString("N");
            issued[current] = new TokenData { sub = user.Login, exp = DateTime.Now.Add(lifetime) };
            return ResponseMessageWithData<string>.Ok(current);
        }
    }
}
