using System.ComponentModel;

namespace PrilaDex.Payroll.GUS.Interfaces.Enums
{
    /// <summary>
    /// How the average employment of a month is worked out from the daily states. Several names
    /// stand for one method: the reports test the arithmetic method under Ari, method_Arith and sumy,
    /// and the dialog's default, Conventional, is the 1st/15th/last-day method.
    /// </summary>
    public enum AverageCalcMethod
    {
        /// <summary>
        /// Sum of the daily states divided by the days of the month.
        /// </summary>
        [Description("średnia arytmetyczna ze stanów dziennych")]
        Arithmetic = 0,

        [Description("średnia arytmetyczna ze stanów dziennych")]
        Ari = Arithmetic,

        [Description("średnia arytmetyczna ze stanów dziennych")]
        method_Arith = Arithmetic,

        [Description("średnia arytmetyczna ze stanów dziennych")]
        sumy = Arithmetic,

        /// <summary>
        /// Half of the 1st, the 15th and half of the last day, halved.
        /// </summary>
        [Description("metoda uproszczona (1., 15. i ostatni dzień miesiąca)")]
        HourlyArithmetic = 1,

        [Description("metoda uproszczona (1., 15. i ostatni dzień miesiąca)")]
        Conventional = HourlyArithmetic,

        /// <summary>
        /// Mean of the 1st and the last day.
        /// </summary>
        [Description("średnia z pierwszego i ostatniego dnia miesiąca")]
        SemiAnnual = 2,
    }
}
