namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    public interface IRaportyEntity
    {
    }
}
