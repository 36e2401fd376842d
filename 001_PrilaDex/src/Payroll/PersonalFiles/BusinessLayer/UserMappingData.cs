/*
 * Links IdKiP to a personal-files account with its GUID, login and password, holding the password
 * as a SecureString while in memory. It serializes through ISerializable, writing the password as
 * plain text and turning it back into a SecureString when read.
 */
using Newtonsoft.Json;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Runtime.Serialization;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    [Serializable]
    public class UserMappingData : IUserMappingData, ISerializable
    {
        [JsonProperty("IdKiP")]
        public int IdKiP { get; set; }
        [JsonProperty("IdPersonalFiles")]
        public Guid IdPersonalFiles { get; set; }
        [JsonProperty("Login")]
        public string Login { get; set; }
        [JsonProperty("PasswordPersonalFiles")]
        public SecureString PasswordPersonalFiles { get; set; }
        [JsonProperty("IsFirst")]
        public bool IsFirst { get; set; }

        public UserMappingData()
        { }

        /// <summary>
        /// Reads each entry by name; SerializationInfo throws when any of the five is missing, so
        /// all must have been written, as GetObjectData does.
        /// </summary>
        public UserMappingData(SerializationInfo info, StreamingContext context)
        {
            this.IdKiP = info.GetInt32("IdKiP");
            this.IdPersonalFiles = (Guid)info.GetValue("IdPersonalFiles", typeof(Guid));
            this.Login = info.GetString("Login");
            var strPasswordPersonalFiles = info.GetString("PasswordPersonalFiles");
            // The stored plain-text password is turned back into a SecureString, the reverse of
            // the conversion in GetObjectData.
            this.PasswordPersonalFiles = strPasswordPersonalFiles.ConvertToSecureString();
            this.IsFirst = info.GetBoolean("IsFirst");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IdKiP", this.IdKiP);
            info.AddValue("IdPersonalFiles", this.IdPersonalFiles);
            info.AddValue("Login", this.Login);
            string strPasswordPersonalFiles = this.PasswordPersonalFiles.ConvertToUnsecureString();
            info.AddValue("PasswordPersonalFiles", strPasswordPersonalFiles);
            info.AddValue("IsFirst", this.IsFirst);
        }
    }
}
