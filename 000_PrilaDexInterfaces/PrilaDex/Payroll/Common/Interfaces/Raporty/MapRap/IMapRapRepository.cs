namespace PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap
{
    /// <summary>
    /// The links of the reports to the personal-files document types (kd.MAPRAP).
    /// </summary>
    public interface IMapRapRepository
    {
    }
}
