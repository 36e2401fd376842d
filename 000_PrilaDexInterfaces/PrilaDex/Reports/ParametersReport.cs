using System.Collections.Generic;
using PrilaDex.Reports.Interfaces;

namespace PrilaDex.Reports
{
    /// <summary>
    /// The parameters of one report handed to the report viewer.
    /// </summary>
    public class ParametersReport : IParmetrsReport
    {
        public object daneraportu { get; set; }

        public string ReportPath { get; set; }

        public string m_strFormTitle { get; set; }

        public string m_strRaportName { get; set; }

        public List<int> m_arrEmployeeIDs { get; set; }

        public int Mode { get; set; }
    }
}
