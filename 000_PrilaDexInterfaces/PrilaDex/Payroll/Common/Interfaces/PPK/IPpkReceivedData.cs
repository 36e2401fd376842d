/*
 * One received item: an employee id with its data as XML text.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkReceivedData
    {
        string DataXml { get; set; }

        int EmployeeId { get; set; }
    }
}
