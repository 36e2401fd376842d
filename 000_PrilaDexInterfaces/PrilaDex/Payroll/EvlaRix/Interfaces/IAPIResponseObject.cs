namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// A reply of the HR web service whose data is read untyped.
    /// </summary>
    public interface IAPIResponseObject : IAPIResponseObject<object, object>
    {
    }
}
