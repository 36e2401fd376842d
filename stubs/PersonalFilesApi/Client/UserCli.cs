// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// User accounts; logins are unique (case ignored) and passwords never come back.
    /// </summary>
    public class UserCli : CliBase
    {
        public UserCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<User>> GetAllUsers()
        {
            return Ok(Server.Users.Select(Copy).ToList());
        }

        public ResponseMessageWithData<User> GetUserById(string id)
        {
            var guid = ParseId(id);
            return Found(Server.Users.FirstOrDefault(u => u.Id == guid));
        }

        public ResponseMessageWithData<User> GetUserByExternalId(string externalId)
        {
            int.TryParse(externalId, out var id);
            return Found(Server.Users.FirstOrDefault(u => u.ExternalId == id && id != 0));
        }

        public ResponseMessageWithData<User> GetUserByLogin(string login)
        {
            return Found(Server.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Adds a user (empty Id, with a password) or updates login, external id and activity.
        /// </summary>
        public ResponseMessageWithData<User> AddUpdateUser(User user)
        {
            if (string.IsNullOrEmpty(user.Login))
            {
                return Error<User>("Login jest wymagany");
            }
            if (Server.Users.Any(u => u.Id != user.Id && string.Equals(u.Login, user.Login, StringComparison.OrdinalIgnoreCase)))
            {
                return Error<User>("Użytkownik o tym loginie już istnieje");
            }
            var stored = Server.Users.FirstOrDefault(u => u.Id == user.Id);
            if (stored == null)
            {
                if (string.IsNullOrEmpty(user.Password))
                {
                    return Error<User>("Hasło jest wymagane");
                }
                stored = Server.AddUser(user.Login, user.Password, user.ExternalId);
                stored.IsActive = user.IsActive ?? true;
            }
            else
            {
                stored.Login = user.Login;
                stored.ExternalId = user.ExternalId;
                stored.IsActive = user.IsActive;
            }
            return Ok(Copy(stored));
        }

        public ResponseMessageWithData<List<User>> AddUpdateUsers(List<User> users)
        {
            var result = new List<User>();
            foreach (var user in users)
            {
                var reply = AddUpdateUser(user);
                if (!reply.Success)
                {
                    return Error<List<User>>(reply.ErrorMsg);
                }
                result.Add(reply.Data);
            }
            return Ok(result);
        }

        public ResponseMessageWithData<User> DeleteUser(User user)
        {
            if (Server.Users.RemoveAll(u => u.Id == user.Id) == 0)
            {
                return Error<User>("Użytkownik nie istnieje");
            }
            Server.Permissions.RemoveAll(p => p.UserId == user.Id);
            return Ok(user);
        }

        /// <summary>
        /// Changes the password of the user with the id or external id, or of the logged-in user;
        /// the old password must match and the new one be given twice.
        /// </summary>
        public ResponseMessageWithData<string> ChangePassword(UserPasswordChange change)
        {
            var login = Client.Token.GetTokenData(Client.Token.GetToken()).sub;
            var user = change.UserId.HasValue ? Server.Users.FirstOrDefault(u => u.Id == change.UserId.Value)
                : change.UserExternalId.HasValue ? Server.Users.FirstOrDefault(u => u.ExternalId == change.UserExternalId.Value)
                : Server.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
            if (user == null || !Server.CheckPassword(user.Id, change.OldPassword))
            {
                return Error<string>("Nieprawidłowe hasło");
            }
            if (string.IsNullOrEmpty(change.NewPassword) || change.NewPassword != change.NewPassword2)
            {
                return Error<string>("Nowe hasła są puste lub różne");
            }
            Server.SetPassword(user.Id, change.NewPassword);
            return Ok(user.Login);
        }

        /// <summary>
        /// Sets the password the user carries (an administrator's reset).
        /// </summary>
        public ResponseMessageWithData<User> ResetUserPassword(User user)
        {
            if (!Server.Users.Any(u => u.Id == user.Id) || string.IsNullOrEmpty(user.Password))
            {
                return Error<User>("Nie można zresetować hasła");
            }
            Server.SetPassword(user.Id, user.Password);
            return Ok(user);
        }

        private static ResponseMessageWithData<User> Found(User user)
        {
            return user == null ? Error<User>("Użytkownik nie istnieje") : Ok(Copy(user));
        }

        private static User Copy(User u)
        {
            return new User { Id = u.Id, ExternalId = u.ExternalId, Login = u.Login, IsActive = u.IsActive };
        }
    }
}
