namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// A reply of the HR web service with typed data; any such reply can be read untyped.
    /// </summary>
    public interface IAPIResponseObject<out T> : IAPIResponseObject
    {
        T Data { get; }
    }
}
