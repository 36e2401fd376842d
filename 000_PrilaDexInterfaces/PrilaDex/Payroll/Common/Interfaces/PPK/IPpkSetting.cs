namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkSetting
    {
        string Value { get; set; }
    }
}
