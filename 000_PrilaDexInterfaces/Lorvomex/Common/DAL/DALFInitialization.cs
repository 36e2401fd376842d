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
    }
}
