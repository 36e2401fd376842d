namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    /// <summary>
    /// The data type numbers a cell's DataType holds, as the spreadsheet format numbers them.
    /// </summary>
    public static class DataTypeEnum
    {
        public const int Boolean = 0;
        public const int Number = 1;
        public const int Error = 2;
        public const int SharedString = 3;
        public const int String = 4;
        public const int InlineString = 5;
        public const int Date = 6;
    }
}
