/*
 * Holiday request record: identifiers, start and stop dates and hours kept as strings, a day count
 * and a type, a source, and created, updated and deleted values as integers. The deleted value may
 * be null.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class HolidayApplication : IHolidayApplication
    {
        public string HolidayIdentifier { get; set; }

        public string UserIdentifier { get; set; }

        public string Start { get; set; }

        public string StartHour { get; set; }

        public string Stop { get; set; }

        public string StopHour { get; set; }

        public int Days { get; set; }

        public int Type { get; set; }

        public string Source { get; set; }

        public int CreatedAt { get; set; }

        public int UpdatedAt { get; set; }

        public int? DeletedAt { get; set; }
    }
}
