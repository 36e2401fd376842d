// Stands in for the database table of data received from the PPK institution
// (IPpkRecivedDataRepository): rows kept in memory by kind; a kind answers with its own rows.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace Stubs.Host
{
    public class PpkRecivedDataRepository : IPpkRecivedDataRepository
    {
        public List<KeyValuePair<ReceivedDataType, IPpkReceivedData>> Rows { get; } = new List<KeyValuePair<ReceivedDataType, IPpkReceivedData>>();

        public List<IPpkReceivedData> RecivedData(ReceivedDataType type)
        {
            return Rows.Where(x => x.Key == type).Select(x => x.Value).ToList();
        }

        public bool AddRecivedData(int employeeId, ReceivedDataType type, string data)
        {
            Rows.Add(new KeyValuePair<ReceivedDataType, IPpkReceivedData>(type, new Row { EmployeeId = employeeId, DataXml = data }));
            return true;
        }

        private class Row : IPpkReceivedData
        {
            public int EmployeeId { get; set; }

            public string DataXml { get; set; }
        }
    }
}
