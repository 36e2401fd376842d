namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    /// <summary>
    /// What the import does with a value that already exists: write the new one over it (Edit,
    /// also named Overwrite), keep the old one (Skip), or stop (Cancel).
    /// </summary>
    public enum ResolveConflictEnum
    {
        Edit,
        Skip,
        Cancel,
        Overwrite = Edit,
    }
}
