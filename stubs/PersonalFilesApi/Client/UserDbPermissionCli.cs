// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// Users' access levels, one per user.
    /// </summary>
    public class UserDbPermissionCli : CliBase
    {
        public UserDbPermissionCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<UserPermission>> GetAllUserPermissions()
        {
            return Ok(Server.Permissions.Select(Copy).ToList());
        }

        /// <summary>
        /// The user's access level; Data is null when he has none.
        /// </summary>
        public ResponseMessageWithData<UserPermission> GetUserPermissionById(string userId)
        {
            var id = ParseId(userId);
            var permission = Server.Permissions.FirstOrDefault(p => p.UserId == id);
            return Ok(permission == null ? null : Copy(permission));
        }

        public ResponseMessageWithData<UserPermission> AddUpdateUserPermission(UserPermission permission)
        {
            if (!Server.Users.Any(u => u.Id == permission.UserId))
            {
                return Error<UserPermission>("Użytkownik nie istnieje");
            }
            Server.Permissions.RemoveAll(p => p.UserId == permission.UserId);
            Server.Permissions.Add(Copy(permission));
            return Ok(permission);
        }

        public ResponseMessageWithData<List<UserPermission>> AddUpdateUserPermissions(List<UserPermission> permissions)
        {
            foreach (var permission in permissions)
            {
                var reply = AddUpdateUserPermission(permission);
                if (!reply.Success)
                {
                    return Error<List<UserPermission>>(reply.ErrorMsg);
                }
            }
            return Ok(permissions);
        }

        public ResponseMessageWithData<UserPermission> DeleteUserPermission(UserPermission permission)
        {
            Server.Permissions.RemoveAll(p => p.UserId == permission.UserId);
            return Ok(permission);
        }

        public ResponseMessageWithData<List<UserPermission>> DeleteUserPermissions(List<UserPermission> permissions)
        {
            permissions.ForEach(p => DeleteUserPermission(p));
            return Ok(permissions);
        }

        private static UserPermission Copy(UserPermission p)
        {
            return new UserPermission { UserId = p.UserId, Permission = p.Permission };
        }
    }
}
