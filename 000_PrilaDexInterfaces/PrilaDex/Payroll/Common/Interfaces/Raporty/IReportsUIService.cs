using System;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Reports.ReportManager;

namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    /// <summary>
    /// The report dialogs the shell opens.
    /// </summary>
    public interface IReportsUIService
    {
        /// <summary>
        /// Shows the report's parameters dialog; true when the user confirmed it.
        /// </summary>
        bool ShowReportParamsDialog(long idRaportu, DateTime date, string katalog_repx, IParmetrsReport parmetrs, EnumRepxActions enumRepxActions, ReportParams eventParams);
    }
}
