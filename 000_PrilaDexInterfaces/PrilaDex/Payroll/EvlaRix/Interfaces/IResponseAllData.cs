namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Reply data about a list of requests.
    /// </summary>
    public interface IResponseAllData
    {
        IRequestAllInfo Requests { get; }
    }
}
