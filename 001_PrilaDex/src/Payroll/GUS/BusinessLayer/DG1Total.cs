/*
 * Pairs one DG-1 report header with a single DG1Data block of figures, the counterpart of
 * DG1Details' per-employee rows; DG1TotalList just lists such pairs.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    /// <summary>
    /// Klasa do przetwarzania danych DG-1
    /// </summary>
    public class DG1TotalList : List<DG1Total> { }

    public class DG1Total
    {
        public DG1Total(DG1ReportContent reportContent, DG1Data data)
        {
            this.ReportContent = reportContent;
            this.Data = data;
        }

        public DG1ReportContent ReportContent { get; set; }

        public DG1Data Data { get; set; }
    }
}
