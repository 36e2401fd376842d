/*
 * Keeps personal-files settings as rows in a list owned by this instance; each row is a settings
 * type, an optional payroll user id and the data as JSON text. Every write goes through Save,
 * which updates the row with the same type and user id or adds a new one. Every read deserializes
 * fresh objects from that JSON, so changing a returned object has no effect until it is saved
 * again. Admin connection and local database users are saved with no user id and so have one row
 * each; user mappings have one row per IdKiP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Newtonsoft.Json;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer.Entities;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.Interfaces.Enums;

namespace PrilaDex.Payroll.PersonalFiles.LocalDatabase.Repository
{
    /// <summary>
    /// Keeps the personal-files settings as rows (type, payroll user, JSON data). The rows are
    /// held in memory here: the company database table is not available.
    /// </summary>
    public class PersonalFilesRepository : IPersonalFilesRepository
    {
        /// <summary>
        /// The only store: rows last as long as this instance.
        /// </summary>
        private readonly List<PersonalFilesSettingsData> rows = new List<PersonalFilesSettingsData>();

        public void ReloadContext()
        {
        }

        public IServiceConnectionData ReadAdminConnection()
        {
            var row = Find(PersonalFilesSettingsType.AdminConnection).FirstOrDefault();
            // Null when nothing of this type has been saved.
            return row == null ? null : JsonConvert.DeserializeObject<ServiceConnectionData>(row.Data);
        }

        public void SaveAdminConnection(IServiceConnectionData data)
        {
            Save(PersonalFilesSettingsType.AdminConnection, null, data);
        }

        public ILocalDbConnectionUsers ReadLocalDbUser()
        {
            var row = Find(PersonalFilesSettingsType.LocalDbUsers).FirstOrDefault();
            return row == null ? null : JsonConvert.DeserializeObject<LocalDbConnectionUsers>(row.Data);
        }

        public void SaveLocalDbUser(ILocalDbConnectionUsers users)
        {
            Save(PersonalFilesSettingsType.LocalDbUsers, null, users);
        }

        public List<IUserMappingData> ReadUserList()
        {
            return Find(PersonalFilesSettingsType.UserMapping).Select(ToUser).ToList();
        }

        public IUserMappingData ReadUserForUserID(int idKiP)
        {
            // Deserializes every mapping, then takes the first one with this id.
            return ReadUserList().FirstOrDefault(u => u.IdKiP == idKiP);
        }

        public List<IUserMappingData> ReadUserForListUserID(List<int> idKiPs)
        {
            return ReadUserList().Where(u => idKiPs.Contains(u.IdKiP)).ToList();
        }

        public IUserMappingData ReadUserByLogin(string login)
        {
            // String equality is ordinal and case-sensitive; a null login matches mappings whose
            // Login is null.
            return ReadUserList().FirstOrDefault(u => u.Login == login);
        }

        /// <summary>
        /// One mapping per payroll user: a new one replaces the old.
        /// </summary>
        public void SaveUserData(IUserMappingData data)
        {
            Save(PersonalFilesSettingsType.UserMapping, data.IdKiP, data);
        }

        public void RemoveUser(int idKiP, string login)
        {
            // Matches by id, and also by login unless login is null; e.g. with mappings (1, "a")
            // and (2, "b"), RemoveUser(1, "b") removes both.
            var removed = ReadUserList().Where(u => u.IdKiP == idKiP || (login != null && u.Login == login)).Select(u => u.IdKiP).ToList();
            // The type test comes first, so Value is read only on mapping rows, and Save always
            // gives those a user id.
            rows.RemoveAll(r => r.PersonalFilesSettingsType == PersonalFilesSettingsType.UserMapping && removed.Contains(r.UserId.Value));
        }

        public void RemoveAllUsers()
        {
            rows.RemoveAll(r => r.PersonalFilesSettingsType == PersonalFilesSettingsType.UserMapping);
        }

        public void SetGuidForLoginPersonalFiles(Guid idPersonalFiles, string login)
        {
            // Several mappings may share a login; each of them gets the same id.
            foreach (var user in ReadUserList().Where(u => u.Login == login))
            {
                user.IdPersonalFiles = idPersonalFiles;
                // The mapping is a deserialized copy, so without this save the new id would be
                // lost.
                SaveUserData(user);
            }
        }

        public bool ChangePasswordForUser(int idKiP, SecureString newPassword, bool isResetPassword)
        {
            var user = ReadUserForUserID(idKiP);
            if (user == null)
            {
                // False when no mapping has this id; nothing is saved.
                return false;
            }
            user.PasswordPersonalFiles = newPassword;
            user.IsFirst = isResetPassword;
            SaveUserData(user);
            return true;
        }

        private IEnumerable<PersonalFilesSettingsData> Find(PersonalFilesSettingsType type)
        {
            return rows.Where(r => r.PersonalFilesSettingsType == type).ToList();
        }

        private static IUserMappingData ToUser(PersonalFilesSettingsData row)
        {
            return JsonConvert.DeserializeObject<UserMappingData>(row.Data);
        }

        private void Save(PersonalFilesSettingsType type, int? userId, object data)
        {
            // A null user id matches rows saved with null, since two null int? values are equal.
            var row = rows.FirstOrDefault(r => r.PersonalFilesSettingsType == type && r.UserId == userId);
            if (row == null)
            {
                // The new id is one past the largest, or 1 on an empty list; e.g. ids 1, 2 and 5
                // give 6. Once the row with the largest id is removed, that id is handed out
                // again.
                row = new PersonalFilesSettingsData { Id = rows.Count == 0 ? 1 : rows.Max(r => r.Id) + 1, PersonalFilesSettingsType = type, UserId = userId };
                rows.Add(row);
            }
            // Serialized using the object's runtime type; this replaces any earlier JSON in the
            // row.
            row.Data = JsonConvert.SerializeObject(data);
        }
    }
}
