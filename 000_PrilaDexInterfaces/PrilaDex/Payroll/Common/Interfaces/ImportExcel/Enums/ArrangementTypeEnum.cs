/*
 * Kinds of arrangement in the Excel import, numbered 0 to 4.
 */
namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    public enum ArrangementTypeEnum
    {
        New,
        Change,
        EmployeeFunct,
        Coeficienciency,
        Dateleases,
    }
}
