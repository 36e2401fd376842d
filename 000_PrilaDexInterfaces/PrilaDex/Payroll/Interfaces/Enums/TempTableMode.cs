namespace PrilaDex.Payroll.Interfaces.Enums
{
    /// <summary>
    /// How a temporary id table is made before a query reads it.
    /// </summary>
    public enum TempTableMode
    {
        /// <summary>
        /// An existing table of the name is dropped first.
        /// </summary>
        IfExistsDrop,

        /// <summary>
        /// The table has the layout of dbo.TmpIntCode (an ID_k column).
        /// </summary>
        ID_k_dbo_TmpIntCode,
    }
}
