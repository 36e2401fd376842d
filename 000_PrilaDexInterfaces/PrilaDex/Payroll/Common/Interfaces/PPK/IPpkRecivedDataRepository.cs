using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Data received from the institution (refunds, withdrawals, transfer payments), kept as XML.
    /// </summary>
    public interface IPpkRecivedDataRepository
    {
        List<IPpkReceivedData> RecivedData(ReceivedDataType type);

        bool AddRecivedData(int employeeId, ReceivedDataType type, string data);
    }
}
