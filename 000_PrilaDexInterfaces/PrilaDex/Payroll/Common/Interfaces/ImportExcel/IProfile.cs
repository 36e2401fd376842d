using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// An import profile (template): which spreadsheet columns go to which HR elements.
    /// </summary>
    public interface IProfile
    {
        int Id { get; set; }

        string Name { get; set; }

        ProfileTypeEnum Type { get; set; }

        bool ImportDateFromFile { get; set; }

        string ColumnDataFrom { get; set; }

        string ColumnDataTo { get; set; }

        bool Selected { get; set; }
    }
}
