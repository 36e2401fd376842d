/*
 * Gives names to fixed attribute ids; each member has an explicit value, so the number and not the
 * member's position is what counts, and reordering the members changes nothing.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable
{
    /// <summary>
    /// Attribute ids of the benefit settlement shown as summary table columns.
    /// </summary>
    public enum SummaryDisplayColumns
    {
        /// <summary>
        /// Enum.GetValues yields these sorted by value, not in the order listed here.
        /// </summary>
        ATRunkOtrzymywan = 14305,
        ATprocenty = 14304,
        ATilosc = 14300,
        ATppNadRyczN = 15004,
        ATpodstawaDniowkiZaDzienUcp = 15003,
        ATpodstawaDniowki = 14303,
        ATstawkaZaDzien = 14306,
        ATzasilekBrutto = 14307,
        ATpotracenieZasilekNalezny = 14333,
        ATkodRSA = 14309,
        ATdochodZaPoprzDzienP = 14323,
        ATdochodPrzec = 14324,
        ATimieDzieciecia = 8427,
        ATkodTypuNieobec = 8431,
        ATwynTerminNast = 16126,
        ATdefinicjaEtyt = 15412
    }
}
