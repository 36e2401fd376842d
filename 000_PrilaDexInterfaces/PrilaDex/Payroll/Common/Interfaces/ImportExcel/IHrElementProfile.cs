namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// A column's mapping to an HR element (and attribute) and the template it assigns.
    /// </summary>
    public interface IHrElementProfile
    {
        int HRElementParentId { get; set; }

        int HRElementChildId { get; set; }

        bool CanIdentyfity { get; set; }

        int PatternId { get; set; }

        string PatternName { get; }
    }
}
