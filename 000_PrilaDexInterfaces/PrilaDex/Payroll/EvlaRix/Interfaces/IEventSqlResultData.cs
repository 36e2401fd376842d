namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IEventSqlResultData
    {
    }
}
