using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// The stored summary reports downloaded from the insurer.
    /// </summary>
    public interface IZusReportsRepository
    {
        /// <summary>
        /// Adds a new report or updates a stored one; false when it was not saved.
        /// </summary>
        bool SaveZusReport(IZusReport zusReport);

        void RemoveZusReports(List<IZusReport> zusReports);
    }
}
