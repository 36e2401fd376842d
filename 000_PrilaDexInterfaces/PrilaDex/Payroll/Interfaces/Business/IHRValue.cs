using System;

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

        string StrValue { get; }
    }
}
