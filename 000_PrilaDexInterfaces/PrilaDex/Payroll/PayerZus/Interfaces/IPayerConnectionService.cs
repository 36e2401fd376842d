/*
 * Reads payers and their insured persons. A connection is made from SQL Server or Access data, and
 * each query takes a payer id; GetInsuredPersons also takes the ident list that
 * GetInsuredPersonIdentsData returns.
 */
using System.Collections.Generic;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    /// <summary>
    /// Reads payers and their insured persons from the payer program's database.
    /// </summary>
    public interface IPayerConnectionService
    {
        IDbConnectionService DbConnectionService { get; }

        void CreateConnection(IMSSQLConnectionData connectionData);

        void CreateConnection(IAccessConnectionData connectionData);

        List<IInsuredPersonIdentData> GetInsuredPersonIdentsData(int payerId);

        List<IFirmPayerData> GetFirmPayerData();

        /// <summary>
        /// isTrial and the three data flags are passed with every call.
        /// </summary>
        List<IInsuredPerson> GetInsuredPersons(List<IInsuredPersonIdentData> employeesIdsData, int payerId, bool insuranceData, bool familyData, bool adressesData, bool isTrial);
    }
}
