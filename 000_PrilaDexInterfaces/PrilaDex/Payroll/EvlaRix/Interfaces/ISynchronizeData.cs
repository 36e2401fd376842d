using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Moves employees, events and balances between the payroll data and the HR web service.
    /// </summary>
    public interface ISynchronizeData : IDisposable
    {
        void Initialize(IWebApiConnectionService iWebApiConnectionService);

        void SetToSynchronizeAllEmployees();

        void SetToSynchronizeAllEmployeesEvents();

        /// <summary>
        /// The items to show and the employees whose balances changed.
        /// </summary>
        Task<Tuple<List<IImportFromEvlaRixItemDisplay>, HashSet<int>>> ImportAllData();

        Task ExportAllDataFromBuffer(HashSet<int> listBalanceToSendAfterImport, List<IImportFromEvlaRixItemDisplay> displayList);
    }
}
