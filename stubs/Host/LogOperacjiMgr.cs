// Stands in for the native program's operation log (ILogOperacjiMgr): it keeps the entries.
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class LogOperacjiMgr : ILogOperacjiMgr
    {
        public List<(int Code, int RecordId, int Operation, string Value)> Entries { get; } = new List<(int, int, int, string)>();

        public void Insert(int code, int recordId, int operation, string value)
        {
            Entries.Add((code, recordId, operation, value));
        }
    }
}
