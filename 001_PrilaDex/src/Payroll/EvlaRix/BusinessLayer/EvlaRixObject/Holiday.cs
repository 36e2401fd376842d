/*
 * Plain holiday record with no behaviour: dates and hours are kept as strings, days as a float so
 * fractional values fit, and the created and updated values as ints.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    public class Holiday : IHoliday
    {
        public string holidayIdentifier { get; set; }
        /// <summary>
        /// Nullable, like deletedAt, so a record may come without a user or without a deletion
        /// value.
        /// </summary>
        public int? userIdentifier { get; set; }
        public string start { get; set; }
        public string startHour { get; set; }
        public string stop { get; set; }
        public string stopHour { get; set; }
        public float days { get; set; }
        public int type { get; set; }
        public string status { get; set; }
        public string source { get; set; }
        public int createdAt { get; set; }
        public int updatedAt { get; set; }
        public int? deletedAt { get; set; }



    }
}
