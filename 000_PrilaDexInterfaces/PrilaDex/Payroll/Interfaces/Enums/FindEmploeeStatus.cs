namespace PrilaDex.Payroll.Interfaces.Enums
{
    public enum FindEmploeeStatus
    {
        NotFound,
        Found,

        /// <summary>The PPK import's name for an employee found (Found).</summary>
        FoundEmployee = Found,
        Inactive,
    }
}
