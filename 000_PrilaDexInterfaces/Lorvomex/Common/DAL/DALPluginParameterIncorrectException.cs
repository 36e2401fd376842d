namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// A DAL plugin parameter (ParamName) that is missing or wrong.
    /// </summary>
    public class DALPluginParameterIncorrectException : DALException
    {
        public DALPluginParameterIncorrectException(string paramName)
            : base("Nieprawidłowy parametr: " + paramName)
        {
            ParamName = paramName;
        }

        public string ParamName { get; }
    }
}
