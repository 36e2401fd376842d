namespace Lorvomex.Common.Users
{
    /// <summary>
    /// An operation known by its name.
    /// </summary>
    public class COperation : IOperation
    {
        public COperation(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
