using PrilaDex.Common.Tools;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Runtime.Serialization;
using System.Security;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    /// <summary>
    /// Wraps sql server user definitions to simplify usage
    /// </summary>
    [Serializable]
    public class LocalDbConnectionUsers : ILocalDbConnectionUsers, ISerializable
    {
        /// <summary>
        /// Keys under which the values are written in GetObjectData and read back in the
        /// deserialising constructor; renaming any of them breaks reading data serialised before.
        /// </summary>
        private const string ssDbAdmin = "SSDBAdmin";
        private const string ssDbAdminPassword = "SSDBAdminPassword";
        private const string ssDbUser = "SSDBUser";
        private const string ssDbUserPassword = "ssDbUserPassword";

        /// <summary>
        /// Nazwa użytkownika z uprawieniami Admin dla baz SqlServer (lokalne bazy)
        /// </summary>
        public string SSDBAdmin { get; set; }
        /// <summary>
        /// Nazwa użytkownika z uprawieniami User dla baz SqlServer (lokalne bazy)
        /// </summary>
        public string SSDBUser { get; set; }

        /// <summary>
        /// The SecureString fields are excluded from default serialisation; GetObjectData writes
        /// them as plain strings and the constructor below turns them back into SecureString.
        /// </summary>
        [NonSerialized]
        private SecureString sSDBAdminPassword;
        /// <summary>
        /// Hasło użytkownika z uprawieniami Admin dla baz SqlServer (lokalne bazy)
        /// </summary>
        public SecureString SSDBAdminPassword
        {
            get { return sSDBAdminPassword; }
        }

        [NonSerialized]
        private SecureString sSDBUserPassword;
        /// <summary>
        /// Hasło użytkownika z uprawieniami User dla baz SqlServer (lokalne bazy)
        /// </summary>
        public SecureString SSDBUserPassword
        {
            get { return sSDBUserPassword; }
        }

        /// <summary>
        /// Konstruktor domyślny
        /// </summary>
        internal LocalDbConnectionUsers() { }

        /// <summary>
        /// Konstruktor z parametrami
        /// </summary>
        public LocalDbConnectionUsers(string ssDbAdminName, string ssDbAdminPassword, string ssDbUserName, string ssDbUserPassword)
        {
            SSDBAdmin = ssDbAdminName;
            this.sSDBAdminPassword = ssDbAdminPassword.ConvertToSecureString();

            SSDBUser = ssDbUserName;
            this.sSDBUserPassword = ssDbUserPassword.ConvertToSecureString();
        }
        /// <summary>
        /// The special constructor is used to deserialize values.
        /// </summary>
        public LocalDbConnectionUsers(SerializationInfo info, StreamingContext context)
        {
            SSDBAdmin = info.GetString(ssDbAdmin);
            sSDBAdminPassword = info.GetString(ssDbAdminPassword).ConvertToSecureString();

            SSDBUser = info.GetString(ssDbUser);
            sSDBUserPassword = info.GetString(ssDbUserPassword).ConvertToSecureString();
        }

        /// <summary>
        /// The ISerializable implementation.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null password is replaced with the key-name constant converted to a SecureString,
            // so an object made by the default constructor serialises the key name as its
            // password.
            if (sSDBAdminPassword == null)
                sSDBAdminPassword = ssDbAdminPassword.ConvertToSecureString();
            if (sSDBUserPassword == null)
                sSDBUserPassword = ssDbUserPassword.ConvertToSecureString();

            info.AddValue(ssDbAdmin, SSDBAdmin);
            // The password is stored as plain text in the serialised data.
            info.AddValue(ssDbAdminPassword, sSDBAdminPassword.ConvertToUnsecureString());
            info.AddValue(ssDbUser, SSDBUser);
            info.AddValue(ssDbUserPassword, sSDBUserPassword.ConvertToUnsecureString());
        }

        /// <summary>
        /// Returns the plain text of any SecureString passed in, not only this object's passwords.
        /// </summary>
        public string GetPassword(SecureString securePassword)
        {
            return securePassword.ConvertToUnsecureString();
        }
    }
}
