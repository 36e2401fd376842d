// Stand-in for the personal-files (e-folder) document server, which can't be had here: one store
// per address, kept in memory, holding what the test or run puts in and what the clients send.
using System;
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// The documents, types, groups and users of one server address.
    /// </summary>
    public class PersonalFilesServer
    {
        private static readonly Dictionary<string, PersonalFilesServer> servers = new Dictionary<string, PersonalFilesServer>();

        private readonly Dictionary<Guid, string> passwords = new Dictionary<Guid, string>();
        private long lastId;

        public string Url { get; private set; }

        public int ApiVersion { get; set; } = 8;

        public Firm Firm { get; set; }

        public List<Section> Sections { get; } = new List<Section>();
        public List<DocumentType> DocumentTypes { get; } = new List<DocumentType>();
        public List<DocumentStatus> DocumentStatuses { get; } = new List<DocumentStatus>();
        public List<Localization> Localizations { get; } = new List<Localization>();
        public List<Group> Groups { get; } = new List<Group>();
        public List<Document> Documents { get; } = new List<Document>();
        public List<DocumentFile> DocumentFiles { get; } = new List<DocumentFile>();
        public List<Employee> Employees { get; } = new List<Employee>();
        public List<EmploymentStatus> EmploymentStatuses { get; } = new List<EmploymentStatus>();
        public List<User> Users { get; } = new List<User>();
        public List<UserPermission> Permissions { get; } = new List<UserPermission>();
        public List<UserEmployeePerm> EmployeePermissions { get; } = new List<UserEmployeePerm>();
        public List<ExportData> Metadata { get; } = new List<ExportData>();
        public List<Firm> RegisteredFirms { get; } = new List<Firm>();

        /// <summary>
        /// Starts (or returns) the server listening at the given address.
        /// </summary>
        public static PersonalFilesServer Start(string url)
        {
            lock (servers)
            {
                var key = Key(url);
                if (!servers.TryGetValue(key, out var server))
                {
                    server = new PersonalFilesServer { Url = url };
                    servers.Add(key, server);
                }
                return server;
            }
        }

        public static void Stop(string url)
        {
            lock (servers)
            {
                servers.Remove(Key(url));
            }
        }

        /// <summary>
        /// The server listening at the address, or null.
        /// </summary>
        public static PersonalFilesServer Find(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            lock (servers)
            {
                servers.TryGetValue(Key(url), out var server);
                return server;
            }
        }

        private static string Key(string url)
        {
            return url.Trim().TrimEnd('/').ToLowerInvariant();
        }

        public long NextId()
        {
            return ++lastId;
        }

        /// <summary>
        /// Adds a user account with its password (and access level when given).
        /// </summary>
        public User AddUser(string login, string password, int externalId = 0, string permission = null)
        {
            var user = new User { Id = Guid.NewGuid(), Login = login, ExternalId = externalId, IsActive = true };
            Users.Add(user);
            passwords[user.Id] = password;
            if (permission != null)
            {
                Permissions.Add(new UserPermission { UserId = user.Id, Permission = permission });
            }
            return user;
        }

        public void SetPassword(Guid userId, string password)
        {
            passwords[userId] = password;
        }

        public bool CheckPassword(Guid userId, string password)
        {
            return passwords.TryGetValue(userId, out var stored) && stored == password;
        }

        /// <summary>
        /// The active user with this login and password, or null.
        /// </summary>
        public User Authenticate(string login, string password)
        {
            var user = Users.Find(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
            return user != null && user.IsActive != false && CheckPassword(user.Id, password) ? user : null;
        }
    }
}
