/*
 * Checks that the SQL Server named in the stored plugin parameters accepts their login by opening
 * one connection. Any failure, including parameters that were never set, lands in the result as a
 * DALException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The database the main DAL plugin was initialized for (DALFInitialization).
    /// </summary>
    public static class FDatabase
    {
        /// <summary>
        /// InitializeMainDALPlugins sets this once its checks pass.
        /// </summary>
        internal static Dictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// Checks that the server answers the login the plugin was given.
        /// </summary>
        public static IResult ValidateServerProperties()
        {
            var result = new CResult("ValidateServerProperties");
            try
            {
                // With WindowsLogin true, integrated security is used and UserName and Password
                // are never read.
                var builder = new SqlConnectionStringBuilder { DataSource = (string)Parameters["SQLServer"], IntegratedSecurity = (bool)Parameters["WindowsLogin"] };
                if (!builder.IntegratedSecurity)
                {
                    builder.UserID = (string)Parameters["UserName"];
                    builder.Password = (string)Parameters["Password"] ?? string.Empty;
                }
                using (var connection = new SqlConnection(builder.ConnectionString))
                {
                    // Opening is the whole check; the using block closes the connection at once.
                    connection.Open();
                }
            }
            catch (Exception ex)
            {
                result.Add(new DALException(ex.Message, ex));
            }
            return result;
        }
    }
}
