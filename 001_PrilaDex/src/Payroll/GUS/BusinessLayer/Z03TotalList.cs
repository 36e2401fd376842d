/*
 * Pairs a Z-03 report header with a single Z03MainData instance, and Z03TotalList is a plain list
 * of these pairs.
 */
using PrilaDex.Payroll.Common.BusinessLayer.Z20;
using PrilaDex.Payroll.GUS.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z03TotalList : List<Z03Total> { }

    public class Z03Total
    {
        public Z03Total(Z03ReportContent reportContent, Z03MainData data)
        {
            ReportContent = reportContent;
            Data = data;
        }
        public Z03ReportContent ReportContent { get; set; }
        public Z03MainData Data { get; set; }
    }
}
