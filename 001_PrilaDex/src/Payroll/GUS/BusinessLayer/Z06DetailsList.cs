/*
 * Bundles a Z-06 report header with its per-employee rows. Each row is the full Z06MainData set
 * plus the employee's id and name, and Z06DetailsList is a list of these bundles.
 */
using PrilaDex.Payroll.GUS.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z06DetailsList : List<Z06Details> { }
    
    public class Z06Details
    {
        public Z06Details(Z06ReportContent reportContent, List<Z06EmployeeData> employeesData)
        {
            ReportContent = reportContent;
            EmployeesData = employeesData;
        }

        public Z06ReportContent ReportContent { get; set; }
        public List<Z06EmployeeData> EmployeesData { get; set; }
    }

    public class Z06EmployeeData : Z06MainData, IZ06EmployeeData
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
    }
}
