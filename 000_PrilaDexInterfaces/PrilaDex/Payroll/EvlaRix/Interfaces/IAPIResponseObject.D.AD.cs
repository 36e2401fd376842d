namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// A reply of the HR web service: status, HTTP-like status code, message and the signed
    /// header; the data is read through IAPIResponseObject&lt;D&gt;.
    /// </summary>
    public interface IAPIResponseObject<D, AD>
    {
        string Status { get; }

        int StatusCode { get; }

        string Message { get; }

        IAutorizationHeader Header { get; }
    }
}
