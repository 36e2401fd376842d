/*
 * All that one add-company wizard gathers, shared by its pages through the same instance.
 */
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// What an add-company wizard gathers.
    /// </summary>
    public class AddCompanyData : IAddCompanyData
    {
        /// <summary>
        /// This has no initializer and ServerDataModel is abstract, so the caller must supply a
        /// concrete model.
        /// </summary>
        public ServerDataModel DServerDataModel { get; set; }

        public LogParametersModel DLogParametersModel { get; set; } = new LogParametersModel();

        public CompanySummaryModel DCompanySummaryModel { get; set; } = new CompanySummaryModel();

        /// <summary>
        /// The list is get-only and filled in place.
        /// </summary>
        public List<ICompanyData> CompanyDataList { get; } = new List<ICompanyData>();
    }
}
