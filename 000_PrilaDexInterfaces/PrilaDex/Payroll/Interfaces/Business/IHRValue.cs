using System;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One attribute value of an HR component row.
    /// </summary>
    public interface IHRValue
    {
        int Id_Row { get; }

        DateTime? BeginDate { get; }

        DateTime? EndDate { get; }

        HrValueType ValueType { get; }

        HrValueFromType ValueFromType { get; }

        double Value { get; set; }

        string StrValue { get; set; }

        DateTime? date { get; set; }

        /// <summary>
        /// Dictionary element id of a dictionary value.
        /// </summary>
        int Id_elmentu { get; set; }

        /// <summary>
        /// Dictionary id of a dictionary value (the dictionary its attribute draws from).
        /// </summary>
        int DictId { get; }

        /// <summary>
        /// Years/months/days period of a value, as text.
        /// </summary>
        string LMD { get; }
    }
}
