// Stands in for the native program's work schedules (IWorkMgr): it answers from the day plans
// the test or run sets by employee and day.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class WorkMgr : IWorkMgr
    {
        private int empId;
        private DateTime date;

        public Dictionary<Tuple<int, DateTime>, InfoPlanPracy> Plans { get; } = new Dictionary<Tuple<int, DateTime>, InfoPlanPracy>();

        public void LoadSchedule(int empId, DateTime date)
        {
            this.empId = empId;
            this.date = date.Date;
        }

        public void LoadSchedule(DateTime date) => this.date = date.Date;

        /// <summary>
        /// Gives the plan of the loaded day; null when none is set.
        /// </summary>
        public void GetWork(ref IInfoPlanPracy infoPlan, int day)
        {
            infoPlan = Plans.TryGetValue(Tuple.Create(empId, date), out var plan) ? plan : null;
        }
    }

    public class InfoPlanPracy : IInfoPlanPracy
    {
        public string Nazwa { get; set; }

        public int GodzinaOd { get; set; }

        public int MinutaOd { get; set; }

        public int GodzinaDo { get; set; }

        public int MinutaDo { get; set; }
    }
}
