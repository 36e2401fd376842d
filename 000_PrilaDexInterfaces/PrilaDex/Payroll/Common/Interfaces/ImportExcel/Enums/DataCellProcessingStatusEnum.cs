namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums
{
    /// <summary>
    /// The numbers a cell's Status holds: whether the import has already written its value.
    /// </summary>
    public static class DataCellProcessingStatusEnum
    {
        public const int NotProcessed = 0;
        public const int Processed = 1;
    }
}
