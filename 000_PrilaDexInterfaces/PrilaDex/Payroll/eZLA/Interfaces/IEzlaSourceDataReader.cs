using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Reads certificates from one source.
    /// </summary>
    public interface IEzlaSourceDataReader
    {
        List<IEzlaDataToImport> ReadDataFromSource();
    }
}
