namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    /// <summary>
    /// A custom grid column: its header, the band it goes under, and the number of decimals a
    /// numeric column shows (none for text).
    /// </summary>
    public class ColumnDefinition
    {
        public string HeaderName { get; set; }

        public string BandName { get; set; }

        public int? Precision { get; set; }
    }
}
