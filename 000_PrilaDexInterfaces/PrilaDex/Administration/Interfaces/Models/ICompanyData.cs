namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// A part of the data gathered by an add-company wizard, summed up on its last page.
    /// </summary>
    public interface ICompanyData
    {
        ISummaryNode Summary { get; }
    }
}
