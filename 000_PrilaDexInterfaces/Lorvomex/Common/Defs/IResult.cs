namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Result of a common-library call: success unless it holds an error.
    /// </summary>
    public interface IResult
    {
        bool Succeeded { get; }
    }
}
