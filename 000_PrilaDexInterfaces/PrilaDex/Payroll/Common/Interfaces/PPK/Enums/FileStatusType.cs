namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum FileStatusType
    {
        /// <summary>Written to a file for the institution.</summary>
        Generated,

        /// <summary>Sent to the institution through its API.</summary>
        Sent,
    }
}
