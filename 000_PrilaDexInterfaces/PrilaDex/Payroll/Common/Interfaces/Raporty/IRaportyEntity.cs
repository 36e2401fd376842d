namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    public interface IRaportyEntity
    {
        string Name { get; set; }
    }
}
