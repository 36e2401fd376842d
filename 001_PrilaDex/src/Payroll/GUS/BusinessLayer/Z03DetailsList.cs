/*
 * Bundles a Z-03 report header with the per-employee rows it covers. Each row carries the
 * Z03MainData figures plus the employee's id and name, and Z03DetailsList is a plain list of these
 * bundles.
 */
using PrilaDex.Payroll.Common.BusinessLayer.Z20;
using PrilaDex.Payroll.GUS.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z03DetailsList : List<Z03Details> { }
    
    public class Z03Details
    {
        public Z03Details(Z03ReportContent reportContent, List<Z03EmployeeData> employeesData)
        {
            ReportContent = reportContent;
            EmployeesData = employeesData;
        }

        public Z03ReportContent ReportContent { get; set; }
        public List<Z03EmployeeData> EmployeesData { get; set; }
    }

    public class Z03EmployeeData : Z03MainData, IZ03EmployeeData
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
    }
}
