namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The work plan of one day: its name and working hours.
    /// </summary>
    public interface IInfoPlanPracy
    {
        string Nazwa { get; }

        int GodzinaOd { get; }

        int MinutaOd { get; }

        int GodzinaDo { get; }

        int MinutaDo { get; }
    }
}
