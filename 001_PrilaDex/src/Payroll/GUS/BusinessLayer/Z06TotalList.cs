/*
 * Pairs a Z-06 report header with a single Z06MainData instance, and Z06TotalList is a plain list
 * of such pairs.
 */
using PrilaDex.Payroll.GUS.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z06TotalList : List<Z06Total> { }

    public class Z06Total
    {
        public Z06Total(Z06ReportContent reportContent, Z06MainData data)
        {
            ReportContent = reportContent;
            Data = data;
        }
        public Z06ReportContent ReportContent { get; set; }
        public Z06MainData Data { get; set; }
    }
}
