using System;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IEmployeesSqlResultData
    {
        int Idpracownika { get; }

        string Nazwisko { get; }

        string Imie1 { get; }

        /// <summary>
        /// End of employment; null while it lasts.
        /// </summary>
        DateTime? EndDate { get; }
    }
}
