namespace PrilaDex.Payroll.Interfaces.SqlResultTypes
{
    /// <summary>
    /// A result row of two int columns.
    /// </summary>
    public class SqlResultIntInt
    {
        public int Id1 { get; set; }

        public int Id2 { get; set; }
    }
}
