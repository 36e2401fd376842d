using System;
using System.Collections.Generic;
using System.Data.SqlClient;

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
    }
}
