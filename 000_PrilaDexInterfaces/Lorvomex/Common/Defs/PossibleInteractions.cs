namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// The answers a message offers.
    /// </summary>
    public enum PossibleInteractions
    {
        OK
    }
}
