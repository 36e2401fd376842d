namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    /// <summary>
    /// The operation an import log entry records; stored as its number.
    /// </summary>
    public enum OperationLogEnum
    {
        Addition,
        Edition,
        AddProfile,
        EditProfile,
        DeleteProfile,
        Center,
    }
}
