using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The calls of the HR web API: users, holidays, balances, instance and licence.
    /// </summary>
    public interface IWebApiConnectionService
    {
        /// <summary>
        /// Seconds from 1970-01-01 in the server's time zone, as text.
        /// </summary>
        string GetTimeParameter(DateTime date);

        string GetTimeParameter();

        Task<IAPIResponseObject> TestAuthorization(string instanceName, string email, string companyName, string nip);

        /// <summary>
        /// Null when no instance creation is stored.
        /// </summary>
        Task<IAPIResponseObject<IResponseData>> GetStatusCreateFirm();

        Task<IAPIResponseObject> FinishAPIInstanceInitializationAsync();

        Task<IAPIResponseObject> SendEmployeesDataAsync(IHRsysUser[] users, CancellationToken? cancellationToken = null);

        bool RemoveEmployeesData(List<IHRsysUserIdentifier> listEmployees);

        Task<IAPIResponseObject> SetHolidayEntitlement(IHRsysEmployeeDimension[] usersDimensions, CancellationToken? cancellationToken = null);

        Task<IAPIResponseObject> SetHoliday(IHRsysEventData[] usersHoliday, CancellationToken? cancellationToken = null);

        Task<IAPIResponseObject> RemoveHoliday(IHRsysHolidayIdentifier[] usersHoliday, CancellationToken? cancellationToken = null);

        Task<IAPIResponseObject> BlockHoliday(IHRsysHolidayIdentifier[] usersHoliday, CancellationToken? cancellationToken = null);

        /// <summary>
        /// The holidays created (or, with isCancaled, cancelled) on the service in the period.
        /// </summary>
        Task<ICollection<IHoliday>> GetHoliday(DateTime dateFrom, DateTime dateTo, bool isCancaled, CancellationToken? cancellationToken = null);

        Task<IAPIResponseObject<IResponseData>> SendHRCLicenceAsync(IHRsysLicence licenceInfo);
    }
}
