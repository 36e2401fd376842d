namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    public interface ICustomColumnValue
    {
    }
}
