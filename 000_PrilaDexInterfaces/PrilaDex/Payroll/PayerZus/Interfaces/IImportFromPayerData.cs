/*
 * Holds the state of an insured-person import from payer data: the connection data for SQL Server
 * and for a database file, a flag for the SQL Server engine, a database and payer list, the
 * persons' identity data, those not imported, and two counts.
 */
using System.Collections.Generic;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    public interface IImportFromPayerData
    {
        IMSSQLConnectionData MSSQLConnectionData { get; set; }

        IAccessConnectionData AccessConnectionData { get; set; }

        IListDatabaseAndPayer ListDatabaseAndPayer { get; set; }

        bool IsMSSQLEngine { get; set; }

        List<IInsuredPersonIdentData> InsuredPersonsIdentData { get; set; }

        List<IInsuredPersonIdentData> NotImportedInsuredPersonsIdentData { get; set; }

        int ImportedInsuredPersonsCount { get; set; }

        int NotImportedInsuredPersonsCount { get; set; }
    }
}
