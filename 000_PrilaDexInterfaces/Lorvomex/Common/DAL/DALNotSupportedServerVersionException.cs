namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The database server's version is older than the program supports.
    /// </summary>
    public class DALNotSupportedServerVersionException : DALException
    {
        public DALNotSupportedServerVersionException(string version)
            : base("Nieobsługiwana wersja serwera bazy danych: " + version)
        {
        }
    }
}
