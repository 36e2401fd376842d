namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A time of day handed to the native event manager.
    /// </summary>
    public interface ITimePeriod
    {
        int Godziny { get; set; }

        int Minuty { get; set; }
    }
}
