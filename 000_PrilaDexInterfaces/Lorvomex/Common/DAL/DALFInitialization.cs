using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Loading and saving the database configuration that holds the FConfig entries.
    /// </summary>
    public static class DALFInitialization
    {
        public static IResult LoadDatabaseConfig()
        {
            return new CResult("LoadDatabaseConfig");
        }

        public static IResult SaveDatabaseConfig()
        {
            return new CResult("SaveDatabaseConfig");
        }

        /// <summary>
        /// Takes the named parameters of the main DAL plugin (SQLServer, UserName, SAUser ...)
        /// for the database opened next; a missing server or login fails with the parameter's
        /// name.
        /// </summary>
        public static IResult InitializeMainDALPlugins(Dictionary<string, object> parameters)
        {
            var result = new CResult("InitializeMainDALPlugins");
            if (string.IsNullOrWhiteSpace(parameters["SQLServer"] as string))
            {
                result.Add(new DALPluginParameterIncorrectException("SQLServer"));
            }
            if (!(bool)parameters["WindowsLogin"] && string.IsNullOrWhiteSpace(parameters["UserName"] as string))
            {
                result.Add(new DALPluginParameterIncorrectException("UserName"));
            }
            if (!(bool)parameters["SAWindowsLogin"] && string.IsNullOrWhiteSpace(parameters["SAUser"] as string))
            {
                result.Add(new DALPluginParameterIncorrectException("SAUser"));
            }
            if (result)
            {
                FDatabase.Parameters = parameters;
            }
            return result;
        }
    }
}
