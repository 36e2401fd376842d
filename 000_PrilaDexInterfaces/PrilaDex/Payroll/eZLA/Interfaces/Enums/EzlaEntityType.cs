namespace PrilaDex.Payroll.eZLA.Interfaces.Enums
{
    /// <summary>
    /// Source a stored e-ZLA entry was read from.
    /// </summary>
    public enum EzlaEntityType
    {
        ez_zla_unknown = 0,
        ez_zla_csv,
        ez_zla_odebraneWyszukanieWExe,

        /// <summary>The preview's name for an entry read from CSV (ez_zla_csv), the kind whose lines the CSV header fits.</summary>
        AccidentReport = ez_zla_csv,
    }
}
