namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Which answers a message offers.
    /// </summary>
    public enum PossibleResults
    {
        YesNo
    }
}
