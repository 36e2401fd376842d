using System.Collections.Generic;
using PrilaDex.Administration.BusinessLayer.Models;

namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// What an add-company wizard gathers: the server, the database logins, the parts to sum up
    /// and the outcome.
    /// </summary>
    public interface IAddCompanyData
    {
        ServerDataModel DServerDataModel { get; set; }

        LogParametersModel DLogParametersModel { get; set; }

        CompanySummaryModel DCompanySummaryModel { get; set; }

        List<ICompanyData> CompanyDataList { get; }
    }
}
