/*
 * Holds the settings for connecting to the personal-files service, keeping the password in a
 * SecureString while in memory. It carries both Json.NET attributes and ISerializable:
 * GetObjectData writes every field with the password as plain text, and the serialization
 * constructor reads them back and turns the password into a SecureString again. Equality is
 * defined through a hash of all fields, the password included.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Runtime.Serialization;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    [Serializable]
    public class ServiceConnectionData : IServiceConnectionData, ISerializable
    {
        [JsonProperty("IsLocalService")]
        public bool IsLocalService { get; set; }
        [JsonProperty("LocalDBConnectionString")]
        public string LocalDBConnectionString { get; set; }
        [JsonProperty("ConnectionURL")]
        public string ConnectionURL { get; set; }
        [JsonProperty("FirmId")]
        public long FirmId { get; set; }
        [JsonProperty("LoginName")]
        public string LoginName { get; set; }
        [JsonProperty("Password")]
        public SecureString Password { get; set; }
        [JsonProperty("IsFirstPassword")]
        public bool IsFirstPassword { get; set; }

        /// <summary>
        /// Defaults to a local service with empty URL, login and password; LocalDBConnectionString
        /// stays null and FirmId zero.
        /// </summary>
        public ServiceConnectionData()
        {
            this.IsLocalService = true;
            this.ConnectionURL = string.Empty;
            this.LoginName = string.Empty;
            this.Password = new SecureString();
        }

        /// <summary>
        /// Entries may arrive as Json.NET JValue wrappers or as plain values, so each is unwrapped
        /// first; null values are skipped and leave the defaults, and unknown names are ignored.
        /// The casts expect exact types, e.g. FirmId must come as a boxed long, which is how a
        /// JValue holds a JSON integer.
        /// </summary>
        public ServiceConnectionData(SerializationInfo info, StreamingContext context)
        {
            var entries = info.GetEnumerator();
            while (entries.MoveNext())
            {
                var entry = entries.Current;
                var jValue = entry.Value as JValue;
                object value = null;
                if (jValue == null)
                {
                    value = entry.Value;
                }
                else
                {
                    value = jValue.Value;
                }
                if (value == null)
                {
                    continue;
                }
                switch (entry.Name)
                {
                    case "IsLocalService":
                        IsLocalService = (bool)value;
                        break;
                    case "LocalDBConnectionString":
                        LocalDBConnectionString = (string)value;
                        break;
                    case "ConnectionURL":
                        ConnectionURL = (string)value;
                        break;
                    case "FirmId":
                        FirmId = (long)value;
                        break;
                    case "LoginName":
                        LoginName = (string)value;
                        break;
                    case "Password":
                        var strPass = (string)value;
                        Password = strPass.ConvertToSecureString();
                        break;
                    case "IsFirstPassword":
                        IsFirstPassword = (bool)value;
                        break;
                    default:
                        continue;
                }
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsLocalService", IsLocalService);
            info.AddValue("LocalDBConnectionString", LocalDBConnectionString);
            info.AddValue("ConnectionURL", ConnectionURL);
            info.AddValue("FirmId", FirmId);
            info.AddValue("LoginName", LoginName);
            // The password leaves as an ordinary string, which the deserializing constructor turns
            // back into a SecureString.
            string strPass = Password.ConvertToUnsecureString();
            info.AddValue("Password", strPass);
            info.AddValue("IsFirstPassword", IsFirstPassword);
        }

        public string GetPassword()
        {
            return Password.ConvertToUnsecureString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IServiceConnectionData);
        }

        public bool Equals(IServiceConnectionData other)
        {
            // Two objects count as equal when their hash codes match, so equality follows the same
            // field list as GetHashCode.
            return other != null && this.GetHashCode().Equals(other.GetHashCode());
        }

        public override int GetHashCode()
        {
            // Concatenates the text form of every field, password included, and hashes the result,
            // so each field takes part in equality.
            return (IsLocalService.ToString() + LocalDBConnectionString + ConnectionURL + FirmId.ToString() + LoginName + IsFirstPassword.ToString() + GetPassword()).GetHashCode();
        }
    }
}
