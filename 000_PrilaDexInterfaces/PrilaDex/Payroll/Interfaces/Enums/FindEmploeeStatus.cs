namespace PrilaDex.Payroll.Interfaces.Enums
{
    public enum FindEmploeeStatus
    {
        NotFound,
        Found,
        FoundEmployee,
        Inactive,
    }
}
