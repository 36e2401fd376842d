namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native operation log.
    /// </summary>
    public interface ILogOperacjiMgr
    {
        void Insert(int code, int recordId, int operation, string value);
    }
}
