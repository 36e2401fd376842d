// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// What every service client shares: the session and the server it talks to.
    /// </summary>
    public abstract class CliBase
    {
        protected CliBase(PersonalFilesApiClient client)
        {
            Client = client;
        }

        protected PersonalFilesApiClient Client { get; private set; }

        protected PersonalFilesServer Server
        {
            get { return Client.Server; }
        }

        protected static ResponseMessageWithData<T> Ok<T>(T data)
        {
            return ResponseMessageWithData<T>.Ok(data);
        }

        protected static ResponseMessageWithData<T> Error<T>(string message)
        {
            return ResponseMessageWithData<T>.Error(message);
        }

        protected static Guid ParseId(string id)
        {
            Guid.TryParse(id, out var guid);
            return guid;
        }
    }
}
