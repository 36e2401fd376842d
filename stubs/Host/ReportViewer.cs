// Stands in for the shell's report viewer (IReportViewer): nothing is drawn; each report is
// written as a file into OutputDirectory, named after its layout (.repx) with .json, holding its
// titles, mode, employees and data.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PrilaDex.Reports.Interfaces;

namespace Stubs.Host
{
    public class ReportViewer : IReportViewer
    {
        public string OutputDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "reports");

        /// <summary>
        /// The files written, in order.
        /// </summary>
        public List<string> Files { get; } = new List<string>();

        public void ShowForms(IParmetrsReport parameters)
        {
            Directory.CreateDirectory(OutputDirectory);
            var file = Path.Combine(OutputDirectory, Path.GetFileNameWithoutExtension(parameters.ReportPath) + ".json");
            var report = new
            {
                Layout = Path.GetFileName(parameters.ReportPath),
                Title = parameters.m_strFormTitle,
                Name = parameters.m_strRaportName,
                parameters.Mode,
                EmployeeIds = parameters.m_arrEmployeeIDs,
                Data = parameters.daneraportu,
            };
            File.WriteAllText(file, JsonConvert.SerializeObject(report, Formatting.Indented));
            Files.Add(file);
        }
    }
}
