using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One event instance (an absence) of an employee as the native event manager keeps it.
    /// </summary>
    public interface IEventInstance : IEventDescription
    {
        int IdPracownika { get; }

        bool IsClosed { get; }

        int Flagi1 { get; }

        int Flagi2 { get; }

        int Flagi4 { get; }

        int GodzinaOd { get; set; }

        int MinutaOd { get; set; }

        int GodzinaDo { get; set; }

        int MinutaDo { get; set; }

        /// <summary>
        /// Duration of an hourly event: hours and minutes.
        /// </summary>
        int GodzinaCzas { get; }

        int MinutaCzas { get; }

        int IdAutorUtw { get; }

        DateTime Data_utw { get; }

        int IdAutorMod { get; }

        DateTime Data_mod { get; }
    }
}
