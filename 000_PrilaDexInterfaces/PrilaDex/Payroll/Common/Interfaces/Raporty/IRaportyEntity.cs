namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    public interface IRaportyEntity
    {
        byte[] RepxFile { get; set; }

        string Name { get; set; }

        string Shortcut { get; set; }
    }
}
