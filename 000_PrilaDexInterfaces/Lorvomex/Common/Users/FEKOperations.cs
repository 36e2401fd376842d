using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The operations of the module rights.
    /// </summary>
    public static class FEKOperations
    {
        /// <summary>
        /// Gives the operation of the right.
        /// </summary>
        public static IResult GetOperation(string right, out IOperation operation)
        {
            operation = new COperation(right);
            return new CResult("FEKOperations.GetOperation");
        }
    }
}
