namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// One spreadsheet cell as read and written by the import.
    /// </summary>
    public interface IMyCell
    {
        string Value { get; set; }

        uint StyleIndex { get; set; }

        int DataType { get; set; }

        int Status { get; set; }
    }
}
