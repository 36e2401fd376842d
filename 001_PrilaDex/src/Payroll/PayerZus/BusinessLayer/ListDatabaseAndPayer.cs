/*
 * Pairs a list of database names with one payer's data; it has no logic of its own.
 */
using PrilaDex.Payroll.PayerZus.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer
{
    public class ListDatabaseAndPayer : IListDatabaseAndPayer
    {
        public List<string> ListDatabases { get; set; }

        public IFirmPayerData PayersZus { get; set; }
    }
}
