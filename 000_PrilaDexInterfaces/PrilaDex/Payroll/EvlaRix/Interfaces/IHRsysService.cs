using System.Collections.Generic;
using System.Threading.Tasks;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The link with the HR web service: instance creation, status and synchronization.
    /// </summary>
    public interface IHRsysService
    {
        /// <summary>
        /// Must run before any other member.
        /// </summary>
        void Initialize();

        Task<IAPIResponseObject> CreateNewInstanceAsync(string email, string companyNip);

        Task<bool> IsConnectionServerAvailableAsync();

        Task<ResponseCodeEnum> GetStatusCreateInstanceAsync();

        void SaveInstanceActiveStatus();

        /// <summary>
        /// Queues all employees and their events for the first synchronization.
        /// </summary>
        void StartSynchronizeInitializeData();

        Task<ICollection<IImportFromEvlaRixItemDisplay>> RunSynchronizeAsync();

        Task<ResponseCodeEnum> SendHRCLicenceAsync(IHRsysLicence licenceInfo);
    }
}
