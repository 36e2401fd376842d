// Stands in for the native program's event instance (IEventInstance): a plain record of one
// absence of an employee, with the actions the event manager keeps for it.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EventInstance : IEventInstance
    {
        public int IdInst { get; set; }

        public long IdDef { get; set; }

        public DateTime? DataOd { get; set; }

        public DateTime? DataDo { get; set; }

        public int IdPracownika { get; set; }

        public bool IsClosed { get; set; }

        public int Flagi1 { get; set; }

        public int Flagi2 { get; set; }

        public int Flagi4 { get; set; }

        public int GodzinaOd { get; set; }

        public int MinutaOd { get; set; }

        public int GodzinaDo { get; set; }

        public int MinutaDo { get; set; }

        public int GodzinaCzas { get; set; }

        public int MinutaCzas { get; set; }

        public int IdAutorUtw { get; set; }

        public DateTime Data_utw { get; set; }

        public int IdAutorMod { get; set; }

        public DateTime Data_mod { get; set; }

        public List<IEventAction> Actions { get; } = new List<IEventAction>();
    }
}
