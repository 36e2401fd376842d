/*
 * A list of database names held together with one set of payer data.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.PayerZus.Interfaces
{
    public interface IListDatabaseAndPayer
    {
        List<string> ListDatabases { get; set; }

        IFirmPayerData PayersZus { get; set; }
    }
}
