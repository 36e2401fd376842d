using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Reads certificates from the source the parameters name.
    /// </summary>
    public interface IEzlaDataProcessingService
    {
        List<IEzlaDataToImport> ReadSourceData(IEzlaSourceDataParameters parameters);
    }
}
