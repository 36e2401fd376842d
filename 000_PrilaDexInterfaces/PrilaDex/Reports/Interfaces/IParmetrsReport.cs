using System.Collections.Generic;

namespace PrilaDex.Reports.Interfaces
{
    /// <summary>
    /// One report to show: its data, the layout (.repx) that prints it, and its titles.
    /// </summary>
    public interface IParmetrsReport
    {
        /// <summary>
        /// The data source the layout binds to.
        /// </summary>
        object daneraportu { get; set; }

        /// <summary>
        /// Full path of the layout file.
        /// </summary>
        string ReportPath { get; set; }

        string m_strFormTitle { get; set; }

        string m_strRaportName { get; set; }

        List<int> m_arrEmployeeIDs { get; set; }

        /// <summary>
        /// How the viewer shows the report.
        /// </summary>
        int Mode { get; set; }
    }
}
