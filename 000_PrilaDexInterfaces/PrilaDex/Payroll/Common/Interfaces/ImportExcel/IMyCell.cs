namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    public interface IMyCell
    {
        string Value { get; set; }

        uint StyleIndex { get; set; }

        int DataType { get; set; }
    }
}
