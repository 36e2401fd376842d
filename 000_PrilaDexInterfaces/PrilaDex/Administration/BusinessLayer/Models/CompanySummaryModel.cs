using System.Collections.ObjectModel;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// The outcome of an add-company wizard and the summary of what it set up.
    /// </summary>
    public class CompanySummaryModel
    {
        public bool? IsOK { get; set; }

        public ObservableCollection<ISummaryNode> CompanyDataSummary { get; set; } = new ObservableCollection<ISummaryNode>();
    }
}
