using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Checks and lookups on a database server, through the administrator's login (or the
    /// Windows login when windowsLogin is set).
    /// </summary>
    public static class DBAdministrator
    {
        private static SqlConnection Open(string server, string user, string password, bool windowsLogin, string database = "master")
        {
            var builder = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, IntegratedSecurity = windowsLogin, ConnectTimeout = 15 };
            if (!windowsLogin)
            {
                builder.UserID = user ?? string.Empty;
                builder.Password = password ?? string.Empty;
            }
            var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        private static object Scalar(SqlConnection connection, string sql, params SqlParameter[] parameters)
        {
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }

        public static bool TestConnection(string server, string user, string password, bool windowsLogin)
        {
            try
            {
                using (Open(server, user, password, windowsLogin))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool CheckIfDatabaseExists(string database, string server, string user, string password, bool windowsLogin)
        {
            using (var connection = Open(server, user, password, windowsLogin))
            {
                return Scalar(connection, "SELECT COUNT(*) FROM sys.databases WHERE name = @name", new SqlParameter("@name", database ?? string.Empty)) is int count && count > 0;
            }
        }

        /// <summary>
        /// Whether the server accepts SQL logins; null when it can't be asked.
        /// </summary>
        public static bool? IsMixedModeEnabled(string server, string user, string password, bool windowsLogin)
        {
            try
            {
                using (var connection = Open(server, user, password, windowsLogin))
                {
                    return Convert.ToInt32(Scalar(connection, "SELECT SERVERPROPERTY('IsIntegratedSecurityOnly')")) == 0;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static List<string> GetDatabasesFromServer(string server, string user, string password, bool windowsLogin)
        {
            var names = new List<string>();
            try
            {
                using (var connection = Open(server, user, password, windowsLogin))
                using (var command = new SqlCommand("SELECT name FROM sys.databases WHERE database_id > 4 ORDER BY name", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
            }
            catch (Exception)
            {
            }
            return names;
        }

        /// <summary>
        /// When the database has a user named dbUser, puts the server login it is mapped to in
        /// login and returns true.
        /// </summary>
        public static bool SetDBUserLoginIfExists(string server, bool windowsLogin, string user, string password, string database, string dbUser, ref string login)
        {
            using (var connection = Open(server, user, password, windowsLogin, database))
            {
                var found = Scalar(connection, "SELECT sp.name FROM sys.database_principals dp JOIN sys.server_principals sp ON dp.sid = sp.sid WHERE dp.name = @user",
                    new SqlParameter("@user", dbUser)) as string;
                if (found == null)
                {
                    return false;
                }
                login = found;
                return true;
            }
        }

        /// <summary>
        /// Whether the server's instance is the program's own (named in the settings).
        /// </summary>
        public static bool IsSageSqlInstance(string server)
        {
            var instance = Properties.Settings.Default.SageServer;
            var parts = (server ?? string.Empty).Split('\\');
            return !string.IsNullOrEmpty(instance) && parts.Length == 2 && string.Equals(parts[1].Trim(), instance, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The database administrator's login kept by the shell.
        /// </summary>
        public static ILoginParams GetDBAdminCredential(IDBAdmin dbadmin)
        {
            return new LoginParams { Login = dbadmin.Login, Password = dbadmin.Password };
        }

        /// <summary>
        /// Whether the login is in the server's sysadmin role; false when it can't log in.
        /// </summary>
        public static bool UserIsSysAdmin(string server, ILoginParams loginParams)
        {
            try
            {
                using (var connection = Open(server, loginParams.Login, loginParams.Password, false))
                {
                    return Convert.ToInt32(Scalar(connection, "SELECT IS_SRVROLEMEMBER('sysadmin')")) == 1;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The login the server gives the Windows user; empty when it can't be asked.
        /// </summary>
        public static string GetUserName(string server)
        {
            try
            {
                using (var connection = Open(server, null, null, true))
                {
                    return Convert.ToString(Scalar(connection, "SELECT SUSER_SNAME()"));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Whether the server answers the Windows login.
        /// </summary>
        public static bool CheckServerAvailability(string server)
        {
            return TestConnection(server, null, null, true);
        }

        /// <summary>
        /// Names (server or server\instance) of the SQL Servers seen on the network, or of this
        /// machine's only.
        /// </summary>
        public static List<string> GetSqlServerInstancesColl(bool localOnly)
        {
            var names = new List<string>();
            foreach (System.Data.DataRow row in System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
            {
                var serverName = Convert.ToString(row["ServerName"]);
                var instanceName = row["InstanceName"] as string;
                if (!localOnly || string.Equals(serverName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(string.IsNullOrEmpty(instanceName) ? serverName : serverName + "\\" + instanceName);
                }
            }
            return names;
        }

        /// <summary>
        /// The named parameters of the main DAL plugin for a SQL Server database: the server, the
        /// database, whether it is created, the user's login and the administrator's (SA) login.
        /// </summary>
        public static Dictionary<string, object> SetMSSQLServerDALPluginParameters(string server, string database, bool createDatabase,
            bool windowsLogin, string userName, string password, bool saWindowsLogin, string saUser, string saPassword)
        {
            return new Dictionary<string, object>
            {
                { "SQLServer", server },
                { "Database", database },
                { "CreateDatabase", createDatabase },
                { "WindowsLogin", windowsLogin },
                { "UserName", userName },
                { "Password", password },
                { "SAWindowsLogin", saWindowsLogin },
                { "SAUser", saUser },
                { "SAPassword", saPassword },
            };
        }
    }
}
