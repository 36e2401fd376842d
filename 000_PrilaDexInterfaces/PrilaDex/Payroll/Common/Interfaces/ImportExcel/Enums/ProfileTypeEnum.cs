/*
 * Kinds of import profile, the values IProfile.Type holds.
 */
namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    public enum ProfileTypeEnum
    {
        Employee,
        ContractOfEmployment,
        Career,
        DataChange,
    }
}
