namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// A titled group of label/value rows in a data summary.
    /// </summary>
    public interface ISummaryNode
    {
    }
}
