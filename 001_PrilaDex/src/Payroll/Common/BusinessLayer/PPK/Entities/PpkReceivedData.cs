/*
 * Stores data received for an employee as XML text, with its date, a ReceivedDataType type and the
 * modifying user. Unlike the other rows, it has no ModifiedDate.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkReceivedData : IPpkReceivedData
    {
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public DateTime ReceivedDate { get; set; }
        public ReceivedDataType Type { get; set; }
        public string DataXml { get; set; }
        public int ModifiedBy { get; set; }
    }
}
