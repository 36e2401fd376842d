// Stand-in for the local personal-files service (the documents server run inside the program over
// a local database), which is not available here: it starts the in-memory server at a loopback
// address named after the database.
using System;
using System.ServiceModel;
using PersonalFilesApi.Client;

namespace PrilaDex.Payroll.PersonalFiles.LocalDatabase
{
    /// <summary>
    /// Hosts the documents service over the local database given by its connection string.
    /// </summary>
    public class PersonalFilesServiceHost : IDisposable
    {
        private readonly Uri serviceUri;

        public PersonalFilesServiceHost(string localDBConnectionString)
        {
            serviceUri = new Uri("http://127.0.0.1/PersonalFiles/" + (uint)localDBConnectionString.GetHashCode() + "/");
        }

        public event EventHandler Opened;

        public event EventHandler Closing;

        public CommunicationState State { get; private set; } = CommunicationState.Created;

        public Uri GetServiceUri()
        {
            return serviceUri;
        }

        public void Open()
        {
            PersonalFilesServer.Start(serviceUri.ToString());
            State = CommunicationState.Opened;
            Opened?.Invoke(this, EventArgs.Empty);
        }

        public void Close()
        {
            Closing?.Invoke(this, EventArgs.Empty);
            PersonalFilesServer.Stop(serviceUri.ToString());
            State = CommunicationState.Closed;
        }

        public void Dispose()
        {
            if (State == CommunicationState.Opened)
            {
                Close();
            }
        }
    }
}
