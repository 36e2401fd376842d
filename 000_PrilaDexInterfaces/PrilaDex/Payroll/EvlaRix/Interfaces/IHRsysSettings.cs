namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The saved connection settings of the HR web service.
    /// </summary>
    public interface IHRsysSettings
    {
        /// <summary>
        /// The server address.
        /// </summary>
        string EndPoint { get; }

        string ProjectCode { get; }

        string RequestKey { get; }

        string ResponseKey { get; }

        string Alias { get; }
    }
}
