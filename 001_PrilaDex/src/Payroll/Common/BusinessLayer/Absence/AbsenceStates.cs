/*
 * Plain data carrier for IAbsenceStates: a required ID, nullable ids for the event, a related
 * event, the event type, an attribute and a component, and a string Value, with no logic or
 * checks.
 */
using PrilaDex.Payroll.Common.Interfaces.Absence;

namespace PrilaDex.Payroll.Common.BusinessLayer.Absence
    {
    public class AbsenceStates : IAbsenceStates
        {
        public int ID { get; set; }
        public int? IDEvent { get; set; }
        public int? IDEventRelated { get; set; }
        public int? TypeEvent { get; set; }
        public int? AttribID { get; set; }
        public int? CompID { get; set; }
        public string Value { get; set; }
        }
    }
