/*
 * Result of exporting one employee's PPK data: details text, an error flag, and the
 * ExportStatusType sections the result is placed in.
 */
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IExportMessage
    {
        string Details { get; set; }

        int EmployeeId { get; set; }

        bool Error { get; set; }

        void SetErrorSection();

        void SetSections(List<ExportStatusType> sections);
    }
}
